/*
 * Loads the newest configuration version that can be read, upgrades it through ordered migrations
 * and exposes its two sections. The constructor runs this once. Each registered IVersionConfig is
 * tried from the highest Version down. The first one that loads goes through every
 * IConfigMigration that still applies, and the result must be a ConfigVersion1. If nothing loads,
 * defaults are written to a new file and the user is notified.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version.Version1;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    public sealed class ConfigService : IConfigService
    {
        /// <summary>
        /// Static, yet assigned in the constructor, so each new ConfigService replaces it; it must
        /// be set before ReadConfig runs.
        /// </summary>
        private static ILog Log;

        private ConfigVersion1 actualConfig;

        private void ReadConfig()
        {
            IOperationService operationService = ServiceProvider.GetService<IOperationService>();
            try
            {
                IVersionConfig currentConfig = null;
                // Descending order makes the highest version win: with versions 1 and 2 registered
                // and both readable, version 2 is used.
                var versions = ServiceProvider.GetServices<IVersionConfig>().OrderByDescending(c => c.Version);

                foreach (var versionConfig in versions)
                {
                    if (versionConfig.TryLoad())
                    {
                        currentConfig = versionConfig;
                        break;
                    }
                }

                if (currentConfig == null)
                {
                    Log.Error($"Configuration loading was failed. Creating new configuration file");

                    operationService.AddErrorMessage(UiResources.ConfigurationFileCreateNew,
                                                     UiResources.NotificationPluginName);

                    // Falls back to ConfigVersion1 defaults and writes them out; the result of the
                    // write is not checked.
                    actualConfig = ConfigVersion1.Instance;
                    actualConfig.TrySave();
                    return;
                }

                Log.Info($"Loaded configuration file: {Environment.NewLine}{JsonConvert.SerializeObject(currentConfig)}");

                bool isMigrationApplied = false;
                // Where runs lazily and captures currentConfig, so each migration is checked
                // against the output of the migrations before it, not against the config loaded
                // from disk.
                foreach (IConfigMigration configMigration in ServiceProvider.GetServices<IConfigMigration>()
                                                                            .OrderBy(c => c.MigrationOrder)
                                                                            .Where(c => c.IsNeedApplyMigration(currentConfig)))
                {
                    currentConfig = configMigration.Migrate(currentConfig);
                    isMigrationApplied = true;
                }

                // After migration the result must be a ConfigVersion1; otherwise the error is
                // logged and actualConfig is not assigned.
                if (!(currentConfig is ConfigVersion1 configVersion1))
                {
                    Log.Error($"Loaded config has wrong version. " +
                              $"Expected: {ConfigVersion1.Instance.Version}, Was: {currentConfig?.Version}");
                    return;
                }

                actualConfig = configVersion1;

                // The file is rewritten only when at least one migration ran, so a file that is
                // already current is left alone.
                if (isMigrationApplied && actualConfig is IEditableConfig editableConfig)
                {
                    Log.Info($"Migration updated configuration file: {Environment.NewLine}{JsonConvert.SerializeObject(actualConfig)}");
                    editableConfig.TrySave();
                }
            }
            catch (InvalidOperationException e)
            {
                // Messages from InvalidOperationException are shown to the user; any other
                // exception is only logged.
                operationService.AddErrorMessage(e.Message, UiResources.NotificationPluginName);
            }
            catch (Exception ex)
            {
                Log.Error($"Error while reading values from config", ex);
            }
        }

        public ConfigService()
        {
            Log = ServiceProvider.GetService<ILog>();
            ReadConfig();
        }

        public bool TrySave()
        {
            // actualConfig is declared as ConfigVersion1, which implements IEditableConfig, so
            // this branch runs only when no config was assigned.
            if (!(actualConfig is IEditableConfig editableConfig))
            {
                Log.Warn($"Can't save config. Saving for this config is not implemented. " +
                         $"ConfigVersion: {actualConfig?.Version}");
                return false;
            }
            
            Log.Info($"Trying to save configuration file: {Environment.NewLine}{JsonConvert.SerializeObject(actualConfig)}");
            return editableConfig.TrySave();
        }

        /// <summary>
        /// Returns the live object held by the loaded config, so changes made to it are written by
        /// the next TrySave.
        /// </summary>
        public TsPiotCheckConfig TsPiotCheckConfig => actualConfig.TsPiotCheckConfig;

        public PluginSettingsConfig PluginSettingsConfig => actualConfig.PluginSettingsConfig;
    }
}
