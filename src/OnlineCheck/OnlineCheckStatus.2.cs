namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck
{
    /// <summary>
    /// Status of the request as a whole. A code-level verdict is kept separately.
    /// </summary>
    public enum OnlineCheckStatus
    {
        /// <summary>
        /// Успешная операция проверки
        /// </summary>
        Success = 0,

        /// <summary>
        /// Неверный gisMtToken
        /// </summary>
        Unauthorized = 1,

        /// <summary>
        /// Внутренняя ошибка модуля проверки КП
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// Сервер не доступен (модуль проверки КП в чрезвычайном режиме)
        /// </summary>
        EmergencyState = 3,

        /// <summary>
        /// Сервис временно не доступен
        /// </summary>
        ServiceUnavailable = 4,

        /// <summary>
        /// Таймаут запроса к серверу
        /// </summary>
        Timeout = 5,

        /// <summary>
        /// Ни один CDN адрес не доступен
        /// </summary>
        CdnIsNotAvailable = 6,

        /// <summary>
        /// Ошибка в работе Трансгранального сервиса
        /// </summary>
        TransgranServiceError = 7,

        /// <summary>
        /// Не настроена работа с CDN
        /// </summary>
        CdnIsNotConfigured = 8,

        /// <summary>
        /// Не удалось подключиться к серверу проверки
        /// </summary>
        NotConnected = 9
    }
}
