using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.HttpEntities
{
    /// <summary>
    /// List of hosts returned by the service. Each entry holds only a host string.
    /// </summary>
    [Serializable]
    public class CdnListResponseContent:ResponseContentBase
    {
        [JsonProperty("hosts")]
        public List<CdnHost> Hosts { get; set; }
    }

    /// <summary>
    /// One host entry from the list.
    /// </summary>
    [Serializable]
    public class CdnHost
    {
        [JsonProperty("host")]
        public string Host { get; set; }
    }
}
