using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.HttpEntities
{
    [System.Serializable]
    public class ResponseContentBase
    {
        /// <summary>
        /// Set from the HTTP response, not the body, so it is kept out of JSON.
        /// </summary>
        [JsonIgnore]
        public System.Net.HttpStatusCode HttpCode { get; set; }

        /// <summary>
        /// Status code carried inside the body, separate from the HTTP status.
        /// </summary>
        [JsonProperty("code")]
        public GisMtBodyStatusCode BodyCode { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
        public ResponseContentBase()
        {
        }
    }
}
