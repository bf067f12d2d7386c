namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    using System;
    using System.Linq;
    using AuthenticationStore;
    using Services;
    using Version;

    /// <summary>
    /// Drops the token stored under Guid.Empty when another register holds the same token.
    /// </summary>
    public class ConfigMigration5_2 : IConfigMigration
    {
        private static ConfigMigration5_2 instance;
        private readonly IOperationService operationService;
        private readonly ILog Log;
        private readonly IAuthenticationStoreService passwordStore;

        public const string OldAccountName = "OnlineMarkingVerificationPlugin";

        private ConfigMigration5_2()
        {
            Log = ServiceProvider.GetService<ILog>();
            operationService = ServiceProvider.GetService<IOperationService>();
            passwordStore = ServiceProvider.GetService<IAuthenticationStoreService>();
        }

        #region IConfigMigration

        /// <inheritdoc />
        public bool IsNeedApplyMigration(IConfig config) 
        {
            if (!(config is ConfigVersion5 c))
                return false;

            // Example: {Empty: "A", r1: "A"} counts 2, so the migration applies. {Empty: "A", r1:
            // "B"} counts 1, so the empty-key token is kept. GisMtTokens must be non-null.
            if (!c.GisMtTokens.TryGetValue(Guid.Empty, out var emptyToken))
                return false;

            if (c.GisMtTokens.Values.Count(token => token == emptyToken) == 1)
                return false;

            return true;
        }

        /// <inheritdoc />
        public IConfig Migrate(IConfig config)
        {
            var configVersion5 = config as ConfigVersion5;
            if (!(config is ConfigVersion5))
                throw new ArgumentException(
                    $"Can't apply config migration. Migration: {typeof(ConfigMigration5_2)}, Config: {config.GetType()}");

            // Only the Guid.Empty key is removed, and every register keeps its own copy.
            // Afterwards the check above returns false, so the step is not repeated.
            configVersion5.GisMtTokens.Remove(Guid.Empty);

            return configVersion5;
        }

        #endregion

        public static ConfigMigration5_2 Instance => instance ?? (instance = new ConfigMigration5_2());

        /// <inheritdoc />
        public int MigrationOrder => 5;
    }
}
