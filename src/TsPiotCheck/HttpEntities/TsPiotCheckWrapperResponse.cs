/*
 * Outer body that nests a TsPiotCheckArrayResponse under codesResponse, so the list sits at
 * codesResponse.codesResponse.
 */
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    public class TsPiotCheckWrapperResponse : BaseResponse
    {
        [JsonProperty("codesResponse")]
        public TsPiotCheckArrayResponse CodesResponse { get; set; }
    }
}
