/*
 * Classifies HTTP status codes. IsRequestError is true for 400 through 499 inclusive, so 401
 * counts too; IsUnauthorized matches only 401.
 */
using System.Net;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    static class HttpStatusCodeExtensions
    {
        public static bool IsRequestError(this HttpStatusCode httpCode)
        {
            var numberCode = (int)httpCode;
            return numberCode >= 400 && numberCode <= 499;
        }

        public static bool IsUnauthorized(this HttpStatusCode httpCode)
        {
            return httpCode == HttpStatusCode.Unauthorized;
        }
    }
}
