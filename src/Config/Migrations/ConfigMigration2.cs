/*
 * Turns a version 2 config into version 3 by copying every section into ConfigVersion3.Instance.
 * ConfigService selects it when Version is 2, and MigrationOrder 2 runs it after ConfigMigration1.
 * The only change in content is a default offline check section when the old one is missing.
 */
using System;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    public class ConfigMigration2 : IConfigMigration
    {
        private ConfigMigration2()
        {
        }

        private static ConfigMigration2 instance = null;
        public static ConfigMigration2 Instance => instance ?? (instance = new ConfigMigration2());

        private ConfigVersion3 Migrate(ConfigVersion2 oldConfig)
        {
            var newConfig = ConfigVersion3.Instance;
            newConfig.CdnServiceConfig = oldConfig.CdnServiceConfig;
            newConfig.OnlineCheckServiceConfig = oldConfig.OnlineCheckServiceConfig;
            newConfig.StorageServiceConfig = oldConfig.StorageServiceConfig;
            newConfig.GisMtTokens = oldConfig.GisMtTokens;
            newConfig.OfflineCheckServiceConfig = oldConfig.OfflineCheckServiceConfig;
            // ConfigVersion3.TryLoad rejects a file whose offline section is null, so this default
            // (localhost, port 5995, path "api/v1") keeps the saved result loadable as version 3.
            if (newConfig.OfflineCheckServiceConfig == null)
                newConfig.OfflineCheckServiceConfig = new OldConfigs.OfflineCheckServiceConfig
                {
                    Host = "localhost",
                    Port = 5995,
                    Path = "api/v1"
                };
            return newConfig;
        }

        public bool IsNeedApplyMigration(IConfig config)
        {
            return config.Version == 2;
        }

        public IConfig Migrate(IConfig config)
        {
            // Any other type throws ArgumentException, which ConfigService reports as a generic
            // load error.
            if (!(config is ConfigVersion2 oldConfig))
                throw new ArgumentException(
                    $"Can't apply config migration. Migration: {typeof(ConfigMigration2)}, Config: {config.GetType()}");

            return Migrate(oldConfig);
        }

        public int MigrationOrder => 2;
    }
}
