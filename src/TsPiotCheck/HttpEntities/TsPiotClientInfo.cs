/*
 * Identity block sent as client_info in check and info requests and serialized under the
 * lower-case names below. The requests shown fill it from RequestClientInfo.Instance, and the
 * constructor sets all four strings at once.
 */
using Newtonsoft.Json;
using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    [Serializable]
    public class TsPiotClientInfo
    {
        public TsPiotClientInfo(string name, string version, string id, string token)
        {
            Name = name;
            Version = version;
            Id = id;
            Token = token;
        }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("token")]
        public string Token { get; set; }
    }
}
