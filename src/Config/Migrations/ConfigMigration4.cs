/*
 * Upgrades a version-4 configuration to version 5, whose offline check connection settings are
 * keyed per cash register. IsNeedApplyMigration selects configs with Version 4, the public Migrate
 * checks the type, and the private overload builds the result on ConfigVersion5.Instance. The
 * default cash register from CashRegisterHelper supplies the key under which the single old
 * connection is stored, so it has to be resolvable whenever this migration runs.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    using System;
    using System.Collections.Generic;

    using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version;
    using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
    using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

    public class ConfigMigration4 : IConfigMigration
    {
        #region Fields

        /// <summary>
        /// Backing field for Instance, filled on first access.
        /// </summary>
        private static ConfigMigration4 instance;

        #endregion

        #region Constructors

        private ConfigMigration4()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Every section except the offline check one is assigned across as it is.
        /// </summary>
        private ConfigVersion5 Migrate(ConfigVersion4 oldConfig)
        {
            // The register Id is read before anything is assigned, so if this lookup throws, this
            // call has written nothing to the version-5 instance.
            var cashRegisterId = CashRegisterHelper.GetDefaultCashRegister().Id;
            var config = ConfigVersion5.Instance;

            config.CdnServiceConfig = oldConfig.CdnServiceConfig;
            config.OnlineCheckServiceConfig = oldConfig.OnlineCheckServiceConfig;
            config.PluginSettingsConfig = oldConfig.PluginSettingsConfig;
            config.GisMtTokens = oldConfig.GisMtTokens;
            // The old flat Host and Port become the only entry of ConnectionSettings, keyed by
            // that register Id, while Path stays shared at the top level; host H, port P and path
            // "api/v1" turn into {defaultId: H, P} plus Path "api/v1".
            config.OfflineCheckServiceConfig = new OfflineCheckServiceConfig
            {
                ConnectionSettings = new Dictionary<Guid, OfflineCheckConnectionSettings>
                    {
                        {
                            cashRegisterId, new OfflineCheckConnectionSettings
                                                {
                                                    Host = oldConfig.OfflineCheckServiceConfig.Host,
                                                    Port = oldConfig.OfflineCheckServiceConfig.Port,
                                                }
                        },
                    },
                Path = oldConfig.OfflineCheckServiceConfig.Path
            };
            return config;
        }

        #endregion

        #region Implementations

        public bool IsNeedApplyMigration(IConfig config)
        {
            return config.Version == 4;
        }

        public IConfig Migrate(IConfig config)
        {
            // Any object that is not a ConfigVersion4 is rejected with an ArgumentException naming
            // this migration and the actual config type.
            var oldConfig = config as ConfigVersion4;
            if (oldConfig == null)
            {
                throw new ArgumentException(
                    $"Can't apply config migration. Migration: {typeof(ConfigMigration4)}, Config: {config.GetType()}");
            }

            return Migrate(oldConfig);
        }

        #endregion

        #region Properties

        public static ConfigMigration4 Instance
        {
            get
            {
                return instance ?? (instance = new ConfigMigration4());
            }
        }

        /// <summary>
        /// Position of this migration in the sequence, one above ConfigMigration3.
        /// </summary>
        public int MigrationOrder => 4;
        #endregion
    }
}
