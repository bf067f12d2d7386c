/*
 * Upgrades a version-2 configuration object to version 3. It copies every section onto the shared
 * ConfigVersion3 singleton and fills in a default offline-check section when the source has none.
 * The public Migrate checks the runtime type and then hands off to the private typed overload.
 * IsNeedApplyMigration and MigrationOrder let a caller decide whether to run it and in what
 * sequence. Nothing is written to disk here.
 */
using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    /// <summary>
    /// Миграция для обеспечения обратной совместимости конфигурации ver2 -> ver3
    /// добавлена секция "OfflineCheckService"
    /// </summary>
    public class ConfigMigration2 : IConfigMigration
    {
        private static ConfigMigration2 instance;

        private ConfigMigration2()
        {
        }

        private Version.ConfigVersion3 Migrate(Version.ConfigVersion2 oldConfig)
        {
            // The result is the process-wide ConfigVersion3 instance rather than a new object, so
            // these assignments are seen by every holder of ConfigVersion3.Instance, and the
            // GisMtTokens dictionary object becomes shared between the two configs.
            var configVersion3 = Version.ConfigVersion3.Instance;
            configVersion3.CdnServiceConfig = oldConfig.CdnServiceConfig;
            configVersion3.OnlineCheckServiceConfig = oldConfig.OnlineCheckServiceConfig;
            configVersion3.StorageServiceConfig = oldConfig.StorageServiceConfig;
            configVersion3.GisMtTokens = oldConfig.GisMtTokens;
            configVersion3.OfflineCheckServiceConfig = oldConfig.OfflineCheckServiceConfig;

            // Eсли поле OfflineCheckServiceConfig оказалось null (например после миграции с 1 версии)
            if (configVersion3.OfflineCheckServiceConfig == null)
            {
                configVersion3.OfflineCheckServiceConfig = new OfflineCheckServiceConfig
                {
                    Host = "localhost",
                    Port = 5995,
                    Path = "api/v1"
                };
            }

            return configVersion3;
        }

        public bool IsNeedApplyMigration(IConfig config)
        {
            // Selection looks only at the reported Version number; the type is checked later, in
            // Migrate.
            return config.Version == 2;
        }

        public IConfig Migrate(IConfig config)
        {
            // A config that reports version 2 but is not a ConfigVersion2 passes
            // IsNeedApplyMigration, yet fails here with ArgumentException.
            if (!(config is Version.ConfigVersion2 oldConfig))
                throw new ArgumentException(
                    $"Can't apply config migration. Migration: {typeof(ConfigMigration2)}, Config: {config.GetType()}");

            var migratedConfig = Migrate(oldConfig);

            return migratedConfig;
        }

        public static ConfigMigration2 Instance => instance ?? (instance = new ConfigMigration2());

        public int MigrationOrder => 2;
    }
}
