namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    using System;
    using Version;
    using ConfigVersion3 = Version.ConfigVersion3;

    public class ConfigMigration2 : IConfigMigration
    {
        private static ConfigMigration2 instance;

        private ConfigMigration2()
        {}

        /// <summary>
        /// Layout 2 to 3. Fields go into the ConfigVersion3 singleton, which is returned.
        /// </summary>
        private ConfigVersion3 Migrate(ConfigVersion2 oldConfig)
        {
	        var newConfig = ConfigVersion3.Instance;
	        newConfig.CdnServiceConfig = oldConfig.CdnServiceConfig;
	        newConfig.OnlineCheckServiceConfig = oldConfig.OnlineCheckServiceConfig;
	        // StorageServiceConfig must survive this step because migration 3 reads
	        // ExpiredDaysLimit from it.
	        newConfig.StorageServiceConfig = oldConfig.StorageServiceConfig;
	        newConfig.GisMtTokens = oldConfig.GisMtTokens;
            newConfig.OfflineCheckServiceConfig = oldConfig.OfflineCheckServiceConfig;
            // ConfigVersion3.TryLoad treats a null offline section as an older layout. Without
            // this default, a saved layout-3 file would fail its own load check. The default
            // points at a local service on port 5995.
            if (newConfig.OfflineCheckServiceConfig == null)
                newConfig.OfflineCheckServiceConfig = new OldConfigs.OfflineCheckServiceConfig
				{
                    Host = "localhost",
                    Port = 5995,
                    Path = "api/v1",
                };
            return newConfig;
        }

        #region IConfigMigration

        /// <inheritdoc />
        public bool IsNeedApplyMigration(IConfig config) => config.Version == 2;

        /// <inheritdoc />
        public IConfig Migrate(IConfig config)
        {
            var oldConfig = config as ConfigVersion2;
            if (oldConfig == null)
                throw new ArgumentException(string.Format("Can't apply config migration. Migration: {0}, Config: {1}", typeof(ConfigMigration2), config.GetType()));

            return this.Migrate(oldConfig);
        }

        #endregion

        public static ConfigMigration2 Instance => instance ?? (instance = new ConfigMigration2());
        
        /// <inheritdoc />
		public int MigrationOrder => 2;
    }
}
