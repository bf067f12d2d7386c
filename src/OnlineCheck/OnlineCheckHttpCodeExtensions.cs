using System.Net;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck
{
    public static class OnlineCheckHttpCodeExtensions
    {
        /// <summary>
        /// Check if HTTP status code says that OnlineCheck service is unavailable.
        /// Returns true if HTTP status code in  500-599 diapason and should try to switch to the emergency mode if there is.
        /// If we will get 429 code - we also should try to switch to emergency mode.
        /// </summary>
        public static bool IsServiceUnavailable(this HttpStatusCode httpCode)
        {
            // && binds tighter than ||, so this means 500–599, or 429.
            return (int) httpCode >= 500 && (int) httpCode <= 599 || (int) httpCode == (int) OnlineCheckHttpStatusCode.ServiceUnavailable;
        }

        /// <summary>
        /// Check if HTTP status code says that service works in the emergency mode
        /// </summary>
        public static bool IsEmergencyMode(this HttpStatusCode httpCode)
        {
            // Only 203 Non-Authoritative Information counts as emergency mode.
            return httpCode == HttpStatusCode.NonAuthoritativeInformation;
        }

        public static bool IsSuccess(this HttpStatusCode httpCode, OnlineCheckBodyStatusCode bodyCode)
        {
            // Both parts must hold, so a 200 with any other body code is not success.
            return httpCode == HttpStatusCode.OK && bodyCode == OnlineCheckBodyStatusCode.Success;
        }

        public static bool IsTransgranError(this HttpStatusCode httpCode, OnlineCheckBodyStatusCode? bodyCode)
        {
            // A null body code never matches. Any 500 also satisfies IsServiceUnavailable, so both
            // can be true at once.
            return httpCode == HttpStatusCode.InternalServerError && bodyCode == OnlineCheckBodyStatusCode.TransgranError;
        }
    }
}
