using System;
using System.Diagnostics.CodeAnalysis;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck
{
    /// <summary>
    /// Статусы проверки для одного товара переданного в запросе
    /// </summary>
    public enum OnlineCodeCheckStatus
    {
        /// <summary>
        /// Проверка пройдена
        /// </summary>
        IsAllowed = 0,

        /// <summary>
        /// Код маркировки не найден
        /// </summary>
        CodeIsNotFound = 1,

        /// <summary>
        /// КМ не Нанесен (таварная группа "не обувь")
        /// </summary>
        CodeIsNotUtilised = 2,

        /// <summary>
        /// КМ не Верифицирован (таварная группа "обувь")
        /// </summary>
        CodeIsNotVerified = 3,

        /// <summary>
        /// КМ выбыл из оборота
        /// </summary>
        IsSold = 4,

        /// <summary>
        /// КМ заблокирован
        /// </summary>
        CodeIsBlocked = 5,

        /// <summary>
        /// КМ не пригоден к реализации
        /// </summary>
        CodeIsNotRealizable = 6,

        /// <summary>
        /// Истек срок годности товара
        /// </summary>
        IsExpired = 7,

        /// <summary>
        /// Проверка цены вынесена в отдельный сервис локальных проверок.
        /// Состояние больше не используется. Оставлено для совместимости
        /// </summary>
        [Obsolete("Проверка цены вынесена в отдельный сервис локальных проверок. Состояние больше не используется. Оставлено для совместимости")]
        PriceIsNotCorrected = 8
    }
}
