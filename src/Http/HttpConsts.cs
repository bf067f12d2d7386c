/*
 * Header names and the JSON content type for building HTTP requests.
 * HttpClientService.CreateRequest uses ContentLengthHeaderKey.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http
{
    public class HttpConsts
    {
        public const string ApiKeyHeaderKey = "X-API-KEY";
        public const string AuthorizationHeaderKey = "Authorization";
        public const string ContentLengthHeaderKey = "Content-Length";
        public const string JsonContentTypeHeaderValue = "application/json";
    }
}
