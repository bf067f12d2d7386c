namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http
{
    /// <summary>
    /// Константы для работы с Http-сервером.
    /// </summary>
    public class HttpConsts
    {
        /// <summary>
        /// Values of this and the Authorization header are masked in request error logs.
        /// </summary>
        public const string ApiKeyHeaderKey = "X-API-KEY";
        public const string AuthorizationHeaderKey = "Authorization";
        public const string ContentLengthHeaderKey = "Content-Length";
        public const string JsonContentTypeHeaderValue = "application/json";
    }
}
