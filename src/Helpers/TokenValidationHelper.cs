using System;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    /// <summary>
    /// Checks the GIS MT tokens of the cash registers and gives the texts of the outcomes. Every
    /// service call here waits synchronously for its result.
    /// </summary>
    internal static class TokenValidationHelper
    {
        /// <summary>
        /// Возвращает сообщение по итогам проверки токена ГИС МТ
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static string GetValidationMessage(TokenValidationStatus status)
        {
            // Configuration and request errors share the invalid-settings text. Any status without
            // a case throws.
            switch (status)
            {
                case TokenValidationStatus.Success:
                    return UiResources.TokenValidation_Success;
                case TokenValidationStatus.Ignored:
                    return UiResources.TokenValidation_Ignored;
                case TokenValidationStatus.NotConfigured:
                    return UiResources.TokenValidation_NotConfigured;
                case TokenValidationStatus.Unauthorized:
                    return UiResources.TokenValidation_Invalid;
                case TokenValidationStatus.ConfigurationError:
                case TokenValidationStatus.RequestError:
                    return UiResources.TokenValidation_InvalidSettings;
                case TokenValidationStatus.ServiceUnavailable:
                    return UiResources.TokenValidation_ServiceNotAvailable;
                case TokenValidationStatus.Canceled:
                    return UiResources.TokenValidation_Canceled;
                case TokenValidationStatus.NotConnected:
                    return UiResources.TokenValidation_NotConnected;
                default:
                    throw new ArgumentOutOfRangeException(nameof(status), status, null);
            }
        }

        /// <summary>
        /// Start-up check of the token of every cash register in the settings. A valid token shows
        /// nothing, an ignored one a warning, any other outcome an error. Afterwards the CDN
        /// service is started; nothing else starts it, and the first token validated here is the
        /// one its host list request reuses.
        /// </summary>
        public static void ValidateGisMtSettings()
        {
            var config = ServiceProvider.GetService<IConfigService>();
            var operations = ServiceProvider.GetService<IOperationService>();
            var cdnService = ServiceProvider.GetService<ICdnService>();
            var log = ServiceProvider.GetService<ILog>();

            foreach (var cashRegisterToken in config.GisMtTokens)
            {
                var cashRegister = operations.TryGetCashRegisterInfoById(cashRegisterToken.Key);
                if (cashRegister == null)
                {
                    log.Error($"GIS MT token validation. Cash register is not found. CashRegisterId: {cashRegisterToken.Key}");
                    operations.AddErrorMessage(UiResources.TokenValidation_CashRegisterNotFound, UiResources.NotificationPluginName);
                    continue;
                }

                var status = cdnService.ValidateToken(cashRegisterToken.Value).GetAwaiter().GetResult().Status;
                log.Info($"GIS MT token validation. CashRegisterId: {cashRegister.Id}, CashRegisterName: {cashRegister.Name}, Status: {status}");

                if (status == TokenValidationStatus.Success)
                    continue;

                if (status == TokenValidationStatus.Ignored)
                    operations.AddWarningMessage(GetValidationMessage(status), UiResources.NotificationPluginName);
                else
                    operations.AddErrorMessage(GetValidationMessage(status), UiResources.NotificationPluginName);
            }

            cdnService.Start();
        }
    }
}
