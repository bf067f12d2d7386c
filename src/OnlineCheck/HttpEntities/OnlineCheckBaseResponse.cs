using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
    [System.Serializable]
    public class OnlineCheckBaseResponse : BaseResponse
    {
        /// <summary>
        /// Status code carried inside the body, separate from the HTTP status. A body without
        /// "code" leaves this at 0, which is Success.
        /// </summary>
        [JsonProperty("code")]
        public OnlineCheckBodyStatusCode BodyCode { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
