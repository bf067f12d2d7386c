using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
    /// <summary>
    /// Модель ответа сервиса ИС МТ для онлайн проверки кодов
    /// </summary>
    [Serializable]
    public class OnlineCheckResponse : OnlineCheckBaseResponse
    {
        /// <summary>
        /// Коды ответа от ИС МТ
        /// </summary>
        [JsonProperty("codes")]
        public List<OnlineCodeCheckResponse> Codes { get; set; }

        /// <summary>
        /// Id запроса
        /// </summary>
        [JsonProperty("reqId")]
        public string ReqId { get; set; }

        /// <summary>
        /// Дата/Время отправки запроса
        /// </summary>
        [JsonProperty("reqTimestamp")]
        public long? ReqTimestamp { get; set; }
    }

    /// <summary>
    /// Модель ответа сервиса ИС МТ для данных проверяемого кода
    /// </summary>
    [Serializable]
    public class OnlineCodeCheckResponse
    {
        /// <summary>
        /// КиЗ для проверки
        /// </summary>
        [JsonProperty("cis")]
        public string Cis { get; set; }

        /// <summary>
        /// Найден ли вех этого КиЗ
        /// </summary>
        [JsonProperty("found")]
        public bool Found { get; set; }

        /// <summary>
        /// Является ли КиЗ действительным (TRUE только в случае, если КиЗ действителен)
        /// </summary>
        [JsonProperty("valid")]
        public bool Valid { get; set; }

        /// <summary>
        /// Printview
        /// </summary>
        [JsonProperty("printView")]
        public string PrintView { get; set; }

        /// <summary>
        /// Часть GTIN (код продукции) для данного КиЗ (код продукции в кодировке value added tax inf. code). В формате n-14
        /// 
        /// страна, производитель, тип упаковки, количество расфасовки
        /// Дата окончания срока годности (если есть, года до 2015 включительно, в ISO-формат не удалось преобразовать)
        /// Дата производства (если есть, года до 2015 включительно, в ISO-формат не удалось преобразовать)
        /// </summary>
        [JsonProperty("gtin")]
        public string Gtin { get; set; }

        /// <summary>
        /// ИД групп
        /// </summary>
        [JsonProperty("groupIds")]
        public int[] GroupIds { get; set; }

        /// <summary>
        /// Был ли этот КиЗ проверен в реальном времени (всегда должно быть true, в имеющихся данных есть ошибка, поэтому в будущих версиях
        /// всегда будет возвращаться true)
        /// </summary>
        [JsonProperty("verified")]
        public bool Verified { get; set; }

        /// <summary>
        /// До сих находится в обороте
        /// </summary>
        [JsonProperty("realizable")]
        public bool Realizable { get; set; }

        /// <summary>
        /// Выведен из оборота
        /// </summary>
        [JsonProperty("utilised")]
        public bool Utilised { get; set; }

        /// <summary>
        /// Срок годности: yyyy-MM-dd’T’HH:mm:ss.SSSZ).
        /// </summary>
        [JsonProperty("expireDate")]
        [JsonConverter(typeof(DateFormatConverter), JsonFormats.DefaultDateFormat)]
        public DateTime? ExpireDate { get; set; }

        /// <summary>
        /// Перечень доступных производителю сроков годности
        /// </summary>
        [JsonProperty("variableExpirations")]
        [JsonConverter(typeof(VariableExpirationArrayConverter))]
        public Dictionary<string, DateTime> VariableExpirations { get; set; }

        /// <summary>
        /// Дата производства: yyyy-MM-dd’T’HH:mm:ss.SSSZ
        /// </summary>
        [JsonProperty("productionDate")]
        [JsonConverter(typeof(DateFormatConverter), JsonFormats.DefaultDateFormat)]
        public DateTime? ProductionDate { get; set; }

        /// <summary>
        /// Вес продукции (для штучных товаров обычно равен 0)
        /// </summary>
        [JsonProperty("productWeight")]
        public int? ProductWeight { get; set; }

        /// <summary>
        /// Номер ВСД
        /// </summary>
        [JsonProperty("prVetDocument")]
        public string PrVetDocument { get; set; }

        /// <summary>
        /// Собственник экземпляра товара
        /// </summary>
        [JsonProperty("isOwner")]
        public bool? IsOwner { get; set; }
        
        /// <summary>
        /// Товар выведен из оборота
        /// </summary>
        [JsonProperty("isBlocked")]
        public bool? IsBlocked { get; set; }

        /// <summary>
        /// Список доступных ОГВ
        /// </summary>
        [JsonProperty("ogvs")]
        public Ogv[] Ogvs { get; set; }

#region Ответы в случае ошибок
        /// <summary>
        /// Сообщение об ошибке
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// Код ошибки (в случае, если не удалось собрать ответ по запросу)
        /// </summary>
        [JsonProperty("errorCode")]
        public CodesCheckErrorCode? ErrorCode { get; set; }

#endregion

        /// <summary>
        /// The fields from here on map one-to-one to the members of the same name in
        /// OnlineCodeCheckResultModel and CodeCheckEntity. A new field has to be added in all three
        /// places and in Converters.
        /// </summary>
        [JsonProperty("isTracking")]
        public bool IsTracking { get; set; }

        [JsonProperty("sold")]
        public bool Sold { get; set; }

        /// <summary>
        /// The enum defines only 1 and 2. Newtonsoft.Json may accept other numbers without an
        /// error.
        /// </summary>
        [JsonProperty("eliminationState")]
        public EliminationState? EliminationState { get; set; }

        /// <summary>
        /// Mrp and Smp are amounts in kopecks, according to the model comments.
        /// </summary>
        [JsonProperty("mrp")]
        public int? Mrp { get; set; }

        [JsonProperty("smp")]
        public int? Smp { get; set; }

        [JsonProperty("grayZone")]
        public bool? GrayZone { get; set; }

        [JsonProperty("innerUnitCount")]
        public int? InnerUnitCount { get; set; }

        [JsonProperty("soldUnitCount")] 
        public int? SoldUnitCount { get; set; }

        [JsonProperty("packageType")]
        public string PackageType { get; set; }

        [JsonProperty("parent")]
        public string Parent { get; set; }

        [JsonProperty("producerInn")]
        public string ProducerInn { get; set; }
    }
}
