/*
 * Base for response models; HTTP status and any caught exception stay on the object but out of
 * JSON.
 */
using System;
using System.Net;
using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http
{
    [Serializable]
    public class BaseResponse
    {
        [JsonIgnore]
        public HttpStatusCode HttpCode { get; set; }

        [JsonIgnore]
        public Exception Exception { get; set; }
    }
}
