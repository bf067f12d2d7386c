/*
 * One check response holds a body status code and description, the per-code results in Codes, and
 * request metadata such as the request id, timestamp, instance and version. BodyCode is
 * non-nullable, so a missing code reads as the enum's zero value.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    [Serializable]
    public class TsPiotCheckResponse
    { 
        [JsonProperty("code")]
        public TsPiotBodyStatusCode BodyCode { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        [JsonProperty("codes")]
        public List<TsPiotCheckCodeResponse> Codes { get; set; }

        [JsonProperty("reqId")]
        public string ReqId { get; set; }
        [JsonProperty("reqTimestamp")]
        public long? ReqTimestamp { get; set; }

        [JsonProperty("inst")]
        public string Inst { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }
        /// <summary>
        /// Null when the server omits the flag.
        /// </summary>
        [JsonProperty("isCheckedOffline")]
        public bool? IsCheckedOffline { get; set; }
    }
}
