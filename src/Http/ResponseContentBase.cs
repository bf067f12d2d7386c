/*
 * Common response fields: the body's "code" and "description" map to BodyCode and Description.
 * HttpCode and Exception are JsonIgnore, so they are never read from the body.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.HttpEntities;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http
{
    [Serializable]
    public class ResponseContentBase
    {
        [JsonIgnore]
        public HttpStatusCode HttpCode { get; set; }

        [JsonIgnore]
        public Exception Exception { get; set; }

        [JsonProperty("code")]
        public GisMtBodyStatusCode BodyCode { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }
    }
}
