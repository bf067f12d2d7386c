using System.Net;
using System.Net.Http;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    internal static class HttpStatusCodeExtensions
    {
        /// <summary>
        /// True for the whole 4xx range, including 401; IsUnauthorized narrows it to 401 alone.
        /// </summary>
        public static bool IsRequestError(this HttpStatusCode httpCode)
        {
            var resultCode = (int) httpCode;
            return resultCode >= 400 && resultCode <= 499;
        }
        
        public static bool IsUnauthorized(this HttpStatusCode httpCode)
        {
            return httpCode == HttpStatusCode.Unauthorized;
        }
    }
}
