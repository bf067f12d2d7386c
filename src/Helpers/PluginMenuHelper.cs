using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    /// <summary>
    /// The plugin's own menu in the host's plugins menu: GIS MT tokens per cash register, the
    /// offline check submenu and the delivery orders switch.
    /// </summary>
    internal static class PluginMenuHelper
    {
        /// <summary>
        /// Closing the chooser does nothing.
        /// </summary>
        public static void ShowMainCheckMenu(IViewManager viewManager)
        {
            var items =
                new List<(string, Action<IViewManager>)>
                {
                    (
                        UiResources.MultiCashRegisterTokensSetup,
                        MultiCashRegisterTokensSetup
                    ),
                    (
                        OfflineCheckResources.OfflineCheck,
                        OfflineCheckUiHelper.ShowOfflineCheckMenu
                    ),
                    (
                        UiResources.EnablePluginForDeliveryOrders,
                        DeliveryOrdersSettingsHelper.SetSettingsValueDeliveryOrders
                    )
                };

            var operation = viewManager.ShowChooserPopup(
                UiResources.PluginMenu_Button_MainText,
                items,
                i => i.Item1,
                items.First(),
                ButtonWidth.OneSixth
            ).Item2;

            operation?.Invoke(viewManager);
        }

        /// <summary>
        /// Chooses one of the cash registers of the host terminal's points of sale. Returns null when
        /// the chooser is closed or the terminal has no cash register.
        /// </summary>
        public static ICashRegisterInfo SelectCashRegister(IViewManager viewManager)
        {
            var cashRegisters = ServiceProvider.GetService<IOperationService>()
                .GetHostTerminalPointsOfSale()
                .Select(pointOfSale => pointOfSale.CashRegister)
                .Where(cashRegister => cashRegister != null)
                .ToList();

            if (!cashRegisters.Any())
            {
                viewManager.ShowErrorPopup(UiResources.ErrorTerminalPointOfSaleIsNotFound);
                return null;
            }

            return viewManager.ShowChooserPopup(
                UiResources.SelectCashRegister,
                cashRegisters,
                c => c.Name,
                cashRegisters.First(),
                ButtonWidth.OneSixth);
        }

        /// <summary>
        /// Takes the GIS MT token of one cash register, validates it against the CDN service and
        /// saves it in the config. A refused token or a cancel leaves the config as it was.
        /// </summary>
        private static void MultiCashRegisterTokensSetup(IViewManager viewManager)
        {
            var log = ServiceProvider.GetService<ILog>();
            var cashRegister = SelectCashRegister(viewManager);
            if (cashRegister == null)
                return;

            var configService = ServiceProvider.GetService<IConfigService>();
            configService.GisMtTokens.TryGetValue(cashRegister.Id, out var currentToken);

            var gisMtToken = viewManager.ShowKeyboard(UiResources.MultiCashRegisterTokensSetup, currentToken, true)?.Trim();
            if (string.IsNullOrEmpty(gisMtToken))
            {
                viewManager.ShowClosePopup(UiResources.MultiCashRegisterTokensSetup, UiResources.TokenValidation_Canceled);
                return;
            }

            var validationResult = ServiceProvider.GetService<ICdnService>()
                .ValidateToken(gisMtToken, true)
                .GetAwaiter()
                .GetResult();
            var validationMessage = TokenValidationHelper.GetValidationMessage(validationResult.Status);

            // "-" is accepted as the ignored token: the register is then not checked online.
            if (validationResult.Status != TokenValidationStatus.Success
                && validationResult.Status != TokenValidationStatus.Ignored)
            {
                log.Warn($"GIS MT token is refused. CashRegister: {cashRegister.Id}, Status: {validationResult.Status}");
                viewManager.ShowClosePopup(UiResources.MultiCashRegisterTokensSetup,
                    string.Format(UiResources.ErrorSetupGisMtTokens, validationMessage));
                return;
            }

            configService.GisMtTokens[cashRegister.Id] = gisMtToken;
            if (!configService.TrySave())
            {
                log.Error("Error occured while saving GIS MT token");
                viewManager.ShowClosePopup(UiResources.MultiCashRegisterTokensSetup,
                    UiResources.MultiCashRegisterTokenSetupSaveError);
                return;
            }

            log.Info($"GIS MT token is set. CashRegister: {cashRegister.Id}, Status: {validationResult.Status}");
            viewManager.ShowOkPopup(UiResources.MultiCashRegisterTokensSetup,
                validationResult.Status == TokenValidationStatus.Success
                    ? UiResources.TokenValidation_Success
                    : validationMessage);
        }
    }
}
