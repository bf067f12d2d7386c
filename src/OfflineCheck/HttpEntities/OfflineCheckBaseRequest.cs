/*
 * Base for the offline-check requests: it passes null to BaseRequest and adds a Basic
 * Authorization header built from the login and password.
 */
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    [System.Serializable]
    public class OfflineCheckBaseRequest : BaseRequest
    {
        public const string BasicStringFormat = "Basic {0}";

        public OfflineCheckBaseRequest(string offlineCheckLogin, string offlineCheckPassword)
            : base(null)
        {
            // The parts are joined with a colon before Base64 encoding, e.g. "a" and "b" give
            // "a:b".
            var encodedLoginPassword = Base64Helper.Base64Encode(offlineCheckLogin + ":" + offlineCheckPassword);

            var basicString = string.Format(BasicStringFormat, encodedLoginPassword);

            Headers.Add("Authorization", basicString);
        }
    }
}
