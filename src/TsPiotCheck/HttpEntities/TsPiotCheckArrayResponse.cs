/*
 * Response body whose codesResponse member holds a list of check responses, each carrying its own
 * codes.
 */
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;
using System.Collections.Generic;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    public class TsPiotCheckArrayResponse : BaseResponse
    {
        [JsonProperty("codesResponse")]
        public List<TsPiotCheckResponse> CodesResponse { get; set; }
    }
}
