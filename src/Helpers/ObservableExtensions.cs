/*
 * Lets a caller subscribe with delegates instead of writing an IObserver class.
 */
using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(
            this IObservable<T> source,
            Action<T> onNext,
            Action<Exception> onError = null,
            Action onCompleted = null)
        {
            // The delegates are wrapped in one AnonymousObserver; disposing the returned handle
            // ends the subscription.
            var observer = new AnonymousObserver<T>(onNext, onError, onCompleted);
            return source.Subscribe(observer);
        }
    }
}
