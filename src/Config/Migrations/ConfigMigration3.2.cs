using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    /// <summary>
    /// Миграция для обеспечения обратной совместимости конфигурации ver3 -> ver4
    /// добавлена секция "PluginSettings"
    /// </summary>
    public class ConfigMigration3 : IConfigMigration
    {
        private static ConfigMigration3 instance;

        private ConfigMigration3()
        {
        }

        /// <summary>
        /// StorageServiceConfig is dropped here, and its ExpiredDaysLimit moves into
        /// PluginSettingsConfig. A null StorageServiceConfig makes this throw
        /// NullReferenceException.
        /// </summary>
        private Version.ConfigVersion4 Migrate(Version.ConfigVersion3 oldConfig)
        {
            var configVersion4 = Version.ConfigVersion4.Instance;
            configVersion4.CdnServiceConfig = oldConfig.CdnServiceConfig;
            configVersion4.OnlineCheckServiceConfig = oldConfig.OnlineCheckServiceConfig;
            configVersion4.PluginSettingsConfig = new PluginSettingsConfig
            {
                ExpiredDaysLimit = oldConfig.StorageServiceConfig.ExpiredDaysLimit,
                EnabledPluginForDeliveryOrders = false
            };
            configVersion4.GisMtTokens = oldConfig.GisMtTokens;
            configVersion4.OfflineCheckServiceConfig = oldConfig.OfflineCheckServiceConfig;

            return configVersion4;
        }

        public bool IsNeedApplyMigration(IConfig config)
        {
            return config.Version == 3;
        }

        public IConfig Migrate(IConfig config)
        {
            // Only a ConfigVersion3 instance is accepted. Any other type throws ArgumentException.
            if (!(config is Version.ConfigVersion3 oldConfig))
                throw new ArgumentException(
                    $"Can't apply config migration. Migration: {typeof(ConfigMigration3)}, Config: {config.GetType()}");

            var migratedConfig = Migrate(oldConfig);

            return migratedConfig;
        }

        public static ConfigMigration3 Instance => instance ?? (instance = new ConfigMigration3());

        public int MigrationOrder => 3;
    }
}
