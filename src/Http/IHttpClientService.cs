/*
 * Contract for typed HTTP calls. Each method sends a BaseRequest to a URI with one HTTP verb and
 * returns a TResponse derived from BaseResponse. The new() constraint lets an implementation
 * create the response object itself. Cancellation is optional.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http
{
    public interface IHttpClientService
    {
        Task<TResponse> GetWithResultAsync<TResponse>(Uri uri, BaseRequest request, CancellationToken cancellationToken = default(CancellationToken)) where TResponse : BaseResponse, new();

        Task<TResponse> PutWithResultAsync<TResponse>(Uri uri, BaseRequest request, CancellationToken cancellationToken = default(CancellationToken)) where TResponse : BaseResponse, new();

        Task<TResponse> PostWithResultAsync<TResponse>(Uri uri, BaseRequest request, CancellationToken cancellationToken = default(CancellationToken)) where TResponse : BaseResponse, new();

        Task<TResponse> DeleteWithResultAsync<TResponse>(Uri uri, BaseRequest request, CancellationToken cancellationToken = default(CancellationToken)) where TResponse : BaseResponse, new();
    }
}
