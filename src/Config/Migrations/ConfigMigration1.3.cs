namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    using System;
    using System.Collections.Generic;
    using Helpers;
    using Version;

    /// <summary>
    /// Turns layout 1 into layout 2 by moving the single token into a per-register map.
    /// </summary>
    public class ConfigMigration1 : IConfigMigration
    {
        private static ConfigMigration1 instance;

        private ConfigMigration1()
        {
        }

        /// <summary>
        /// Other sections pass across by reference into the ConfigVersion2 singleton. The only
        /// token goes to the default register, and other registers get no token.
        /// </summary>
        private ConfigVersion2 Migrate(ConfigVersion1 oldConfig)
        {
            var cashboxId = CashRegisterHelper.GetDefaultCashRegister().Id;
            var newConfig = ConfigVersion2.Instance;
            newConfig.CdnServiceConfig = oldConfig.CdnServiceConfig;
            newConfig.OnlineCheckServiceConfig = oldConfig.OnlineCheckServiceConfig;           
            newConfig.OfflineCheckServiceConfig = oldConfig.OfflineCheckServiceConfig;
            newConfig.StorageServiceConfig = oldConfig.StorageServiceConfig;
            newConfig.GisMtTokens = new Dictionary<Guid, string>
            {
                { cashboxId, oldConfig.GisMtToken },
            };
            return newConfig;
        }

        #region IConfigMigration

        /// <inheritdoc />
        public bool IsNeedApplyMigration(IConfig config) => config.Version == 1;

        /// <inheritdoc />
        public IConfig Migrate(IConfig config)
        {
            // IsNeedApplyMigration checks only Version. A config reporting 1 that is not
            // ConfigVersion1 therefore ends here with ArgumentException.
            var oldConfig = config as ConfigVersion1;
            if (oldConfig == null)
                throw new ArgumentException(string.Format("Can't apply config migration. Migration: {0}, Config: {1}", typeof(ConfigMigration1), config.GetType()));

            return this.Migrate(oldConfig);
        }

        #endregion

        public static ConfigMigration1 Instance => instance ?? (instance = new ConfigMigration1());
        
        /// <inheritdoc />
		public int MigrationOrder => 1;
    }
}
