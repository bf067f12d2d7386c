/*
 * Info reply for the v2 endpoint, with the same fields and JSON names as the v1 reply and as
 * TsPiotKktInfoResultModel.
 */
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    public class TsPiotKktInfoResponseV2 : BaseResponse
    {
        [JsonProperty("tspiotId")]
        public string TspiotId { get; set; }
        [JsonProperty("kktSerial")]
        public string KktSerial { get; set; }
        [JsonProperty("fnSerial")]
        public string FnSerial { get; set; }
        [JsonProperty("kktInn")]
        public string KktInn { get; set; }
        /// <summary>
        /// Nullable, so an omitted value stays null instead of reading as zero.
        /// </summary>
        [JsonProperty("codesCheckTimeout")]
        public int? CodesCheckTimeout { get; set; }
    }
}
