/*
 * Load request: authenticated by the Basic header from the base class, sent to "/load", with the
 * token serialized in the body as "token", as the init request does.
 */
using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    [System.Serializable]
    public class OfflineCheckLoadRequest : OfflineCheckBaseRequest
    {
        private const string LocalPath = "/load";

        public OfflineCheckLoadRequest(string offlineCheckLogin, string offlineCheckPassword, string token)
            : base(offlineCheckLogin, offlineCheckPassword)
        {
            RequestPath = LocalPath;
            GisMtToken = token;
        }

        [JsonProperty("token")]
        public string GisMtToken { get; set; }
    }
}
