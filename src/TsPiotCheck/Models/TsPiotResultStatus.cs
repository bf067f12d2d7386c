namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models
{
    /// <summary>
    /// Values 203, 400 and 5xx reuse HTTP and body codes. The 515–519 values are local.
    /// </summary>
    public enum TsPiotResultStatus
    {
        /// <summary>
        /// Успешная операция проверки
        /// </summary>
        Success = 0,

        /// <summary>
        /// Некорректный запрос
        /// </summary>
        BadRequest = 400,

        /// <summary>
        /// Сервер не доступен (модуль проверки КП в чрезвычайном режиме)
        /// </summary>
        EmergencyState = 203,

        /// <summary>
        /// Временное отсутствие ответа от Трансгранального сервиса
        /// </summary>
        TransgranServiceError = 5000,

        /// <summary>
        /// Ошибка сервера
        /// </summary>
        ServerError = 500,

        /// <summary>
        /// Таймаут запроса к серверу
        /// </summary>
        GatewayTimeout = 504,

        /// <summary>
        /// Не удалось подключиться к серверу проверки
        /// </summary>
        ConnectionTimeout = 514,

        /// <summary>
        /// The 515 to 519 range is assigned locally, so a server response should never carry these
        /// values.
        /// </summary>
        NotConnected = 515,

        InternalException = 516,

        InternalError = 517,

        InternalTimeout = 518,

        UnhandledStatus = 519
    }
}
