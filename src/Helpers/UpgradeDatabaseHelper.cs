using System;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.UpgradeScripts;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    internal static class UpgradeDatabaseHelper
    {
        /// <summary>
        /// Runs the registered upgrade service at start. Never throws: a failed or thrown upgrade is
        /// logged and shown to the cashier, and the plugin goes on.
        /// </summary>
        internal static void UpgradeDatabase()
        {
            var log = ServiceProvider.GetService<ILog>();
            var operationService = ServiceProvider.GetService<IOperationService>();
            string errorCode;
            try
            {
                if (ServiceProvider.GetService<IDatabaseUpgradeService>().UpgradeDatabase())
                    return;

                errorCode = nameof(IDatabaseUpgradeService.UpgradeDatabase);
                log.Error("Database upgrade was failed");
            }
            catch (Exception e)
            {
                errorCode = e.Message;
                log.Error("Database upgrade failed with exception", e);
            }

            operationService.AddErrorMessage(string.Format(UiResources.ErrorWhileUpgradeDatabase, errorCode),
                UiResources.NotificationPluginName);
        }
    }
}
