using System;
using System.Data.Linq.Mapping;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck
{
    /// <summary>
    /// Entity-класс для результата онлайн проверки кода в GIS MT
    /// </summary>
    [Table(Name = "CodesChecks")]
    internal sealed class CodesCheckEntity
    {
        /// <summary>
        /// Идентификатор проверки в БД плагина
        /// </summary>
        [Column(IsPrimaryKey = true, CanBeNull = false)]
        public Guid OnlineCheckId = Guid.NewGuid();

        /// <summary>
        /// Дата онлайн проверки кодов
        /// </summary>
        [Column(CanBeNull = false)]
        public DateTime CheckDateTime { get; set; }

        /// <summary>
        /// HTTP-код ответа
        /// </summary>
        [Column(CanBeNull = false)]
        public int HttpCode { get; set; }
        
        /// <summary>
        /// Код ответа GIS МТ
        /// </summary>
        [Column(CanBeNull = true)]
        public int? BodyCode { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
        [Column(CanBeNull = true)]
        public string Description { get; set; }

        /// <summary>
        /// Id запроса
        /// </summary>
        [Column(CanBeNull = true)]
        public string ReqId { get; set; }

        /// <summary>
        /// Дата/время отправки запроса
        /// </summary>
        [Column(CanBeNull = true)]
        public long? ReqTimestamp { get; set; }

        /// <summary>
        /// GIS МТ токен (сериализованное значение) при запросе
        /// </summary>
        [Column(CanBeNull = true)]
        public string GisMtRequestToken { get; set; }
    }
}
