namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models
{
    /// <summary>
    /// Extends the online code statuses with offline and price verdicts.
    /// </summary>
    public enum TsPiotCheckStatus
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
        /// КМ заблокирован. Отрицательный результат при оффлайн проверке
        /// </summary>
        CodeIsBlockedOffline = 8,

        /// <summary>
        /// The price comparison is done by the gateway, unlike the obsolete online status.
        /// </summary>
        PriceIsGreater = 9,

        PriceIsLess = 10
    }
}
