/*
 * Result of a code check: request id, timestamp, the "inst" value and the list of per-code
 * entries, each an OfflineCodeCheckResponse, plus the base errorCode and reason.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    [System.Serializable]
    public class OfflineCheckResponse : OfflineCheckBaseResponse
    {
        [JsonProperty("reqId")]
        public string ReqId { get; set; }

        [JsonProperty("reqTimestamp")]
        public long? ReqTimestamp { get; set; }

        [JsonProperty("inst")]
        public string Inst { get; set; }

        [JsonProperty("codes")]
        public List<OfflineCodeCheckResponse> Codes { get; set; }
    }
}
