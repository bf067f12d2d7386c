/*
 * Body for the v2 info call. Apart from RelativePath it matches the v1 request and sends only
 * client_info built from RequestClientInfo.Instance.
 */
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    public class TsPiotKktInfoRequestV2 : BaseRequest
    {
        private const string RelativePath = "api/v2/info";

        /// <summary>
        /// A fresh client info object is created for each request, so later edits to the shared
        /// instance leave this one unchanged.
        /// </summary>
        public TsPiotKktInfoRequestV2() : base(null)
        {
            RequestPath = RelativePath;

            var requestClientInfo = RequestClientInfo.Instance;
            ClientInfo = new TsPiotClientInfo(requestClientInfo.Name, requestClientInfo.Version, requestClientInfo.Id, requestClientInfo.Token);
        }

        [JsonProperty("client_info")]
        public TsPiotClientInfo ClientInfo { get; set; }
    }
}
