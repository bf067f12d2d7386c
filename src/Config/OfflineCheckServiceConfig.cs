using System;
using System.Collections.Generic;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    /// <summary>
    /// Offline check settings used from version 5 on: one host and port per cash register group,
    /// keyed by group id, plus one shared Path. Versions 1 to 4 use the single-host OldConfigs
    /// type.
    /// </summary>
    [Serializable]
    public class OfflineCheckServiceConfig
    {
        /// <summary>
        /// Связь между группой касс и настройками подключения к серверу локальной проверки
        /// </summary>
        public Dictionary<Guid, OfflineCheckConnectionSettings> ConnectionSettings { get; set; }

        /// <summary>
        /// Путь
        /// </summary>
        public string Path { get; set; }
    }

    public class OfflineCheckConnectionSettings
    {
        /// <summary>
        /// Хост
        /// </summary>
        public  string Host { get; set; }

        /// <summary>
        /// Порт
        /// </summary>
        public int Port { get; set; }
    }
}
