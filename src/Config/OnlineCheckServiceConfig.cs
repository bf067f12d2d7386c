using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    /// <summary>
    /// Versions 2 and later keep this section as is; version 1 reads each field from a separate app
    /// setting.
    /// </summary>
    [Serializable]
    public class OnlineCheckServiceConfig
    {
        /// <summary>
        /// Порт
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Адрес метода проверки кодов
        /// </summary>
        public string CodesCheckMethod { get; set; }

        /// <summary>
        /// Общий таймаут запросов
        /// </summary>
        public int TotalTimeout { get; set; }
    }
}
