using System;
using System.Collections.Generic;
using System.Net;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.HttpEntities;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Models
{
    /// <summary>
    /// Модель результата оффлайн проверки кодов
    /// </summary>
    public class OfflineCheckResultModel
    {
        /// <summary>
        /// Статус результата оффлайн проверки
        /// </summary>
        public OfflineCheckStatus ResultStatus { get; set; }

        /// <summary>
        /// Список результатов проверки кодов
        /// </summary>
        public List<OfflineCodeCheckResultModel> Codes { get; set; }
    }

    /// <summary>
    /// Модель результата оффлайн проверки кода
    /// </summary>
    public class OfflineCodeCheckResultModel
    {
        /// <summary>
        /// Код
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Статус проверки кода
        /// </summary>
        public OfflineCodeCheckStatus CodeStatus { get; set; }
    }
}
