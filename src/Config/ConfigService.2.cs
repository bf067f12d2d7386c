/*
 * Reads the plugin configuration once, when the service is constructed, and exposes its sections
 * through read-only pass-through properties. ReadConfig tries the registered IConfig
 * implementations from the highest Version down and keeps the first one whose TryLoad succeeds. It
 * then runs each applicable IConfigMigration in MigrationOrder and keeps the result only if it is
 * a ConfigVersion4. If no version loads, or the migrations do not end at version 4, actualConfig
 * stays null and every section property dereferences that null field.
 */
using System;
using Guid = System.Guid;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    /// <summary>
    /// Сервис для работы с конфигом
    /// </summary>
    public sealed class ConfigService : IConfigService
    {
        /// <summary>
        /// Лог
        /// </summary>
        private static ILog Log;
        /// <summary>
        /// Фактичный текущий конфиг
        /// </summary>
        private ConfigVersion4 actualConfig;

        /// <summary>
        /// Чтение конфига
        /// </summary>
        private void ReadConfig()
        {
            try
            {
                // ищем нужную версию конфига - начиная с последней
                IConfig currentConfig = null;
                // Newest version first, so the newest readable file wins: if versions 4 and 3 are
                // registered and version 4 fails TryLoad, version 3 is used and migrated
                // afterwards.
                foreach (var config in ServiceProvider.GetServices<IConfig>().OrderByDescending(c => c.Version))
                {
                    if (!config.TryLoad())
                        continue;

                    currentConfig = config;
                    break;
                }

                if (currentConfig == null)
                {
                    Log.Error("Configuration loading was failed");

                    return;
                }

                // применяем миграции - начиная с первой
                var applyMigrationAnyWay = false;
                var configMigrations = ServiceProvider.GetServices<IConfigMigration>().OrderBy(c => c.MigrationOrder);
                // Where runs lazily, so IsNeedApplyMigration sees currentConfig as earlier
                // migrations left it. A 2-to-3 step can therefore be followed by a 3-to-4 step in
                // the same pass.
                foreach (var configMigration in configMigrations.Where(c => c.IsNeedApplyMigration(currentConfig)))
                {
                    currentConfig = configMigration.Migrate(currentConfig);
                    // Marks that the in-memory config now differs from what was loaded, so it is
                    // written back below.
                    applyMigrationAnyWay = true;
                }

                // The pattern variable shadows the field, which is why the assignment below uses
                // this.
                if (!(currentConfig is ConfigVersion4 actualConfig))
                {
                    Log.Error
                    (
                        "Loaded config has wrong version. " +
                        $"Expected: {ConfigVersion4.Instance.Version}, Was: {currentConfig?.Version}"
                    );

                    return;
                }

                this.actualConfig = actualConfig;

                // The migrated config is saved only when a migration ran, and the TrySave result
                // is not checked.
                if (applyMigrationAnyWay)
                    (actualConfig as IEditableConfig)?.TrySave();
            }
            catch (InvalidOperationException e)
            {
                // Only InvalidOperationException messages also reach the user, through the
                // operation service, under the plugin name.
                var operationService = ServiceProvider.GetService<IOperationService>();
                Log.Error(e.Message);
                operationService.AddErrorMessage(e.Message, UiResources.NotificationPluginName);
            }
            catch (Exception e)
            {
                Log.Error("Error while reading values from config", e);
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public ConfigService()
        {
            // Log is static and ReadConfig logs through it, so it must be set first; each new
            // instance replaces it.
            Log = ServiceProvider.GetService<ILog>();

            ReadConfig();
        }

        /// <inheritdoc cref="IConfigService.TrySave"/>
        public bool TrySave()
        {
            // A null actualConfig also fails this check, so saving after a failed read returns
            // false instead of throwing.
            if (!(actualConfig is IEditableConfig actualEditableConfig))
            {
                Log.Warn
                (
                    $"Can't save config. Saving for this config is not implemented. ConfigVersion: {actualConfig?.Version}"
                );

                return false;
            }

            return actualEditableConfig.TrySave();
        }

        /// <inheritdoc cref="IConfigService.GisMtTokens"/>
        public Dictionary<Guid, string> GisMtTokens => actualConfig.GisMtTokens;

        /// <inheritdoc cref="IConfigService.CdnServiceConfig"/>
        public CdnServiceConfig CdnServiceConfig => actualConfig.CdnServiceConfig;

        /// <inheritdoc cref="IConfigService.OnlineCheckServiceConfig"/>
        public OnlineCheckServiceConfig OnlineCheckServiceConfig => actualConfig.OnlineCheckServiceConfig;

        /// <inheritdoc cref="IConfigService.OfflineCheckServiceConfig"/>
        public OfflineCheckServiceConfig OfflineCheckServiceConfig => actualConfig.OfflineCheckServiceConfig;

        /// <inheritdoc cref="IConfigService.PluginSettingsConfig"/>
        public PluginSettingsConfig PluginSettingsConfig => actualConfig.PluginSettingsConfig;
    }
}
