/*
 * Moves stored login credentials for version-5 configs from one shared account name to an entry
 * named after the default cash register's Id. IsNeedApplyMigration asks the authentication store
 * whether any configured offline-check connection already has credentials, and reports a need only
 * when none does. Migrate reads the pair stored under OldAccountName and saves it under the
 * register Id string, returning the config object unchanged at version 5. The log and the store
 * are taken from ServiceProvider when Instance is first built.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    using System;
    using System.Linq;

    using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.AuthenticationStore;
    using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version;
    using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
    using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

    public class ConfigMigration5_1 : IConfigMigration
    {
        #region Fields

        private static ConfigMigration5_1 instance;

        /// <summary>
        /// Account name used as the source of credentials in Migrate.
        /// </summary>
        public const string OldAccountName = "OnlineMarkingVerificationPlugin";

        private readonly ILog Log;

        private readonly IAuthenticationStoreService passwordStore;

        #endregion

        #region Constructors

        /// <summary>
        /// Dependencies are looked up once here, so all later calls use what ServiceProvider
        /// returned at the first access of Instance.
        /// </summary>
        private ConfigMigration5_1()
        {
            Log = ServiceProvider.GetService<ILog>();
            passwordStore = ServiceProvider.GetService<IAuthenticationStoreService>();
        }

        #endregion

        #region Implementations

        public bool IsNeedApplyMigration(IConfig config)
        {
            var configV5 = config as ConfigVersion5;
            if (configV5 == null)
            {
                return false;
            }

            // Each ConnectionSettings key, a cash register Guid, is probed in its string form, and
            // one hit is enough to skip. With an empty dictionary Any yields false, so the
            // migration is still reported as needed.
            var anyCredentialsStored =
                configV5.OfflineCheckServiceConfig.ConnectionSettings.Any(
                    connection =>
                        {
                            return this.passwordStore.TryGetCredentials(connection.Key.ToString(), out _, out _);
                        });
            if (anyCredentialsStored) return false;

            return true;
        }

        public IConfig Migrate(IConfig config)
        {
            var oldConfig = config as ConfigVersion5;
            if (oldConfig == null)
            {
                throw new ArgumentException(
                    $"Can't apply config migration. Migration: {typeof(ConfigMigration5_1)}, Config: {config.GetType()}");
            }
            var cashRegisterId = CashRegisterHelper.GetDefaultCashRegister().Id;

            // If nothing is stored under the old name, the step only logs and leaves the store as
            // it is.
            if (
                !passwordStore.TryGetCredentials(
                    OldAccountName,
                    out var login,
                    out var password))
            {
                Log.Info($"Config migration. Credentials for account name is not found. AccountName: {OldAccountName}");
                return oldConfig;
            }
            // The key is the Guid's default ToString form, matching how IsNeedApplyMigration
            // probes; the entry under OldAccountName is left in place.
            passwordStore.SaveCredentials(cashRegisterId.ToString(), login, password);

            return oldConfig;
        }

        #endregion

        #region Properties

        public static ConfigMigration5_1 Instance
        {
            get
            {
                return instance ?? (instance = new ConfigMigration5_1());
            }
        }

        /// <summary>
        /// Shares order 5 with ConfigMigration5_2; both work on version-5 configs and neither
        /// changes Version.
        /// </summary>
        public int MigrationOrder => 5;
        #endregion
    }
}
