using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    [System.Serializable]
    public class OfflineCheckInitRequest : OfflineCheckBaseRequest
    {
        protected const string LocalPath = "/init";

        /// <summary>
        /// GisMtToken is serialized as "token". LocalPath is protected here, unlike in the other
        /// requests.
        /// </summary>
        public OfflineCheckInitRequest(string offlineCheckLogin, string offlineCheckPassword, string token)
            : base(offlineCheckLogin, offlineCheckPassword)
        {
            RequestPath = LocalPath;
            GisMtToken = token;
        }

        [JsonProperty("token")]
        public string GisMtToken { get; set; }
    }
}
