/*
 * Holds the info reply's fields, mapped from their camelCase JSON names onto this
 * BaseResponse-derived type.
 */
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    public class TsPiotKktInfoResponse : BaseResponse
    {
        [JsonProperty("tspiotId")]
        public string? TspiotId { get; set; }

        [JsonProperty("kktSerial")]
        public string? KktSerial { get; set; }

        [JsonProperty("fnSerial")]
        public string? FnSerial { get; set; }

        [JsonProperty("kktInn")]
        public string? KktInn { get; set; }

        /// <summary>
        /// Nullable, so a reply without this field yields null rather than zero.
        /// </summary>
        [JsonProperty("codesCheckTimeout")]
        public int? CodesCheckTimeout { get; set; }
    }
}
