/*
 * Turns a version 1 config into version 2 by copying its sections into ConfigVersion2.Instance.
 * The single token becomes a dictionary keyed by the default cash register's Id. ConfigService
 * selects this migration when Version is 1, and MigrationOrder 1 runs it first.
 */
using System;
using System.Collections.Generic;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    public class ConfigMigration1 : IConfigMigration
    {
        private ConfigMigration1()
        {
        }

        private static ConfigMigration1 instance = null;
        public static ConfigMigration1 Instance => instance ?? (instance = new ConfigMigration1());

        private ConfigVersion2 Migrate(ConfigVersion1 oldConfig)
        {
            // The old GisMtToken becomes the only entry of GisMtTokens, under this Id; e.g. token
            // t yields {defaultId: t}.
            var defaultCashRegisterGuid = CashRegisterHelper.GetDefaultCashRegister().Id;
            // Fills the shared ConfigVersion2 singleton, not a fresh object, and overwrites all
            // five of its sections.
            var newConfig = ConfigVersion2.Instance;
            newConfig.CdnServiceConfig = oldConfig.CdnServiceConfig;
            newConfig.OnlineCheckServiceConfig = oldConfig.OnlineCheckServiceConfig;
            newConfig.OfflineCheckServiceConfig = oldConfig.OfflineCheckServiceConfig;
            newConfig.StorageServiceConfig = oldConfig.StorageServiceConfig;
            newConfig.GisMtTokens = new Dictionary<Guid, string>
            {
                { defaultCashRegisterGuid, oldConfig.GisMtToken }
            };

            return newConfig;
        }

        public bool IsNeedApplyMigration(IConfig config)
        {
            return config.Version == 1;
        }

        public IConfig Migrate(IConfig config)
        {
            // Throws for any other type, even one that reports Version 1.
            if (!(config is ConfigVersion1 oldConfig))
                throw new ArgumentException(
                    $"Can't apply config migration. Migration: {typeof(ConfigMigration1)}, Config: {config.GetType()}");

            return Migrate(oldConfig);
        }

        public int MigrationOrder => 1;
    }
}
