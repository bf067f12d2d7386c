/*
 * Toggles and logs the plugin setting that enables processing of delivery orders. Both methods
 * read PluginSettingsConfig from an IConfigService resolved once into a static field. The toggle
 * asks the user through an OK/Cancel popup, flips the flag, saves the configuration and then
 * reports the resulting state in a popup and in the log.
 */
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    internal static class DeliveryOrdersSettingsHelper
    {
        private static ILog Log = ServiceProvider.GetService<ILog>();

        private static IConfigService ConfigService = ServiceProvider.GetService<IConfigService>();

        /// <summary>
        /// Устанавливает значение настройки включения обработки доставки
        /// </summary>
        /// <param name="viewManager"> менеджер отображения </param>
        internal static void SetSettingsValueDeliveryOrders(IViewManager viewManager)
        {
            var pluginSettingsConfig = ConfigService.PluginSettingsConfig;

            // The question text depends on the current value: it asks to disable when the flag is
            // on and to enable when it is off. Cancel returns with nothing changed.
            if (!viewManager.ShowOkCancelPopup(
                UiResources.EnablePluginForDeliveryOrders,
                pluginSettingsConfig.EnabledPluginForDeliveryOrders
                    ? UiResources.DisableCheckQuestion
                    : UiResources.EnableCheckQuestion,
                null,
                null)) return;

            // The flag is flipped in memory before saving. When TrySave fails, the error popup is
            // shown, but the log line and the status popup that follow still report the flipped
            // value.
            pluginSettingsConfig.EnabledPluginForDeliveryOrders = !pluginSettingsConfig.EnabledPluginForDeliveryOrders;

            if (!ConfigService.TrySave())
            {
                viewManager.ShowClosePopup(
                    UiResources.EnablePluginForDeliveryOrders,
                    UiResources.MultiCashRegisterTokenSetupSaveError);
                Log.Error("Error occured while saving delivery orders settings");
            }

            Log.Info($"{nameof(pluginSettingsConfig.EnabledPluginForDeliveryOrders)} value was set to: {pluginSettingsConfig.EnabledPluginForDeliveryOrders}");

            viewManager.ShowOkPopup(
                UiResources.EnablePluginForDeliveryOrders,
                string.Format(
                    UiResources.DeliveryOptionStatus_Format,
                    pluginSettingsConfig.EnabledPluginForDeliveryOrders
                        ? UiResources.TurnedOn_low
                        : UiResources.TurnedOff_low)
            );
        }

        internal static void LogDeliveryOrdersSettingsValue()
        {
            var pluginSettingsConfig = ConfigService.PluginSettingsConfig;
            Log.Info($"{nameof(pluginSettingsConfig.EnabledPluginForDeliveryOrders)} value now is {pluginSettingsConfig.EnabledPluginForDeliveryOrders}");
        }
    }
}
