/*
 * Defines the JSON request and response shapes for an offline marking-check service. Every request
 * derives from one base that turns a login and password into an HTTP Basic Authorization header.
 * Each subclass only sets its RequestPath and, where needed, a body field or query parameter.
 * Responses share an error code and a reason, and the check and status responses carry the data
 * that the converters turn into result models. Two request types check codes: an older one that
 * takes a single code as a query parameter and a current one that takes a list in the body.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Http;
using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    [Serializable]
    public class OfflineCheckBaseRequest : BaseRequest
    {
        public const string BasicStringFormat = "Basic {0}";

        /// <summary>
        /// Builds the header value by joining login and password with a colon, Base64-encoding the
        /// result and putting it after the word Basic. For login "a" and password "b" the encoded
        /// text is "a:b", sent as "Basic " plus its encoding. The header is added here once, so
        /// every derived request carries credentials without setting them itself.
        /// </summary>
        public OfflineCheckBaseRequest(string offlineCheckLogin, string offlineCheckPassword) : base(null)
        {
            var loginPassword = $"{offlineCheckLogin}:{offlineCheckPassword}";
            var encodedLoginPassword = Base64Helper.Base64Encode(loginPassword);
            var basicAuthVal = string.Format(BasicStringFormat, encodedLoginPassword);

            Headers.Add(HttpConsts.AuthorizationHeaderKey, basicAuthVal);
        }
    }

    /// <summary>
    /// Common error fields: "errorCode" maps into the status enum and "reason" into Description,
    /// and both exist on every response type below, including the empty ones.
    /// </summary>
    public class OfflineCheckBaseResponse : BaseResponse
    {
        [JsonProperty("errorCode")]
        public OfflineCheckBodyStatusCode BodyCode { get; set; }

        [JsonProperty("reason")]
        public string Description { get; set; }
    }

    [Serializable]
    public class OfflineCheckChangePasswordRequest : OfflineCheckBaseRequest
    {
        /// <summary>
        /// Each request type sets RequestPath from a constant like this one in its constructor, so
        /// the endpoint is fixed per type.
        /// </summary>
        private const string LocalPath = "/changePassword";

        public OfflineCheckChangePasswordRequest(string offlineCheckLogin, string offlineCheckPassword, string newPassword) : base(offlineCheckLogin, offlineCheckPassword)
        {
            RequestPath = LocalPath;
            NewPassword = newPassword;
        }
        
        /// <summary>
        /// Sent in the body while the Authorization header still holds the current password passed
        /// to the base constructor.
        /// </summary>
        [JsonProperty("newPassword")]
        public string NewPassword { get; set; }
    }

    [Serializable]
    public class OfflineCheckChangePasswordResponse : OfflineCheckBaseResponse
    {
    }
    
    [Serializable]
    public class OfflineCheckInitRequest : OfflineCheckBaseRequest
    {
        /// <summary>
        /// Protected, unlike the other path constants, so types derived from this request can read
        /// it.
        /// </summary>
        protected const string LocalPath = "/init";
        
        public OfflineCheckInitRequest(string offlineCheckLogin, string offlineCheckPassword, string token) : base(offlineCheckLogin, offlineCheckPassword)
        {
            RequestPath = LocalPath;
            // Serialized as "token"; holds the marking-system token.
            GisMtToken = token;
        }
        
        [JsonProperty("token")]
        public string GisMtToken { get; set; }
    }

    [Serializable]
    public class OfflineCheckInitResponse : OfflineCheckBaseResponse
    {
    }
    
    [Serializable]
    public class OfflineCheckLoadRequest : OfflineCheckBaseRequest
    {
        /// <summary>
        /// Sends the same "token" body field as the init request, only to a different path.
        /// </summary>
        private const string LocalPath = "/load";
        
        public OfflineCheckLoadRequest(string offlineCheckLogin, string offlineCheckPassword, string token) : base(offlineCheckLogin, offlineCheckPassword)
        {
            RequestPath = LocalPath;
            GisMtToken = token;
        }
        
        [JsonProperty("token")]
        public string GisMtToken { get; set; }
    }
    
    public class OfflineCheckLoadResponse : OfflineCheckBaseResponse
    {
    }
    
    // Устаревший метод
    // Поддержка будет прекращена 01.09.25
    [Obsolete("Устаревший метод оффлайн-проверки. Поддержка будет прекращена 01.09.25")]
    [Serializable]
    public class OfflineCheckObsoleteRequest : OfflineCheckBaseRequest
    {
        private const string LocalPath = "/cis/check";
        public const string CodeKey = "cis";
        
        /// <summary>
        /// Unlike the current requests, the code goes into Params under "cis" rather than into a
        /// JSON body property.
        /// </summary>
        public OfflineCheckObsoleteRequest(string offlineCheckLogin, string offlineCheckPassword, string code) : base(offlineCheckLogin, offlineCheckPassword)
        {
            RequestPath = LocalPath;
            Params.Add(CodeKey, code);
        }
    }
    
    [Obsolete("Устаревший метод оффлайн-проверки. Поддержка будет прекращена 01.09.25")]
    [Serializable]
    public class OfflineCheckObsoleteResponse : OfflineCheckBaseResponse
    {
        /// <summary>
        /// Request metadata sits at the top level here, while the current response nests the same
        /// fields inside each element of Results.
        /// </summary>
        [JsonProperty("reqId")]
        public string ReqId { get; set; }
    
        [JsonProperty("reqTimestamp")]
        public long? ReqTimestamp { get; set; }
    
        [JsonProperty("inst")]
        public string Inst { get; set; }
    
        [JsonProperty("codes")]
        public List<OfflineCodeCheckObsoleteResponse> Codes { get; set; }
    }
    
    [Obsolete("Устаревший метод оффлайн-проверки. Поддержка будет прекращена 01.09.25")]
    [Serializable]
    public class OfflineCodeCheckObsoleteResponse
    {
        [JsonProperty("cis")]
        public string Cis { get; set; }

        [JsonProperty("printView")]
        public string PrintView { get; set; }

        [JsonProperty("gtin")]
        public string Gtin { get; set; }

        /// <summary>
        /// Nullable, so a field the service leaves out stays null rather than reading as false.
        /// </summary>
        [JsonProperty("isBlocked")]
        public bool? IsBlocked { get; set; }
    }
    
    // Актуальные методы
    [Serializable]
    public class OfflineCheckRequest : OfflineCheckBaseRequest
    {
        private const string LocalPath = "/cis/outCheck";
        
        public const string CodeKey = "cis_list";
        
        /// <summary>
        /// The params array lets a caller pass one code or several; all of them go into the single
        /// "cis_list" body field.
        /// </summary>
        public OfflineCheckRequest(string offlineCheckLogin, string offlineCheckPassword, params string[] codes) : base(offlineCheckLogin, offlineCheckPassword)
        {
            RequestPath = LocalPath;
            CisList = codes;
        }

        /// <summary>
        /// Serialized under the same name that CodeKey holds.
        /// </summary>
        [JsonProperty("cis_list")]
        public string[] CisList { get; set; }
    }

    [Serializable]
    public class OfflineCheckResponse : OfflineCheckBaseResponse
    {
        /// <summary>
        /// A list of result blocks, of which the converter reads only the first element.
        /// </summary>
        [JsonProperty("results")]
        public List<OfflineCheckResult> Results { get; set; }
    }

    [Serializable]
    public class OfflineCheckResult
    {
        [JsonProperty("reqId")]
        public string ReqId { get; set; }
    
        [JsonProperty("reqTimestamp")]
        public long? ReqTimestamp { get; set; }
    
        [JsonProperty("inst")]
        public string Inst { get; set; }
    
        [JsonProperty("version")]
        public string Version { get; set; }
    
        [JsonProperty("codes")]
        public List<CodeCheckResult> Codes { get; set; }
    }

    [Serializable]
    public class CodeCheckResult
    {
        [JsonProperty("cis")]
        public string Cis { get; set; }

        [JsonProperty("printView")]
        public string PrintView { get; set; }

        [JsonProperty("gtin")]
        public string Gtin { get; set; }

        [JsonProperty("isBlocked")]
        public bool? IsBlocked { get; set; }

        /// <summary>
        /// Sold and IsGreyGtin exist only in the current result shape; the obsolete per-code entry
        /// has neither.
        /// </summary>
        [JsonProperty("sold")]
        public bool? Sold { get; set; }

        [JsonProperty("isGreyGtin")]
        public bool? IsGreyGtin { get; set; }
    }
    
    [Serializable]
    public class OfflineCheckReturnRequest : OfflineCheckBaseRequest
    {
        private const string LocalPath = "/cis/return";
        
        /// <summary>
        /// Return and sell requests each carry exactly one code, as the "cis" body field rather
        /// than a query parameter.
        /// </summary>
        public OfflineCheckReturnRequest(string offlineCheckLogin, string offlineCheckPassword, string code) : base(offlineCheckLogin, offlineCheckPassword)
        {
            RequestPath = LocalPath;
            Code = code;
        }
        
        [JsonProperty("cis")]
        public string Code { get; set; }
    }
    
    public class OfflineCheckReturnResponse : OfflineCheckBaseResponse
    {
    }

    [Serializable]
    public class OfflineCheckSellRequest : OfflineCheckBaseRequest
    {
        private const string LocalPath = "/cis/sell";
        
        public OfflineCheckSellRequest(string offlineCheckLogin, string offlineCheckPassword, string code) : base(offlineCheckLogin, offlineCheckPassword)
        {
            RequestPath = LocalPath;
            Code = code;
        }
        
        [JsonProperty("cis")]
        public string Code { get; set; }
    }

    public class OfflineCheckSellResponse : OfflineCheckBaseResponse
    {
    }
    
    [Serializable]
    public class OfflineCheckStatsRequest : OfflineCheckBaseRequest
    {
        private const string LocalPath = "/stats";
        
        /// <summary>
        /// Stats and status requests carry nothing but credentials and a path.
        /// </summary>
        public OfflineCheckStatsRequest(string offlineCheckLogin, string offlineCheckPassword) : base(offlineCheckLogin, offlineCheckPassword)
        {
            RequestPath = LocalPath;
        }
    }
    
    [Serializable]
    public class OfflineCheckStatsResponse : OfflineCheckBaseResponse
    {
    }
    
    [Serializable]
    public class OfflineCheckStatusRequest : OfflineCheckBaseRequest
    {
        private const string LocalPath = "/status";
        
        public OfflineCheckStatusRequest(string offlineCheckLogin, string offlineCheckPassword) : base(offlineCheckLogin, offlineCheckPassword)
        {
            RequestPath = LocalPath;
        }
    }
    
    [Serializable]
    public class OfflineCheckStatusResponse : OfflineCheckBaseResponse
    {
        /// <summary>
        /// Timestamps are kept as raw nullable numbers, and nothing here converts them to dates.
        /// </summary>
        [JsonProperty("lastSync")]
        public long? LastSync { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }
        
        [JsonProperty("inst")]
        public string Inst { get; set; }
        
        [JsonProperty("name")]
        public string Name { get; set; }
        
        [JsonProperty("status")]
        public string Status { get; set; }
        
        [JsonProperty("operationMode")]
        public string OperationMode { get; set; }
        
        [JsonProperty("requiresDownload")]
        public bool? RequiresDownload { get; set; }
        
        [JsonProperty("dbVersion")]
        public string DbVersion { get; set; }
        
        [JsonProperty("serviceUrl")]
        public string ServiceUrl { get; set; }
        
        [JsonProperty("lastUpdate")]
        public long? LastUpdate { get; set; }
        
        [JsonProperty("inn")]
        public string Inn { get; set; }

        /// <summary>
        /// Nested "info" object. The converter keeps only its Message, so NewVersion is parsed but
        /// not passed on there.
        /// </summary>
        [JsonProperty("info")]
        public OfflineCheckStatusExtraInfo ExtraInfo { get; set; }
    }
    
    [Serializable]
    public class OfflineCheckStatusExtraInfo
    {
        [JsonProperty("new_version")]
        public string NewVersion { get; set; }
        
        [JsonProperty("message")]
        public string Message { get; set; }
    }
}
