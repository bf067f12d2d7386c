/*
 * One code's entry in a check response: the code, its print view, GTIN and a blocked flag that
 * stays null when the JSON omits "isBlocked".
 */
using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    [System.Serializable]
    public class OfflineCodeCheckResponse
    {
        [JsonProperty("cis")]
        public string Cis { get; set; }

        [JsonProperty("printView")]
        public string PrintView { get; set; }

        [JsonProperty("gtin")]
        public string Gtin { get; set; }

        [JsonProperty("isBlocked")]
        public bool? IsBlocked { get; set; }
    }
}
