namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    /// <summary>
    /// Body status, read alongside the HTTP status.
    /// </summary>
    public enum TsPiotBodyStatusCode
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
