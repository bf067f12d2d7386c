using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version.Version1
{
    /// <summary>
    /// Holds the delivery-order switch and the expired-days limit; the default limit is 90.
    /// </summary>
    [Serializable]
    public class PluginSettingsConfig
    {
        public int ExpiredDaysLimit { get; set; }
        
        public bool EnabledPluginForDeliveryOrders { get; set; }
    }
}
