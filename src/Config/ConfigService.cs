/*
 * Builds the plugin's settings once, at construction. It tries each registered IConfig from the
 * highest Version down and keeps the first one whose TryLoad succeeds. It then applies, in
 * MigrationOrder, each registered IConfigMigration whose check matches the config as it stands.
 * Only a result of type ConfigVersion6 is kept; any other result, or an exception, is reported
 * through IOperationService and logged. The result is saved once if any migration ran, and the
 * public properties forward to it.
 */
using System;
using System.Linq;
using System.Configuration;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    public sealed class ConfigService : IConfigService
    {
        /// <summary>
        /// Static, so each constructor call reassigns it for all instances.
        /// </summary>
        private static ILog Log;

        /// <summary>
        /// Stays null when no version loads, when migrations end on another type, or when an
        /// exception is caught; the forwarding properties below read it directly.
        /// </summary>
        private ConfigVersion6 actualConfig;

        private void ReadConfig()
        {
            var operationService = ServiceProvider.GetService<IOperationService>();
            try
            {
                IConfig currentConfig = null;
                // Newest first, so a file that passes a newer version's checks is never read as an
                // older one; e.g. a file accepted by version 6 ends the loop before versions 5 to
                // 1 are tried.
                foreach (var versionConfig in ServiceProvider.GetServices<IConfig>().OrderByDescending(c => c.Version))
                {
                    if (versionConfig.TryLoad())
                    {
                        Log.Info($"Configuration loaded. Version: {versionConfig.Version}");
                        currentConfig = versionConfig;
                        break;
                    }
                }

                if (currentConfig == null)
                {
                    Log.Error("Configuration loading was failed");
                    return;
                }

                var isNeedSave = false;
                // OrderBy sorts everything first, but Where runs lazily during the loop and its
                // lambda captures currentConfig. Each migration is therefore tested against the
                // config produced by the one before: a version 1 config passes ConfigMigration1,
                // becomes version 2, then passes ConfigMigration2.
                foreach (var configMigration in ServiceProvider.GetServices<IConfigMigration>()
                    .OrderBy(c => c.MigrationOrder)
                    .Where(c => c.IsNeedApplyMigration(currentConfig)))
                {
                    currentConfig = configMigration.Migrate(currentConfig);
                    Log.Info($"Configuration migration applied. Migration: {configMigration.GetType().Name}. " +
                             $"ConfigVersion: {currentConfig.Version}");
                    isNeedSave = true;
                }

                if (!(currentConfig is ConfigVersion6 config))
                {
                    operationService.AddErrorMessage(UiResources.ConfigurationFileLoadError,
                        UiResources.NotificationPluginName);
                    Log.Error("Loaded config has wrong version. " +
                              $"Expected: {ConfigVersion6.Instance.Version}, Was: {currentConfig?.Version}");
                    return;
                }

                actualConfig = config;

                if (isNeedSave && actualConfig is IEditableConfig editableConfig)
                    editableConfig.TrySave();
            }
            catch (InvalidOperationException invalidOperationException)
            {
                // Only this exception type has its own message shown to the user; others,
                // including the ArgumentException a migration throws on a wrong type, get the
                // generic text and a log entry.
                operationService.AddErrorMessage(invalidOperationException.Message, UiResources.NotificationPluginName);
            }
            catch (Exception ex)
            {
                operationService.AddErrorMessage(UiResources.ConfigurationFileLoadError,
                    UiResources.NotificationPluginName);
                Log.Error("Error while reading values from config", ex);
            }
        }

        public ConfigService()
        {
            Log = ServiceProvider.GetService<ILog>();
            ReadConfig();
        }

        public bool TrySave()
        {
            // actualConfig is typed ConfigVersion6, which is editable, so this branch runs only
            // when it is null, and the logged version is then empty.
            if (!(actualConfig is IEditableConfig config))
            {
                Log.Warn("Can't save config. Saving for this config is not implemented. " +
                         $"ConfigVersion: {actualConfig?.Version}");
                return false;
            }

            return config.TrySave();
        }

        public System.Collections.Generic.Dictionary<Guid, string> GisMtTokens => actualConfig.GisMtTokens;
        public CdnServiceConfig CdnServiceConfig => actualConfig.CdnServiceConfig;
        public OnlineCheckServiceConfig OnlineCheckServiceConfig => actualConfig.OnlineCheckServiceConfig;

        public OfflineCheckServiceConfig OfflineCheckServiceConfig => actualConfig.OfflineCheckServiceConfig;

        public PluginSettingsConfig PluginSettingsConfig => actualConfig.PluginSettingsConfig;
    }
}
