namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    // ReSharper disable All

    /// <summary>
    /// Перечень ключей конфигурации
    /// </summary>
    internal static class ConfigKeys
    {
        /// <summary>
        /// Токен для доступа к ГИС МТ (Основой токен)
        /// </summary>
        public const string GisMtToken = "GisMtToken";

        /// <summary>
        /// Сервис оффлайн проверки кодов маркировки
        /// </summary>
        public static class OfflineCheckService
        {
            /// <summary>
            /// Хост сервиса
            /// </summary>
            public const string Host = "OfflineCheckHost";

            /// <summary>
            /// Порт сервиса
            /// </summary>
            public const string Port = "OfflineCheckPort";

            /// <summary>
            /// Путь к сервису
            /// </summary>
            public const string Path = "OfflineCheckPath";
        }

        /// <summary>
        /// Сервис CDN
        /// </summary>
        public static class CdnService
        {
            /// <summary>
            /// Хост сервиса
            /// </summary>
            public const string Host = "CdnServiceHost";

            /// <summary>
            /// Порт сервиса
            /// </summary>
            public const string Port = "CdnServicePort";

            /// <summary>
            /// Период обновления информации сервиса
            /// </summary>
            public const string RefreshPeriod = "CdnServiceRefreshPeriod";

            /// <summary>
            /// Период недоступности сервиса если CDN перестает отдавать valid, внутренний тайм аут.
            /// В этот период плагин переходит в [локальный режим] после чего переходит в обычный режим [онлайн] после истечения.
            /// </summary>
            public const string UnavailabilityPeriod = "CdnServiceUnavailabilityPeriod";

            /// <summary>
            /// Метод api для списка хостов которые используются
            /// </summary>
            public const string InfoListMethod = "CdnInfoListMethod";

            /// <summary>
            /// Метод api для проверки доступности CDN сервера
            /// </summary>
            public const string HealthCheckMethod = "CdnHealthCheckMethod";

            /// <summary>
            /// Период повторных запросов к CDN серверу за списком хостов которые используются
            /// </summary>
            public const string InfoListRetryPeriod = "CdnInfoListRetryPeriod";
        }

        /// <summary>
        /// Сервис онлайн проверки кодов маркировки
        /// </summary>
        public static class OnlineCheckService
        {
            /// <summary>
            /// Порт сервиса
            /// </summary>
            public const string Port = "OnlineCheckServicePort";

            /// <summary>
            /// Метод для проверки кодов маркировки
            /// </summary>
            public const string CodesCheckMethod = "OnlineCheckCodesCheckMethod";

            /// <summary>
            /// Общий тайм аут запроса
            /// </summary>
            public const string TotalTimeout = "OnlineCheckTotalTimeout";
        }

        /// <summary>
        /// Сервис хранения результатов проверки
        /// </summary>
        public static class StorageService
        {
            /// <summary>
            /// Срок жизни кодов проверки в БД (в днях)
            /// </summary>
            public const string ExpiredDaysLimit = "StorageExpiredDaysLimit";
        }
    }
}
