/*
 * Toggles and logs the delivery-orders switch in the plugin settings, asking the user through
 * popups on the given view manager. Log and ConfigService are resolved from ServiceProvider when
 * the class is first used, so both services must be registered by then.
 */
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.UI;

using ConfigVersion = Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version.Version1;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    static class DeliveryOrdersSettingsHelper
    {
        private static ILog Log = ServiceProvider.GetService<ILog>();
        private static IConfigService ConfigService = ServiceProvider.GetService<IConfigService>();

        internal static void SetSettingsValueDeliveryOrders(IViewManager viewManager)
        {
            ConfigVersion.PluginSettingsConfig settings = ConfigService.PluginSettingsConfig;

            // On cancel the method returns with nothing changed. The question offers to disable
            // the flag when it is on and to enable it when it is off.
            if (!viewManager.ShowOkCancelPopup(UiResources.EnablePluginForDeliveryOrders, settings.EnabledPluginForDeliveryOrders ? UiResources.DisableCheckQuestion : UiResources.EnableCheckQuestion, null, null)) return;

            settings.EnabledPluginForDeliveryOrders = !settings.EnabledPluginForDeliveryOrders;

            // The flag is already flipped when TrySave runs. After a save error, the method still
            // goes on to log and show the new value.
            if (!ConfigService.TrySave())
            {
                viewManager.ShowClosePopup(UiResources.EnablePluginForDeliveryOrders, UiResources.ConfigurationFileSaveError, null);
                Log.Error($"Error occured while saving delivery orders settings");
            }

            Log.Info($"{nameof(settings.EnabledPluginForDeliveryOrders)} value was set to: {settings.EnabledPluginForDeliveryOrders}");
            viewManager.ShowOkPopup(UiResources.EnablePluginForDeliveryOrders, string.Format(UiResources.DeliveryOptionStatus_Format, settings.EnabledPluginForDeliveryOrders ? UiResources.TurnedOn_low : UiResources.TurnedOff_low), null);
        }

        internal static void LogDeliveryOrdersSettingsValue()
        {
            ConfigVersion.PluginSettingsConfig settings = ConfigService.PluginSettingsConfig;
            Log.Info($"{nameof(settings.EnabledPluginForDeliveryOrders)} value now is {settings.EnabledPluginForDeliveryOrders}");
        }
    }
}
