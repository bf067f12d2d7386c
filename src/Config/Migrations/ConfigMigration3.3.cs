namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    using System;
    using Version;

    public class ConfigMigration3 : IConfigMigration
    {
        private static ConfigMigration3 instance;

        private ConfigMigration3()
        {}

        /// <summary>
        /// Layout 3 to 4. Only ExpiredDaysLimit survives from StorageServiceConfig, moved into the
        /// new PluginSettingsConfig. A null storage section throws NullReferenceException here.
        /// </summary>
        private ConfigVersion4 Migrate(ConfigVersion3 oldConfig)
        {
	        var newConfig = ConfigVersion4.Instance;
	        newConfig.CdnServiceConfig = oldConfig.CdnServiceConfig;
	        newConfig.OnlineCheckServiceConfig = oldConfig.OnlineCheckServiceConfig;
	        // Delivery orders start disabled, since layout 3 has no such setting. A non-null
	        // PluginSettingsConfig is also what ConfigVersion4.TryLoad requires.
	        newConfig.PluginSettingsConfig = new PluginSettingsConfig
            {
	            ExpiredDaysLimit = oldConfig.StorageServiceConfig.ExpiredDaysLimit,
	            EnabledPluginForDeliveryOrders = false,
            };
	        newConfig.GisMtTokens = oldConfig.GisMtTokens;
            newConfig.OfflineCheckServiceConfig = oldConfig.OfflineCheckServiceConfig;
            return newConfig;
        }

        #region IConfigMigration

        /// <inheritdoc />
        public bool IsNeedApplyMigration(IConfig config) => config.Version == 3;

        /// <inheritdoc />
        public IConfig Migrate(IConfig config)
        {
            var oldConfig = config as ConfigVersion3;
            if (oldConfig == null)
                throw new ArgumentException(string.Format("Can't apply config migration. Migration: {0}, Config: {1}", typeof(ConfigMigration3), config.GetType()));

            return this.Migrate(oldConfig);
        }

        #endregion

        public static ConfigMigration3 Instance => instance ?? (instance = new ConfigMigration3());
        
        /// <inheritdoc />
		public int MigrationOrder => 3;
    }
}
