/*
 * Common response body fields: JSON "errorCode" maps to BodyCode and "reason" to Description, on
 * top of what BaseResponse holds.
 */
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    public class OfflineCheckBaseResponse : BaseResponse
    {
        [JsonProperty("errorCode")]
        public OfflineCheckBodyStatusCode BodyCode { get; set; }

        [JsonProperty("reason")]
        public string Description { get; set; }
    }
}
