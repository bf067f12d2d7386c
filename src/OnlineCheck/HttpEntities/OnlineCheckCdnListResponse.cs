/*
 * Deserialization shape for a response listing hosts: the "hosts" JSON array becomes a list of
 * CdnHost, each holding one "host" string.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
    [Serializable]
    public class OnlineCheckCdnListResponse : OnlineCheckBaseResponse
    {
        [JsonProperty("hosts")]
        public List<CdnHost> Hosts { get; set; }
    }

    [Serializable]
    public class CdnHost
    {
        [JsonProperty("host")]
        public string Host { get; set; }
    }
}
