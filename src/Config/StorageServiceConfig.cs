using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    /// <summary>
    /// Only versions 1 to 3 carry this section; version 4 and later do not.
    /// </summary>
    [Serializable]
    public class StorageServiceConfig
    {
        /// <summary>
        /// Ограничение в днях на выбор просроченных кодов
        /// </summary>
        public int ExpiredDaysLimit { get; set; }
    }
}
