/*
 * Info reply for the v1 endpoint: identifiers and serial numbers returned as strings, plus an
 * optional codesCheckTimeout.
 */
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    public class TsPiotKktInfoResponseV1 : BaseResponse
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
