using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    [Serializable]
    public class PluginSettingsConfig
    {
        /// <summary>
        /// Retention limit in days for stored results, alongside whether the plugin runs for
        /// delivery orders.
        /// </summary>
        public int ExpiredDaysLimit { get; set; }

        public bool EnabledPluginForDeliveryOrders { get; set; }
    }
}
