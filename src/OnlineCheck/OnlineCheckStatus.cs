namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck
{
    /// <summary>
    /// Описание Body содержится в результате запроса.
    /// Статусы представляют из себя ошибки локального времени.
    /// и должны быть более гибко настраиваемы, например для обработки в кодеСерии
    /// </summary>
    public enum OnlineCheckStatus
    {
        /// <summary>
        /// Request-level outcome, while per-code outcomes are in OnlineCodeCheckStatus. Values run
        /// 0 to 9 with no gaps, so add new ones at the end.
        /// </summary>
        Success = 0,

        Unauthorized = 1,

        InternalError = 2,

        EmergencyState = 3,

        ServiceUnavailable = 4,

        Timeout = 5,

        CdnIsNotAvailable = 6,

        TransgranServiceError = 7,

        CdnIsNotConfigured = 8,

        NotConnected = 9
    }
}
