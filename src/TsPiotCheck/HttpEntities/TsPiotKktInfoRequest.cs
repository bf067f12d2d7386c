/*
 * Builds the api/v1/info request, fixing its path and serializing a client_info object built from
 * the shared client identity.
 */
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    public class TsPiotKktInfoRequest : BaseRequest
    {
        private const string RelativePath = "api/v1/info";

        public TsPiotKktInfoRequest() : base(null!)
        {
            RequestPath = RelativePath;

            var clientInfo = RequestClientInfo.Instance;
            // Copied once at construction; later changes to the shared instance don't reach an
            // existing request.
            ClientInfo = new TsPiotClientInfo(clientInfo.Name, clientInfo.Version, clientInfo.Id, clientInfo.Token);
        }

        [JsonProperty("client_info")]
        public TsPiotClientInfo ClientInfo { get; set; }
    }
}
