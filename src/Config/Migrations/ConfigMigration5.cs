/*
 * Upgrades a version-5 config to version 6. It copies the five config sections onto the shared
 * ConfigVersion6 instance and re-saves the stored login and password from a fixed account name
 * under the default cash register's id. A caller checks IsNeedApplyMigration first, then calls the
 * public Migrate, which casts the config and hands it to the private overload. The services are
 * resolved once, when Instance first creates the object.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    using System;
    using AuthenticationStore;
    using Data.Common;
    using Helpers;
    using Services;
    using Version;

    public class ConfigMigration5 : IConfigMigration
    {
        private static ConfigMigration5 instance;
        /// <summary>
        /// Account name that Migrate reads existing credentials from before re-saving them under
        /// the cash register id.
        /// </summary>
        public const string    OldAccountName = "OnlineMarkingVerificationPlugin";
        private readonly ILog Log;
        private readonly IOperationService operationService;
        private readonly IAuthenticationStoreService passwordStore;

        /// <summary>
        /// Services come from ServiceProvider here, so they must be registered before Instance is
        /// first read.
        /// </summary>
        private ConfigMigration5()
        {
            this.Log = ServiceProvider.GetService<ILog>();
            this.operationService = ServiceProvider.GetService<IOperationService>();
            this.passwordStore = ServiceProvider.GetService<IAuthenticationStoreService>();
        }

        /// <summary>
        /// Returns the ConfigVersion6 singleton rather than a new object, so the copied sections
        /// are what every other user of ConfigVersion6.Instance sees.
        /// </summary>
        private ConfigVersion6 Migrate(ConfigVersion5 oldConfig)
        {
            var defaultCashRegisterId = CashRegisterHelper.GetDefaultCashRegister().Id;
            var newConfig = ConfigVersion6.Instance;

            newConfig.GisMtTokens              = oldConfig.GisMtTokens;
            newConfig.CdnServiceConfig         = oldConfig.CdnServiceConfig;
            newConfig.OnlineCheckServiceConfig = oldConfig.OnlineCheckServiceConfig;
            newConfig.OfflineCheckServiceConfig = oldConfig.OfflineCheckServiceConfig;
            newConfig.PluginSettingsConfig     = oldConfig.PluginSettingsConfig;

            // When nothing is stored, the sections are still returned, so the migration completes
            // without credentials.
            var isCredentialsFound = this.passwordStore.TryGetCredentials(OldAccountName, out var oldLogin, out var oldPassword);
            if (!isCredentialsFound)
            {
                var message = $"Config migration. Credentials for account name is not found. AccountName: {OldAccountName}";
                Log.Info(message);
                return newConfig;
            }

            // The key is the id's string form, which ConfigVersion6.TryLoad later looks up; the
            // old account entry is left as it is here.
            this.passwordStore.SaveCredentials(defaultCashRegisterId.ToString(), oldLogin, oldPassword);
            return newConfig;
        }
        
        // IConfigMigration interface
        public bool IsNeedApplyMigration(IConfig config)
        {
            return config.Version == 5;
        }

        public IConfig Migrate(IConfig config)
        {
            // The as-cast yields null for any other config type, which leads to the exception
            // below.
            var oldConfig = config as ConfigVersion5;
            if (oldConfig == null)
            {
                throw new ArgumentException($"Can't apply config migration. Migration: {typeof(ConfigMigration5)}, Config: {config.GetType()}");
            }
            return this.Migrate(oldConfig);
        }

        public static ConfigMigration5 Instance => instance ?? (instance = new ConfigMigration5());

        public int MigrationOrder => 5;
    }
}
