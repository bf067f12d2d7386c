using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    /// <summary>
    /// Versions 2 and later keep this section as is; version 1 reads each field from a separate app
    /// setting.
    /// </summary>
    [Serializable]
    public class CdnServiceConfig
    {
        /// <summary>
        /// Адрес сервиса списка CDN-площадок
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// Порт
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Период обновления списка площадок, мс
        /// </summary>
        public int RefreshPeriod { get; set; }

        /// <summary>
        /// Время недоступности площадки, мс
        /// </summary>
        public int UnavailabilityPeriod { get; set; }

        /// <summary>
        /// Адрес метода получения списка площадок
        /// </summary>
        public string InfoListMethod { get; set; }

        /// <summary>
        /// Адрес метода проверки доступности площадки
        /// </summary>
        public string HealthCheckMethod { get; set; }

        /// <summary>
        /// Период повторного запроса списка площадок, мс
        /// </summary>
        public int InfoListRetryPeriod { get; set; }
    }
}
