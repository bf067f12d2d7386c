using Newtonsoft.Json;

using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http
{
    /// <summary>
    /// Сервис работы с Http-сервером.
    /// </summary>
    public class HttpClientService : IHttpClientService, IDisposable
    {
        /// <summary>
        /// Разделитель пути в <see cref="Uri"/>.
        /// </summary>
        private const string UriPathDelimiter = "/";
        /// <summary>
        /// Журнал логирования.
        /// </summary>
        private static ILog Log;
        /// <summary>
        /// Сервис работы с Http-сервером.
        /// </summary>
        private readonly HttpClient httpClient;

        /// <summary>
        /// Десериализовать объект из контента <see cref="HttpResponseMessage"/>.
        /// </summary>
        /// <typeparam name="TResponse">Тип возвращаемого объекта.</typeparam>
        /// <param name="httpResponse">Ответ HTTP.</param>
        /// <returns>Задача для построения асинхронного метода, а именно: экземпляр типа <typeparamref name="TResponse"/>.</returns>
        private static async Task<TResponse> DeserializeResultFromResponse<TResponse>(HttpResponseMessage httpResponse)
            where TResponse : BaseResponse, new()
        {
            // Stays empty if reading the content throws, so the error log then shows an empty
            // response.
            string stringResponse = string.Empty;
            try
            {
                // The body is read and deserialized even for non-success codes, so the server's
                // error payload still reaches the caller.
                stringResponse = await httpResponse.Content.ReadAsStringAsync().ConfigureAwait(false);

                var result = JsonConvert.DeserializeObject<TResponse>(stringResponse);
                if (!httpResponse.IsSuccessStatusCode)
                    Log.Warn("Http response was not success. Response: " + stringResponse.TrimEnd());
                return result;
            }
            catch (Exception ex)
            {
                Log.Error("Error occurred while deserialize data from http content. String response: " + stringResponse, ex);
                // On a read or parse failure the caller gets a fresh response carrying the
                // exception instead of a throw.
                return new TResponse { Exception = ex };
            }
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        public HttpClientService()
        {
            // Log is static but is assigned by every constructor call, so the last created
            // instance sets it for all of them.
            Log = ServiceProvider.GetService<ILog>();
            httpClient = new HttpClient();
        }

        /// <summary>
        /// Создать запрос.
        /// </summary>
        /// <param name="httpMethod">HTTP-метод.</param>
        /// <param name="uri">Uri сервера.</param>
        /// <param name="request">Тело запроса.</param>
        /// <returns>Запрос.</returns>
        public HttpRequestMessage CreateRequest(HttpMethod httpMethod, Uri uri, BaseRequest request)
        {
            var builder = new UriBuilder(uri);

            if (!string.IsNullOrEmpty(request.RequestPath))
            {
                if (!request.RequestPath.StartsWith(UriPathDelimiter))
                    request.RequestPath = request.RequestPath.Insert(0, UriPathDelimiter);
                builder.Path = builder.Path.TrimEnd(UriPathDelimiter[0]) + request.RequestPath;
            }

            if (request.Params.Any())
            {
                // Existing query parameters of the base uri are kept; a request parameter with the
                // same key overwrites them.
                var queryParams = HttpUtility.ParseQueryString(uri.Query);
                foreach (var param in request.Params)
                    queryParams[param.Key] = param.Value;
                builder.Query = queryParams.ToString();
            }

            uri = builder.Uri;
            var httpRequest = new HttpRequestMessage(httpMethod, uri);
            httpRequest.Headers.Host = uri.Host;
            foreach (var header in request.Headers)
                httpRequest.Headers.Add(header.Key, header.Value);

            // GET requests go out with no body, so the request object is serialized only for other
            // methods.
            if (httpMethod == HttpMethod.Get)
                return httpRequest;

            var jsonRequest = JsonConvert.SerializeObject(request);
            var content = new StringContent(jsonRequest);
            content.Headers.ContentType =
                new MediaTypeWithQualityHeaderValue(request.ContentType);
            // The length is the UTF-8 byte count of the JSON string, the encoding StringContent sends.
            content.Headers.Add(HttpConsts.ContentLengthHeaderKey, Encoding.UTF8.GetByteCount(jsonRequest).ToString());

            httpRequest.Content = content;
            return httpRequest;
        }

        /// <summary>
        /// Отправить запрос указанным HTTP-методом.
        /// </summary>
        /// <typeparam name="TResponse">Тип результата запроса.</typeparam>
        /// <param name="httpMethod">HTTP-метод.</param>
        /// <param name="uri">Uri сервера.</param>
        /// <param name="request">Тело запроса.</param>
        /// <param name="cancellationToken">Токен отмены операции.</param>
        /// <returns>Задача для построения асинхронного метода, а именно: экземпляр типа <typeparamref name="TResponse"/>.</returns>
        public async Task<TResponse> SendWithResultAsync<TResponse>(HttpMethod httpMethod, Uri uri, BaseRequest request,
            CancellationToken cancellationToken = default(CancellationToken))
            where TResponse : BaseResponse, new()
        {
            try
            {
                using (var httpRequest = CreateRequest(httpMethod, uri, request))
                using (var httpResponse = await httpClient.SendAsync(httpRequest, cancellationToken).ConfigureAwait(false))
                {
                    // A null from deserialization, as with an empty body, is replaced by an empty
                    // response so HttpCode can still be set.
                    var result = await DeserializeResultFromResponse<TResponse>(httpResponse).ConfigureAwait(false) ?? new TResponse();
                    result.HttpCode = httpResponse.StatusCode;
                    return result;
                }
            }
            catch (TaskCanceledException)
            {
                // Cancellation and HttpClient timeouts both surface as TaskCanceledException and
                // are rethrown instead of turned into a response.
                throw;
            }
            catch (Exception ex)
            {
                var stringRequestJson = JsonConvert.SerializeObject(request);
                // Values of the API key and Authorization headers are masked so they never reach
                // the log.
                var headers = String.Join(", ", request.Headers.Select(c => c.Key + " - " + (IsSecretHeader(c.Key) ? "***" : c.Value)));
                var @params = String.Join(", ", request.Params.Select(c => c.Key + " - " + c.Value));
                Log.Error($"Error occurred while send http request. Uri: {uri.AbsoluteUri}, Path: {request.RequestPath}, Params: " +
                          $"{@params}, Headers: {headers}, Body: {stringRequestJson}", ex);

                var result = new TResponse { Exception = ex };
                return result;
            }
        }

        /// <summary>
        /// Признак заголовка, значение которого не должно попадать в журнал.
        /// </summary>
        /// <param name="headerKey">Имя заголовка.</param>
        private static bool IsSecretHeader(string headerKey)
        {
            // Header names are compared without case, since HTTP header names are
            // case-insensitive.
            return string.Equals(headerKey, HttpConsts.ApiKeyHeaderKey, StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(headerKey, HttpConsts.AuthorizationHeaderKey, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Отправить <see cref="HttpMethod.Get"/>-запрос.
        /// </summary>
        /// <typeparam name="TResponse">Тип результата запроса.</typeparam>
        /// <param name="uri">Uri сервера.</param>
        /// <param name="request">Тело запроса.</param>
        /// <param name="cancellationToken">Токен отмены операции.</param>
        /// <returns>Задача для построения асинхронного метода, а именно: экземпляр типа <typeparamref name="TResponse"/>.</returns>
        public async Task<TResponse> GetWithResultAsync<TResponse>(Uri uri, BaseRequest request,
            CancellationToken cancellationToken = default(CancellationToken))
            where TResponse : BaseResponse, new()
        {
            return await SendWithResultAsync<TResponse>(HttpMethod.Get, uri, request, cancellationToken);
        }

        /// <summary>
        /// Отправить <see cref="HttpMethod.Put"/>-запрос.
        /// </summary>
        /// <typeparam name="TResponse">Тип результата запроса.</typeparam>
        /// <param name="uri">Uri сервера.</param>
        /// <param name="request">Тело запроса.</param>
        /// <param name="cancellationToken">Токен отмены операции.</param>
        /// <returns>Задача для построения асинхронного метода, а именно: экземпляр типа <typeparamref name="TResponse"/>.</returns>
        public async Task<TResponse> PutWithResultAsync<TResponse>(Uri uri, BaseRequest request,
            CancellationToken cancellationToken = default(CancellationToken))
            where TResponse : BaseResponse, new()
        {
            return await SendWithResultAsync<TResponse>(HttpMethod.Put, uri, request, cancellationToken);
        }

        /// <summary>
        /// Отправить <see cref="HttpMethod.Post"/>-запрос.
        /// </summary>
        /// <typeparam name="TResponse">Тип результата запроса.</typeparam>
        /// <param name="uri">Uri сервера.</param>
        /// <param name="request">Тело запроса.</param>
        /// <param name="cancellationToken">Токен отмены операции.</param>
        /// <returns>Задача для построения асинхронного метода, а именно: экземпляр типа <typeparamref name="TResponse"/>.</returns>
        public async Task<TResponse> PostWithResultAsync<TResponse>(Uri uri, BaseRequest request,
            CancellationToken cancellationToken = default(CancellationToken))
            where TResponse : BaseResponse, new()
        {
            return await SendWithResultAsync<TResponse>(HttpMethod.Post, uri, request, cancellationToken);
        }

        /// <summary>
        /// Отправить <see cref="HttpMethod.Delete"/>-запрос.
        /// </summary>
        /// <typeparam name="TResponse">Тип результата запроса.</typeparam>
        /// <param name="uri">Uri сервера.</param>
        /// <param name="request">Тело запроса.</param>
        /// <param name="cancellationToken">Токен отмены операции.</param>
        /// <returns>Задача для построения асинхронного метода, а именно: экземпляр типа <typeparamref name="TResponse"/>.</returns>
        public async Task<TResponse> DeleteWithResultAsync<TResponse>(Uri uri, BaseRequest request,
            CancellationToken cancellationToken = default(CancellationToken))
            where TResponse : BaseResponse, new()
        {
            return await SendWithResultAsync<TResponse>(HttpMethod.Delete, uri, request, cancellationToken);
        }

        /// <summary>
        /// Освободить все занимаемые ресурсы.
        /// </summary>
        public void Dispose()
        {
            httpClient?.Dispose();
        }
    }
}
