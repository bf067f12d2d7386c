using System;
using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
    /// <summary>
    /// Модель запроса в GIS МТ
    /// </summary>
    [Serializable]
    public class OnlineCheckRequest : OnlineCheckBaseRequest
    {
        /// <summary>
        /// The token goes into the request headers through OnlineCheckBaseRequest.
        /// </summary>
        public OnlineCheckRequest(string gisMtToken) : base(gisMtToken) { }

        /// <summary>
        /// Идентификация искомого экземпляра товара (upper-case)
        /// </summary>
        [JsonProperty("codes")]
        public string[] Codes { get; set; }
        
        /// <summary>
        /// Serial-номер фиксатора фискальных данных
        /// </summary>
        [JsonProperty("fiscalDriveNumber")]
        public string FiscalDriveNumber { get; set; }
    }
}
