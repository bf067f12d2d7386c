using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http
{
    /// <summary>
    /// Sends a typed request and deserializes the response into a new TResponse.
    /// </summary>
    public interface IHttpClientService
    {
        /// <summary>
        /// TResponse needs a parameterless constructor so a result object can be created.
        /// </summary>
        Task<TResponse> GetWithResultAsync<TResponse>(Uri uri, BaseRequest request,
            CancellationToken cancellationToken = default) where TResponse : BaseResponse, new();

        Task<TResponse> PutWithResultAsync<TResponse>(Uri uri, BaseRequest request,
            CancellationToken cancellationToken = default) where TResponse : BaseResponse, new();

        Task<TResponse> PostWithResultAsync<TResponse>(Uri uri, BaseRequest request,
            CancellationToken cancellationToken = default) where TResponse : BaseResponse, new();

        Task<TResponse> DeleteWithResultAsync<TResponse>(Uri uri, BaseRequest request,
            CancellationToken cancellationToken = default) where TResponse : BaseResponse, new();
    }
}
