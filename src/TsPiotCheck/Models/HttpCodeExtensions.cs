/*
 * Classifies an HTTP status, in some methods together with the body status code, into the outcomes
 * the check logic tests for. Each method is a plain comparison, and several can hold for one
 * status. For example, a 500 with a TransgranError body satisfies both IsServerError and
 * IsTransgranError.
 */
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities;
using System.Net;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models
{
    public static class HttpCodeExtensions
    {
        /// <summary>
        /// A zero status, the enum's default when no code was set, counts as success alongside 200.
        /// </summary>
        public static bool IsSuccess(this HttpStatusCode httpCode)
        {
            return httpCode == 0 || httpCode == HttpStatusCode.OK;
        }

        /// <summary>
        /// Both branches need the body code to be Success, so a null body code always fails.
        /// Example: 200 with a null body code gives false.
        /// </summary>
        public static bool IsSuccess(this HttpStatusCode httpCode, TsPiotBodyStatusCode? bodyCode)
        {
            return httpCode == HttpStatusCode.OK && bodyCode == TsPiotBodyStatusCode.Success ||
                    httpCode == 0 && bodyCode == TsPiotBodyStatusCode.Success;
        }

        public static bool IsBadRequest(this HttpStatusCode httpCode)
        {
            // Inclusive range 400 to 499, so any 4xx status matches, including ones HttpStatusCode
            // does not name.
            return httpCode >= HttpStatusCode.BadRequest && httpCode <= (HttpStatusCode)499;
        }

        public static bool IsServerError(this HttpStatusCode httpCode)
        {
            return httpCode == HttpStatusCode.InternalServerError;
        }

        public static bool IsEmergencyMode(this HttpStatusCode httpCode)
        {
            return httpCode == HttpStatusCode.NonAuthoritativeInformation;
        }


        public static bool IsGatewayTimeout(this HttpStatusCode httpCode)
        {
            return httpCode == HttpStatusCode.GatewayTimeout;
        }

        public static bool IsConnectionTimeout(this HttpStatusCode httpCode)
        {
            // Compares against 514, a value outside the named HttpStatusCode members, which is why
            // the cast is needed.
            return httpCode == (HttpStatusCode)514;
        }

        public static bool IsTransgranError(this HttpStatusCode httpCode, TsPiotBodyStatusCode? bodyCode)
        {
            return httpCode == HttpStatusCode.InternalServerError && bodyCode == TsPiotBodyStatusCode.TransgranError;
        }
    }
}
