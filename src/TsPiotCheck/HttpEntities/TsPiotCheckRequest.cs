/*
 * Builds the body for a code check call: it fixes the relative path, copies the shared client
 * identity into client_info, and stores each input code after passing it through
 * Base64Helper.Encode.
 */
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    [Serializable]
    public class TsPiotCheckRequest : BaseRequest
    {
        
        private const string RelativePath = "api/v2/codes/check";

        /// <summary>
        /// Codes keep their input order. An empty sequence sends an empty array, and a null one
        /// makes Select throw ArgumentNullException.
        /// </summary>
        public TsPiotCheckRequest(IEnumerable<string> codes) : base(null)
        {
            RequestPath = RelativePath;

            var requestClientInfo = RequestClientInfo.Instance;
            // A new client info object is built for each request, so later edits to the shared
            // instance do not change a request that already exists.
            ClientInfo = new TsPiotClientInfo(requestClientInfo.Name, requestClientInfo.Version, requestClientInfo.Id,requestClientInfo.Token);
            Codes = codes.Select(Base64Helper.Encode).ToArray();
        }

        [JsonProperty("codes")]
        public string[] Codes { get; set; }

        [JsonProperty("client_info")]
        public TsPiotClientInfo ClientInfo { get; set; }
    }
}
