namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
    /// <summary>
    /// Коды ответа HTTP для OnlineCheckService 
    /// </summary>
    public enum OnlineCheckHttpStatusCode
    {
        /// <summary>
        /// Сервер не доступен, проверка выполняется в локальном режиме
        /// </summary>
        EmergencyMode = 203,

        /// <summary>
        /// 429 is the HTTP code for Too Many Requests and is treated here as unavailability.
        /// </summary>
        ServiceUnavailable = 429
    }
}
