using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    /// <summary>
    /// Конфиг офлайн-проверки
    /// </summary>
    [Serializable]
    public class OfflineCheckServiceConfig
    {
        /// <summary>
        /// Хост
        /// </summary>
        public string Host { get; set; }
        
        /// <summary>
        /// Порт
        /// </summary>
        public int Port { get; set; }
        
        /// <summary>
        /// Путь
        /// </summary>
        public string Path { get; set; }
    }
}
