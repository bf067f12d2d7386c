/*
 * Holds transport settings for a request: an empty header map and a content type that falls back
 * to application/json. JsonIgnore keeps both out of the JSON body.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http
{
    [Serializable]
    public class RequestContentBase
    {
        public RequestContentBase(string contentType = null)
        {
            Headers = new Dictionary<string, string>();
            ContentType = contentType ?? "application/json";
        }

        [JsonIgnore]
        public string ContentType { get; set; }

        [JsonIgnore]
        public Dictionary<string, string> Headers { get; set; }
    }
}
