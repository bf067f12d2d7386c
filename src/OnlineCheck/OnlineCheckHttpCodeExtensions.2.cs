using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities;
using System.Net;
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck
{
    public static class OnlineCheckHttpCodeExtensions
    {
        public static bool IsServiceUnavailable(this HttpStatusCode httpCode)
        {
            // Covers 500–599 and 429. A 500 with TransgranError also matches here, so
            // IsTransgranError must be tested first to tell them apart.
            return (int) httpCode >= 500 && (int) httpCode <= 599 || (int) httpCode == 429;
        }

        public static bool IsEmergencyMode(this HttpStatusCode httpCode)
        {
            return httpCode == HttpStatusCode.NonAuthoritativeInformation;
        }

        public static bool IsSuccess(this HttpStatusCode httpCode, OnlineCheckBodyStatusCode bodyCode)
        {
            // HTTP 200 is also required, so a 203 emergency reply with a Success body does not
            // count as success.
            if (httpCode == HttpStatusCode.OK)
                return bodyCode == OnlineCheckBodyStatusCode.Success;
            return false;
        }

        public static bool IsTransgranError(
          this HttpStatusCode httpCode,
          OnlineCheckBodyStatusCode? bodyCode)
        {
            return httpCode == HttpStatusCode.InternalServerError && bodyCode == OnlineCheckBodyStatusCode.TransgranError;
        }
    }
}
