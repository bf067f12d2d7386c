namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
    /// <summary>
    /// Status carried in the response body, separate from the HTTP status.
    /// </summary>
    public enum OnlineCheckBodyStatusCode
    {
        /// <summary>
        /// Нормальное завершение запроса, данные получены.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Ошибка при работе с Трансгранальным сервисом
        /// </summary>
        TransgranError = 5000
    }
}
