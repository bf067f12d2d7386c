namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    using System;
    using System.Collections.Generic;
    using Helpers;
    using Version;

    public class ConfigMigration4 : IConfigMigration
    {
        private static ConfigMigration4 instance;

        private ConfigMigration4()
        {
        }

        /// <summary>
        /// Layout 4 to 5. The single offline host and port become the connection entry for the
        /// default register only, and other registers get none. Path stays one value shared by all
        /// registers. The old offline section must be non-null.
        /// </summary>
        private ConfigVersion5 Migrate(ConfigVersion4 oldConfig)
        {
            // Read first, so if finding the default register throws, the version 5 singleton is
            // still untouched.
            var cashboxId = CashRegisterHelper.GetDefaultCashRegister().Id;
            var newConfig = ConfigVersion5.Instance;
            newConfig.CdnServiceConfig = oldConfig.CdnServiceConfig;
            newConfig.OnlineCheckServiceConfig = oldConfig.OnlineCheckServiceConfig;
            newConfig.PluginSettingsConfig = oldConfig.PluginSettingsConfig;
            newConfig.GisMtTokens = oldConfig.GisMtTokens;
            // ConfigVersion5.TryLoad needs ConnectionSettings to be non-null, and this always
            // provides it.
            newConfig.OfflineCheckServiceConfig = new OfflineCheckServiceConfig
            {
                ConnectionSettings = new Dictionary<Guid, OfflineCheckConnectionSettings>
                {
                    { cashboxId, new OfflineCheckConnectionSettings
                    {
                        Host = oldConfig.OfflineCheckServiceConfig.Host,
                        Port = oldConfig.OfflineCheckServiceConfig.Port,
                    } },
                },
                Path = oldConfig.OfflineCheckServiceConfig.Path
            };
            return newConfig;
        }

        #region IConfigMigration

        /// <inheritdoc />
        public bool IsNeedApplyMigration(IConfig config) => config.Version == 4;

        /// <inheritdoc />
        public IConfig Migrate(IConfig config)
        {
            var oldConfig = config as ConfigVersion4;
            if (oldConfig == null)
                throw new ArgumentException(string.Format("Can't apply config migration. Migration: {0}, Config: {1}", typeof(ConfigMigration4), config.GetType()));

            return this.Migrate(oldConfig);
        }

        #endregion

        public static ConfigMigration4 Instance => instance ?? (instance = new ConfigMigration4());

        /// <inheritdoc />
        public int MigrationOrder => 4;
    }
}
