/*
 * Password change request: it authenticates with the current login and password, targets
 * "/changePassword" and carries the new password as the JSON "newPassword" field.
 */
using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    [System.Serializable]
    public class OfflineCheckChangePasswordRequest : OfflineCheckBaseRequest
    {
        private const string LocalPath = "/changePassword";

        public OfflineCheckChangePasswordRequest(string offlineCheckLogin, string offlineCheckPassword, string newPassword)
            : base(offlineCheckLogin, offlineCheckPassword)
        {
            RequestPath = LocalPath;
            NewPassword = newPassword;
        }

        [JsonProperty("newPassword")]
        public string NewPassword { get; set; }
    }
}
