/*
 * Adapts delegates to IObserver<T>. OnNext is required and forwarded directly, while a missing
 * error or completion handler makes that notification do nothing.
 */
using System;

public class AnonymousObserver<T> : IObserver<T>
{
    private readonly Action<T> onNext;
    private readonly Action<Exception> onError;
    private readonly Action onCompleted;

    public AnonymousObserver(
        Action<T> onNext,
        Action<Exception> onError = null,
        Action onCompleted = null
    )
    {
        // Rejects a null onNext here, so OnNext never needs its own null check.
        this.onNext = onNext ?? throw new ArgumentNullException(nameof(onNext));
        this.onError = onError;
        this.onCompleted = onCompleted;
    }

    public void OnNext(T value) => onNext(value);
    public void OnError(Exception error) => onError?.Invoke(error);
    public void OnCompleted() => onCompleted?.Invoke();
}
