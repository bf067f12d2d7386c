/*
 * Reads the oldest settings format: appSettings key-value pairs in a .NET XML configuration file
 * rather than JSON. TryLoad fills one shared instance with a token string and the CDN, online
 * check, offline check and storage sections, using the fixed key names in ConfigKeys. There is no
 * save method, so settings loaded here reach disk only after migration to a newer, editable
 * version.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version
{
    public class ConfigVersion1 : IConfig
    {
        /// <summary>
        /// Matches names such as "Name.dll.config" in the directory returned by
        /// IPluginIntegrationService.
        /// </summary>
        private const string ConfigExtensionPattern = "*.dll.config";

        /// <summary>
        /// The sections are created empty here because TryLoad assigns their fields instead of
        /// replacing the objects.
        /// </summary>
        private ConfigVersion1()
        {
            CdnServiceConfig = new CdnServiceConfig();
            OnlineCheckServiceConfig = new OnlineCheckServiceConfig();
            OfflineCheckServiceConfig = new OldConfigs.OfflineCheckServiceConfig();
            StorageServiceConfig = new StorageServiceConfig();
        }

        public bool TryLoad()
        {
            try
            {
                var configs = ServiceProvider.GetService<IPluginIntegrationService>().GetConfigsDirectoryPath();
                // Only one file is used: whichever the enumeration yields first. The result is
                // null when there is no match.
                var firstConfigFilePath = Directory.EnumerateFiles(configs, ConfigExtensionPattern).FirstOrDefault();

                KeyValueConfigurationCollection configKeys = null;
                if (!string.IsNullOrEmpty(firstConfigFilePath))
                {
                    var configFileMap = new ExeConfigurationFileMap
                    {
                        ExeConfigFilename = firstConfigFilePath
                    };
                    configKeys = ConfigurationManager.OpenMappedExeConfiguration(configFileMap,
                        ConfigurationUserLevel.None).AppSettings.Settings;
                }
                
                // Falls back to the host executable's own config when no plugin file was found or
                // its appSettings were empty. A plugin file with at least one key is used on its
                // own, even if other keys are missing from it.
                if(configKeys == null || configKeys.Count == 0)
                    configKeys = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings;

                // The indexer returns null for an absent key, so any missing key throws when
                // .Value is read. int.Parse throws on non-numeric text. Both cases end in the
                // catch with false.
                GisMtToken = configKeys[ConfigKeys.GisMtToken].Value;

                CdnServiceConfig.Host = configKeys[ConfigKeys.CdnService.Host].Value;
                CdnServiceConfig.Port = int.Parse(configKeys[ConfigKeys.CdnService.Port].Value);
                CdnServiceConfig.RefreshPeriod = int.Parse(configKeys[ConfigKeys.CdnService.RefreshPeriod].Value);
                CdnServiceConfig.UnavailabilityPeriod =
                    int.Parse(configKeys[ConfigKeys.CdnService.UnavailabilityPeriod].Value);
                CdnServiceConfig.InfoListMethod = configKeys[ConfigKeys.CdnService.InfoListMethod].Value;
                CdnServiceConfig.HealthCheckMethod = configKeys[ConfigKeys.CdnService.HealthCheckMethod].Value;
                CdnServiceConfig.InfoListRetryPeriod =
                    int.Parse(configKeys[ConfigKeys.CdnService.InfoListRetryPeriod].Value);

                OnlineCheckServiceConfig.Port = int.Parse(configKeys[ConfigKeys.OnlineCheckService.Port].Value);
                OnlineCheckServiceConfig.CodesCheckMethod =
                    configKeys[ConfigKeys.OnlineCheckService.CodesCheckMethod].Value;
                OnlineCheckServiceConfig.TotalTimeout =
                    int.Parse(configKeys[ConfigKeys.OnlineCheckService.TotalTimeout].Value);

                OfflineCheckServiceConfig.Host = configKeys[ConfigKeys.OfflineCheckService.Host].Value;
                OfflineCheckServiceConfig.Port = int.Parse(configKeys[ConfigKeys.OfflineCheckService.Port].Value);
                OfflineCheckServiceConfig.Path = configKeys[ConfigKeys.OfflineCheckService.Path].Value;

                StorageServiceConfig.ExpiredDaysLimit =
                    int.Parse(configKeys[ConfigKeys.StorageService.ExpiredDaysLimit].Value);

                // Reached only when every key was present and every numeric one parsed.
                return true;
            }
            catch (Exception)
            {
                // Nothing is reset, so fields assigned before the failing key keep their new
                // values.
                return false;
            }
        }

        private static ConfigVersion1 instance;

        public static ConfigVersion1 Instance => instance ?? (instance = new ConfigVersion1());

        public string GisMtToken { get; set; }
        public CdnServiceConfig CdnServiceConfig { get; set; }

        public OnlineCheckServiceConfig OnlineCheckServiceConfig { get; set; }

        public OldConfigs.OfflineCheckServiceConfig OfflineCheckServiceConfig { get; set; }

        public StorageServiceConfig StorageServiceConfig { get; set; }

        /// <summary>
        /// ConfigMigration1 selects its input by this number.
        /// </summary>
        public int Version => 1;

        /// <summary>
        /// Key names in appSettings; renaming one makes files that use the old name fail to load.
        /// </summary>
        private static class ConfigKeys
        {
            public const string GisMtToken = "GisMtToken";

            public static class CdnService
            {
                public const string Host = "CdnServiceHost";
                public const string Port = "CdnServicePort";
                public const string RefreshPeriod = "CdnServiceRefreshPeriod";
                public const string UnavailabilityPeriod = "CdnServiceUnavailabilityPeriod";
                public const string InfoListMethod = "CdnInfoListMethod";
                public const string HealthCheckMethod = "CdnHealthCheckMethod";
                public const string InfoListRetryPeriod = "CdnInfoListRetryPeriod";
            }

            public static class OfflineCheckService
            {
                public const string Host = "OfflineCheckHost";
                public const string Port = "OfflineCheckPort";
                public const string Path = "OfflineCheckPath";
            }

            public static class OnlineCheckService
            {
                public const string Port = "OnlineCheckServicePort";
                public const string CodesCheckMethod = "OnlineCheckCodesCheckMethod";
                public const string TotalTimeout = "OnlineCheckTotalTimeout";
            }

            public static class StorageService
            {
                public const string ExpiredDaysLimit = "StorageExpiredDaysLimit";
            }
        }
    }
}
