/*
 * Base class for outgoing HTTP request models; the path, content type, headers and parameters
 * travel beside the body but JsonIgnore keeps them out of the JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http
{
    [Serializable]
    public class BaseRequest
    {
        public BaseRequest(string contentType = null)
        {
            Headers = new Dictionary<string, string>();
            Params = new Dictionary<string, string>();

            // A null argument falls back to the JSON content type, so ContentType is never null
            // right after construction.
            ContentType = contentType ?? HttpConsts.JsonContentTypeHeaderValue;
        }

        [JsonIgnore]
        public string RequestPath { get; set; }

        [JsonIgnore]
        public string ContentType { get; set; }

        [JsonIgnore]
        public Dictionary<string, string>Headers { get; set; }

        [JsonIgnore]
        public Dictionary<string, string> Params { get; set; }
    }
}
