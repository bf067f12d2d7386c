/*
 * Return request for one code, sent to "/cis/return" with the code in the JSON body as "cis";
 * built just like the sell request apart from the path.
 */
using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    [System.Serializable]
    public class OfflineCheckReturnRequest : OfflineCheckBaseRequest
    {
        private const string LocalPath = "/cis/return";

        public OfflineCheckReturnRequest(string offlineCheckLogin, string offlineCheckPassword, string code)
           : base(offlineCheckLogin, offlineCheckPassword)
        {
            RequestPath = LocalPath;
            Code = code;
        }

        [JsonProperty("cis")]
        public string Code { get; set; }
    }
}
