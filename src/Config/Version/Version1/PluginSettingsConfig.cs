using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version.Version1
{
    /// <summary>
    /// Holds the delivery-order switch, the expired-days limit and the strict price check switch;
    /// the default limit is 90. StrictPriceCheck stays null when the file lacks it.
    /// </summary>
    [Serializable]
    public class PluginSettingsConfig
    {
        public int ExpiredDaysLimit { get; set; }
        
        public bool EnabledPluginForDeliveryOrders { get; set; }

        public bool? StrictPriceCheck { get; set; }
    }
}
