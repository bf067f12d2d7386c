/*
 * Body for the v1 info call: it sets the relative path to the v1 endpoint and carries only the
 * client_info block copied from RequestClientInfo.Instance.
 */
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    public class TsPiotKktInfoRequestV1 : BaseRequest
    {
        private const string RelativePath = "api/v1/info";

        /// <summary>
        /// Passes null to the base constructor and sets RequestPath afterwards; the V2 request
        /// differs only in this path.
        /// </summary>
        public TsPiotKktInfoRequestV1() : base(null)
        {
            RequestPath = RelativePath;

            var requestClientInfo = RequestClientInfo.Instance;
            ClientInfo = new TsPiotClientInfo(requestClientInfo.Name, requestClientInfo.Version, requestClientInfo.Id, requestClientInfo.Token);
        }

        [JsonProperty("client_info")]
        public TsPiotClientInfo ClientInfo { get; set; }
    }
}
