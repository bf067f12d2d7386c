using System;
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.HttpEntities
{
    /// <summary>
    /// Health-check answer. It holds the reported average response time in milliseconds.
    /// </summary>
    [Serializable]
    public class CdnHealthCheckResponseContent:ResponseContentBase
    {
        [JsonProperty("avgTimeMs")]
        public int AvgTimeMs { get; set; }
    }
}
