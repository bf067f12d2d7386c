namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.HttpEntities
{
    /// <summary>
    /// Код HTTP-ответа от сервера ИС МТ в случае ошибки бизнес-логики (подробнее в документации)
    /// </summary>
    public enum GisMtHttpStatusCode
    {
        /// <summary>
        /// HTTP 203 is treated as a business-level answer, not as a plain success.
        /// </summary>
        EmergencyMode = 203,

        /// <summary>
        /// Временные технические проблемы, невозможно обработать больше запросов
        /// </summary>
        ServiceUnavailable = 429,
    }
}
