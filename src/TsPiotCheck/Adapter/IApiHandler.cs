/*
 * Handler for one API version of a request type. ProbeAsync gives a yes or no for a Uri, and
 * ExecuteAsync sends TInput and returns TOutput. TInput is contravariant.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Adapter
{
    public interface IApiHandler<in TInput, TOutput>
    {
        string ApiVersion { get; }

        Task<bool> ProbeAsync(Uri uri, CancellationToken cancellationToken = default(CancellationToken));

        Task<TOutput> ExecuteAsync(Uri uri, TInput input, CancellationToken cancellationToken = default(CancellationToken));
    }
}
