using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    /// <summary>
    /// Appears from version 4 on. Version 4 refuses a file where this section is missing.
    /// </summary>
    [Serializable]
    public class PluginSettingsConfig
    {
        /// <summary>
        /// Ограничение в днях на выбор просроченных кодов
        /// </summary>
        public int ExpiredDaysLimit { get; set; }

        /// <summary>
        /// Флаг, указывающий, нужно ли обрабатывать заказы доставки
        /// </summary>
        public bool EnabledPluginForDeliveryOrders { get; set; }
    }
}
