/*
 * Removes the Guid.Empty entry from a version-5 config's GisMtTokens when that entry's token is
 * also held by another key. IsNeedApplyMigration makes the decision, and Migrate removes the entry
 * in place and returns the same object without changing its version.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    using System;
    using System.Linq;

    using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.AuthenticationStore;
    using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version;
    using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

    public class ConfigMigration5_2 : IConfigMigration
    {
        #region Fields

        private static ConfigMigration5_2 instance;

        public const string OldAccountName = "OnlineMarkingVerificationPlugin";

        private readonly ILog Log;

        private readonly IOperationService operationService;

        private readonly IAuthenticationStoreService passwordStore;

        #endregion

        #region Constructors

        private ConfigMigration5_2()
        {
            // Services are resolved once, when Instance is first created.
            Log = ServiceProvider.GetService<ILog>();
            operationService = ServiceProvider.GetService<IOperationService>();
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

            string emptyToken;
            // Without a Guid.Empty key there is nothing to remove.
            if (!configV5.GisMtTokens.TryGetValue(Guid.Empty, out emptyToken))
            {
                return false;
            }

            // The count includes the Guid.Empty entry itself, so 1 means no other key holds that
            // token. {Empty:"t", A:"t"} counts 2 and needs migration; {Empty:"t", A:"u"} counts 1
            // and does not.
            if (configV5.GisMtTokens.Values.Count(c => c == emptyToken) == 1) return false;

            return true;
        }

        public IConfig Migrate(IConfig config)
        {
            var oldConfig = config as ConfigVersion5;
            if (oldConfig == null)
            {
                throw new ArgumentException(
                    $"Can't apply config migration. Migration: {typeof(ConfigMigration5_2)}, Config: {config.GetType()}");
            }

            // Changes the passed dictionary directly, keeping all other keys; Remove on a missing
            // key does nothing.
            oldConfig.GisMtTokens.Remove(Guid.Empty);
            return oldConfig;
        }

        #endregion

        #region Properties

        public static ConfigMigration5_2 Instance
        {
            get
            {
                return instance ?? (instance = new ConfigMigration5_2());
            }
        }

        public int MigrationOrder => 5;

        #endregion
    }
}
