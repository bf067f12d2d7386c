/*
 * Upgrades a version-5 configuration to version 6 by carrying every section over onto
 * ConfigVersion6.Instance. When the offline check path matches OldOfflineCheckPath, it is
 * rewritten to NewOfflineCheckPath. IsNeedApplyMigration selects Version 5, the public Migrate
 * checks the type, and the private overload does the work and logs whether the path changed.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Migrations
{
    using System;

    using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version;
    using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
    using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

    public class ConfigMigration6 : IConfigMigration
    {
        #region Fields
        
        /// <summary>
        /// Compared after trimming, so stored variants with spaces, slashes or other casing still
        /// match.
        /// </summary>
        public const string OldOfflineCheckPath = "api/v1";
        public const string NewOfflineCheckPath = "api/v2";
        private static ConfigMigration6 instance;
        private readonly ILog Log;
        #endregion

        #region Constructors

        private ConfigMigration6()
        {
            Log = ServiceProvider.GetService<ILog>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sections are assigned before the path check, so the path that is read and updated is the
        /// one reached through the new config's OfflineCheckServiceConfig.
        /// </summary>
        private ConfigVersion6 Migrate(ConfigVersion5 oldConfig)
        {
            var config = ConfigVersion6.Instance;

            config.GisMtTokens = oldConfig.GisMtTokens;
            config.CdnServiceConfig = oldConfig.CdnServiceConfig;
            config.OnlineCheckServiceConfig = oldConfig.OnlineCheckServiceConfig;
            config.OfflineCheckServiceConfig = oldConfig.OfflineCheckServiceConfig;
            config.PluginSettingsConfig = oldConfig.PluginSettingsConfig;
            
            var path = config.OfflineCheckServiceConfig.Path;
            if (!IsOldOfflineCheckPath(path))
            {
                Log.Info($"Config migration. Offline check path is not changed. Path: {path}");
                return config;
            }
            // Any matching variant is replaced by the exact new value, while the log records the
            // original text.
            config.OfflineCheckServiceConfig.Path = NewOfflineCheckPath;
            Log.Info($"Config migration. Offline check path is changed. OldPath: {path}, NewPath: {NewOfflineCheckPath}");
            return config;
        }
        private static bool IsOldOfflineCheckPath(string path)
        {
            // Whitespace is trimmed first, then slashes, and the result is compared ignoring case.
            // " /API/V1/ " becomes "API/V1" and matches; "api/v1/extra" does not; a null path
            // stays null and never matches.
            return string.Equals(path?.Trim().Trim('/'), OldOfflineCheckPath, StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region Implementations

        public bool IsNeedApplyMigration(IConfig config)
        {
            return config.Version == 5;
        }

        public IConfig Migrate(IConfig config)
        {
            // Other types throw an ArgumentException naming this migration and the actual type.
            var oldConfig = config as ConfigVersion5;
            if (oldConfig == null)
            {
                throw new ArgumentException(
                    $"Can't apply config migration. Migration: {typeof(ConfigMigration6)}, Config: {config.GetType()}");
            }

            return Migrate(oldConfig);
        }
        #endregion

        #region Properties

        public static ConfigMigration6 Instance
        {
            get
            {
                return instance ?? (instance = new ConfigMigration6());
            }
        }

        /// <summary>
        /// Order 6, above the two order-5 steps.
        /// </summary>
        public int MigrationOrder => 6;
        #endregion
    }
}
