/*
 * Service status as returned in JSON: last sync time, version, the "inst" value, name, status,
 * operation mode and whether a download is required.
 */
using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    [System.Serializable]
    public class OfflineCheckStatusResponse : OfflineCheckBaseResponse
    {
        [JsonProperty("lastSync")]
        public long? LastSync { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("inst")]
        public string Inst { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("operationMode")]
        public string OperationMode { get; set; }

        /// <summary>
        /// RequiresDownload is not nullable, so a missing "requiresDownload" field reads as false.
        /// </summary>
        [JsonProperty("requiresDownload")]
        public bool RequiresDownload { get; set; }
    }
}
