namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    using System;
    using System.Linq;
    using AuthenticationStore;
    using Services;
    using Helpers;
    using Version;

    /// <summary>
    /// Copies credentials saved under the single old account name to the default register's id. The
    /// config object itself is returned unchanged, and only the credential store is written.
    /// </summary>
    public class ConfigMigration5_1 : IConfigMigration
    {
        private static ConfigMigration5_1 instance;
        private readonly ILog Log;
        private readonly IAuthenticationStoreService passwordStore;

        public const string OldAccountName = "OnlineMarkingVerificationPlugin";

        private ConfigMigration5_1()
        {
            Log = ServiceProvider.GetService<ILog>();
	        passwordStore = ServiceProvider.GetService<IAuthenticationStoreService>();
        }

        #region IConfigMigration

        /// <inheritdoc />
        public bool IsNeedApplyMigration(IConfig config) 
        {
            // Applies to any version 5 config unless some register in ConnectionSettings already
            // has stored credentials. A null config fails the pattern. ConnectionSettings must be
            // non-null, and ConfigVersion5.TryLoad returns true only when it is.
            if (!(config is ConfigVersion5 configVersion5))
                return false;

            if (configVersion5.OfflineCheckServiceConfig.ConnectionSettings.Any(connection => passwordStore.TryGetCredentials(connection.Key.ToString(), out _, out _)))
                return false; // already configured by user

            return true;
        }

        /// <inheritdoc />
        public IConfig Migrate(IConfig config)
        {
            var configVersion5 = config as ConfigVersion5;
            if (configVersion5 == null)
                throw new ArgumentException(
                    $"Can't apply config migration. Migration: {typeof(ConfigMigration5_1)}, Config: {config.GetType()}");

            var cashboxId = CashRegisterHelper.GetDefaultCashRegister().Id;

            // With no old credentials there is nothing to copy, so the config passes through and
            // the event is only logged.
            if (!this.passwordStore.TryGetCredentials(OldAccountName, out var login, out var password))
            {
                this.Log.Info($"Config migration. Credentials for account name is not found. AccountName: {OldAccountName}");
                return configVersion5;
            }

            // The old entry stays in the store. The default register now has credentials, so the
            // check above returns false next time if it is a ConnectionSettings key.
            this.passwordStore.SaveCredentials(cashboxId.ToString(), login, password);

            return configVersion5;
        }

        #endregion

        public static ConfigMigration5_1 Instance => instance ?? (instance = new ConfigMigration5_1());

        /// <inheritdoc />
        public int MigrationOrder => 5;
    }
}
