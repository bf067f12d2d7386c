namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    /// <summary>
    /// Коды ответа HTTP для TsPiotService 
    /// </summary>
    public enum TsPiotHttpStatusCode
    {
        /// <summary>
        /// Сервер не доступен, проверка выполняется в локальном режиме
        /// </summary>
        EmergencyMode = 203,

        /// <summary>
        /// 514 is not a standard HTTP code and is specific to the gateway.
        /// </summary>
        GatewayTimeout = 504,

        ConnectionTimeout = 514
    }
}
