/*
 * Sends JSON HTTP requests through one HttpClient owned by the service and turns the responses
 * into BaseResponse-derived objects. CreateRequest builds the message from a base URI and a
 * BaseRequest: the path, query parameters, headers and, for methods other than GET, the request
 * serialized as the body. SendWithResultAsync sends it, deserializes the body and sets the status
 * code. The Get, Put, Post and Delete methods only pick the HTTP method. Failures other than
 * cancellation come back as a response whose Exception is set, instead of being thrown.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http
{
    /// <summary>
    /// Сервис для отправки HTTP-запросов и получения HTTP-ответов от ресурса, поставляемого по URI.
    /// </summary>
    public class HttpClientService : IHttpClientService, IDisposable
    {
        /// <summary>
        /// Разделитель пути URI.
        /// </summary>
        private const string UriPathDelimiter = "/";

        /// <summary>
        /// Логгер.
        /// </summary>
        private static ILog Log;

        private readonly HttpClient httpClient;

        public HttpClientService()
        {
            Log = ServiceProvider.GetService<ILog>();
            // The client lives as long as the service and is released in Dispose.
            httpClient = new HttpClient();
        }

        public HttpRequestMessage CreateRequest(HttpMethod httpMethod, Uri uri, BaseRequest request)
        {
            var uriBuilder = new UriBuilder(uri);
            if (!string.IsNullOrEmpty(request.RequestPath))
            {
                // A leading '/' is added to RequestPath in place, so the caller's request object
                // itself is changed.
                if (!request.RequestPath.StartsWith(UriPathDelimiter))
                {
                    request.RequestPath = request.RequestPath.Insert(0, UriPathDelimiter);
                }
                // Trailing slashes of the base path are trimmed before appending. A base path
                // '/api/' with RequestPath 'codes' gives '/api/codes', not '/api//codes'.
                uriBuilder.Path = uriBuilder.Path.TrimEnd(UriPathDelimiter[0]) + request.RequestPath;
            }
            if (request.Params.Any())
            {
                // Starts from the base URI's own query string. A parameter with an existing key
                // replaces that value; other parameters are added.
                NameValueCollection query = HttpUtility.ParseQueryString(uri.Query);
                foreach (var param in request.Params)
                {
                    query[param.Key] = param.Value;
                }
                uriBuilder.Query = query.ToString();
            }

            uri = uriBuilder.Uri;
            var httpMessage = new HttpRequestMessage(httpMethod, uri);
            httpMessage.Headers.Host = uri.Host;

            foreach (var header in request.Headers)
            {
                httpMessage.Headers.Add(header.Key, header.Value);
            }
            // GET returns before any body is built, so the request object is serialized only for
            // the other methods.
            if(httpMethod == HttpMethod.Get)
            {
                return httpMessage;
            }
            // The body is the whole request object as JSON, holding whatever of its properties
            // Json.NET serializes.
            var jsonContent = JsonConvert.SerializeObject(request);
            var stringContent = new StringContent(jsonContent);
            stringContent.Headers.ContentType = new MediaTypeWithQualityHeaderValue(request.ContentType);
            // Content-Length is the UTF-8 byte count, matching StringContent's default UTF-8
            // encoding. A character count would differ for non-ASCII text.
            stringContent.Headers.Add(HttpConsts.ContentLengthHeaderKey, Encoding.UTF8.GetByteCount(jsonContent).ToString());
            httpMessage.Content = stringContent;
            return httpMessage;
        }

        public async Task<TResponse> SendWithResultAsync<TResponse>(
            HttpMethod httpMethod,
            Uri uri,
            BaseRequest request,
            CancellationToken cancellationToken = default
        ) where TResponse : BaseResponse, new()
        {
            try
            {
                using (var httpRequest = CreateRequest(httpMethod, uri, request))
                {
                    using (var httpResponse = await httpClient.SendAsync(httpRequest, cancellationToken).ConfigureAwait(false))
                    {
                        var result = await DeserializeResultFromResponse<TResponse>(httpResponse).ConfigureAwait(false);
                        // An empty body deserializes to null, in which case a fresh TResponse is
                        // used. HttpCode is set from every response, including error statuses,
                        // which are not thrown.
                        result = result ?? new TResponse();
                        result.HttpCode = httpResponse.StatusCode;
                        return result;
                    }
                }
            }
            catch (TaskCanceledException)
            {
                // Cancellation is rethrown rather than turned into a response. This includes an
                // HttpClient timeout, which also surfaces as TaskCanceledException.
                throw;
            }
            catch (Exception exception)
            {
                var requestJson = JsonConvert.SerializeObject(request);
                // Header values are logged as '***', so only their keys appear. Params and body
                // are logged as they are.
                var headers = string.Join(", ", request.Headers.Select(c => $"{c.Key} - ***"));
                var @params = string.Join(", ", request.Params.Select(c => $"{c.Key} - {c.Value}"));
                Log.Error($"Error occurred while send http request. Uri: {uri.AbsoluteUri}, Path: {request.RequestPath}, Params: {@params}, Headers: {headers}, Body: {requestJson}", exception);

                // No response was read on this path, so HttpCode is left unset.
                return new TResponse
                {
                    Exception = exception
                };
            }
        }

        /// <summary>
        /// These four wrappers add nothing beyond choosing the HTTP method.
        /// </summary>
        public async Task<TResponse> GetWithResultAsync<TResponse>(Uri uri, BaseRequest request, CancellationToken cancellationToken = default)
             where TResponse : BaseResponse, new()
        {
            return await SendWithResultAsync<TResponse>(HttpMethod.Get, uri, request, cancellationToken);
        }

        public async Task<TResponse> PutWithResultAsync<TResponse>(Uri uri, BaseRequest request, CancellationToken cancellationToken = default)
            where TResponse : BaseResponse, new()
        {
            return await SendWithResultAsync<TResponse>(HttpMethod.Put, uri, request, cancellationToken);
        }

        public async Task<TResponse> PostWithResultAsync<TResponse>(Uri uri, BaseRequest request, CancellationToken cancellationToken = default)
            where TResponse : BaseResponse, new()
        {
            return await SendWithResultAsync<TResponse>(HttpMethod.Post, uri, request, cancellationToken);
        }

        public async Task<TResponse> DeleteWithResultAsync<TResponse>(Uri uri, BaseRequest request, CancellationToken cancellationToken = default)
            where TResponse : BaseResponse, new()
        {
            return await SendWithResultAsync<TResponse>(HttpMethod.Delete, uri, request, cancellationToken);
        }

        private static async Task<TResponse> DeserializeResultFromResponse<TResponse>(HttpResponseMessage httpResponse)
        {
            try
            {
                // Read or parse errors are logged here and rethrown. SendWithResultAsync then
                // catches them, logs again and returns them in Exception.
                var responseContent = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);
                return JsonConvert.DeserializeObject<TResponse>(responseContent);
            }
            catch (Exception exception)
            {
                Log.Error("Error occurred while read data from http content.", exception);
                throw;
            }
        }

        public void Dispose()
        {
            // Disposes the client that every send uses, so the service cannot send requests
            // afterwards.
            httpClient?.Dispose();
        }
    }
}
