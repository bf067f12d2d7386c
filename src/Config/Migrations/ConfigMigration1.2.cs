using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    /// <summary>
    /// Миграция для обеспечения обратной совместимости конфигурации ver1 -> ver2
    /// для выделения в отдельную секцию "GisMtTokens" токенов ГИС МТ для разных Касс
    /// </summary>
    public class ConfigMigration1 : IConfigMigration
    {
        private static ConfigMigration1 instance;

        private ConfigMigration1()
        {
        }

        /// <summary>
        /// The single version 1 token becomes a one-entry dictionary. Section objects are passed by
        /// reference, not copied. The result is the shared ConfigVersion2 instance, and nothing is
        /// saved here.
        /// </summary>
        private Version.ConfigVersion2 Migrate(Version.ConfigVersion1 oldConfig)
        {
            // The version 1 token is assigned to whatever cash register this helper returns as the
            // default.
            var cashRegisterStub = Helpers.CashRegisterHelper.GetDefaultCashRegister();
            var cashRegisterId = cashRegisterStub.Id;

            var configVersion2 = Version.ConfigVersion2.Instance;
            configVersion2.CdnServiceConfig = oldConfig.CdnServiceConfig;
            configVersion2.OnlineCheckServiceConfig = oldConfig.OnlineCheckServiceConfig;
            configVersion2.OfflineCheckServiceConfig = oldConfig.OfflineCheckServiceConfig;
            configVersion2.StorageServiceConfig = oldConfig.StorageServiceConfig;

            configVersion2.GisMtTokens = new System.Collections.Generic.Dictionary<Guid, string>
            {
                {cashRegisterId, oldConfig.GisMtToken}
            };

            return configVersion2;
        }

        public bool IsNeedApplyMigration(IConfig config)
        {
            return config.Version == 1;
        }

        public IConfig Migrate(IConfig config)
        {
            // The type is checked, not the Version number. Any other config type throws
            // ArgumentException.
            if (!(config is Version.ConfigVersion1 oldConfig))
                throw new ArgumentException(
                    $"Can't apply config migration. Migration: {typeof(ConfigMigration1)}, Config: {config.GetType()}");

            var migratedConfig = Migrate(oldConfig);

            return migratedConfig;
        }

        public static ConfigMigration1 Instance => instance ?? (instance = new ConfigMigration1());

        public int MigrationOrder => 1;
    }
}
