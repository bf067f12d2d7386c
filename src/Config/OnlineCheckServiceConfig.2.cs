using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    /// <summary>
    /// Конфиг онлайн-проверки
    /// </summary>
    [Serializable]
    public class OnlineCheckServiceConfig
    {
        /// <summary>
        /// Порт
        /// </summary>
        public int Port { get; set; }
        
        /// <summary>
        /// Метод проверки кодов
        /// </summary>
        public string CodesCheckMethod { get; set; }
        
        /// <summary>
        /// Общий таймаут обработки
        /// </summary>
        public int TotalTimeout { get; set; }
    }
}
