/*
 * Upgrades a version-3 plugin configuration to version 4. IsNeedApplyMigration picks configs by
 * their Version number, and the public Migrate checks the runtime type before handing off to the
 * private typed overload, which fills ConfigVersion4.Instance from the old fields. The migration
 * object itself is reached only through the lazily created Instance.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    using System;

    using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version;

    public class ConfigMigration3 : IConfigMigration
    {
        #region Fields

        /// <summary>
        /// Backing field for Instance; null until the first access.
        /// </summary>
        private static ConfigMigration3 instance;

        #endregion

        #region Constructors

        private ConfigMigration3()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Most sections are assigned across unchanged, while StorageServiceConfig is not carried
        /// over as such.
        /// </summary>
        private ConfigVersion4 Migrate(ConfigVersion3 oldConfig)
        {
            var config = ConfigVersion4.Instance;

            config.CdnServiceConfig = oldConfig.CdnServiceConfig;
            config.OnlineCheckServiceConfig = oldConfig.OnlineCheckServiceConfig;
            // Only ExpiredDaysLimit survives from the storage section, moving into the new
            // settings block, and delivery orders start with the plugin off; an old limit of 30
            // becomes PluginSettingsConfig.ExpiredDaysLimit = 30.
            config.PluginSettingsConfig = new PluginSettingsConfig
                                              {
                                                  ExpiredDaysLimit = oldConfig.StorageServiceConfig.ExpiredDaysLimit,
                                          EnabledPluginForDeliveryOrders = false
                                                  };
            config.GisMtTokens = oldConfig.GisMtTokens;
            config.OfflineCheckServiceConfig = oldConfig.OfflineCheckServiceConfig;

            return config;
        }

        #endregion

        #region Implementations

        public bool IsNeedApplyMigration(IConfig config)
        {
            // Selection is by version number alone; Migrate separately requires the object to be a
            // ConfigVersion3.
            return config.Version == 3;
        }

        public IConfig Migrate(IConfig config)
        {
            // A config of any other type is rejected with an ArgumentException naming both this
            // migration and the actual type.
            var oldConfig = config as ConfigVersion3;
            if (oldConfig == null)
            {
                throw new ArgumentException(
                    $"Can't apply config migration. Migration: {typeof(ConfigMigration3)}, Config: {config.GetType()}");
            }

            return Migrate(oldConfig);
        }

        #endregion

        #region Properties

        public static ConfigMigration3 Instance
        {
            get
            {
                // Created on first access and reused by every later call.
                return instance ?? (instance = new ConfigMigration3());
            }
        }

        public int MigrationOrder => 3;
        #endregion
    }
}
