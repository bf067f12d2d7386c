using System;
using System.Configuration;
using System.IO;
using System.Linq;

using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version
{
    /// <summary>
    /// Reads the older key-value appSettings format; it is load-only and has no save method.
    /// </summary>
    public class ConfigVersion1 : IConfig
    {
        /// <summary>
        /// Matches any file ending in .dll.config; with several matches, only the first one
        /// enumerated is used.
        /// </summary>
        private const string ConfigExtensionPattern = "*.dll.config";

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

        private static ConfigVersion1 instance;
        /// <summary>
        /// Sections are created up front so TryLoad can assign their fields without null checks.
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
                var configsDirectoryPath = ServiceProvider.GetService<IPluginIntegrationService>().GetConfigsDirectoryPath();
                // With no matching file, configPath is null and the next block is skipped.
                var configPath = Directory.EnumerateFiles(configsDirectoryPath, ConfigExtensionPattern).FirstOrDefault();
                KeyValueConfigurationCollection settings = null;
                if (!string.IsNullOrEmpty(configPath))
                {
                    var openMappedExeConfiguration =
                        ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = configPath },
                            ConfigurationUserLevel.None);
                    settings = openMappedExeConfiguration.AppSettings.Settings;
                }

                // Falls back to the host process's own exe config when the plugin file is missing
                // or has no appSettings entries.
                if (settings == null || settings.Count == 0)
                    settings = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings;

                // A missing key makes the indexer return null, so .Value throws and TryLoad
                // returns false; every key listed in ConfigKeys is therefore required.
                GisMtToken = settings[ConfigKeys.GisMtToken].Value;

                CdnServiceConfig.Host = settings[ConfigKeys.CdnService.Host].Value;
                // int.Parse throws on empty or non-numeric text, which also ends up as a false
                // result.
                CdnServiceConfig.Port = int.Parse(settings[ConfigKeys.CdnService.Port].Value);
                CdnServiceConfig.RefreshPeriod = int.Parse(settings[ConfigKeys.CdnService.RefreshPeriod].Value);
                CdnServiceConfig.UnavailabilityPeriod = int.Parse(settings[ConfigKeys.CdnService.UnavailabilityPeriod].Value);
                CdnServiceConfig.InfoListMethod = settings[ConfigKeys.CdnService.InfoListMethod].Value;
                CdnServiceConfig.HealthCheckMethod = settings[ConfigKeys.CdnService.HealthCheckMethod].Value;
                CdnServiceConfig.InfoListRetryPeriod = int.Parse(settings[ConfigKeys.CdnService.InfoListRetryPeriod].Value);

                OnlineCheckServiceConfig.Port = int.Parse(settings[ConfigKeys.OnlineCheckService.Port].Value);
                OnlineCheckServiceConfig.CodesCheckMethod = settings[ConfigKeys.OnlineCheckService.CodesCheckMethod].Value;
                OnlineCheckServiceConfig.TotalTimeout = int.Parse(settings[ConfigKeys.OnlineCheckService.TotalTimeout].Value);

                OfflineCheckServiceConfig.Host = settings[ConfigKeys.OfflineCheckService.Host].Value;
                OfflineCheckServiceConfig.Port = int.Parse(settings[ConfigKeys.OfflineCheckService.Port].Value);
                OfflineCheckServiceConfig.Path = settings[ConfigKeys.OfflineCheckService.Path].Value;

                StorageServiceConfig.ExpiredDaysLimit = int.Parse(settings[ConfigKeys.StorageService.ExpiredDaysLimit].Value);

                // Fields assigned before a failure keep their new values, so a false result can
                // leave this instance partly loaded.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Lazy singleton without locking; two threads racing on first access may each build an
        /// instance.
        /// </summary>
        public static ConfigVersion1 Instance => instance ?? (instance = new ConfigVersion1());

        public string GisMtToken { get; set; }

        public CdnServiceConfig CdnServiceConfig { get; set; }

        public OnlineCheckServiceConfig OnlineCheckServiceConfig { get; set; }

        public OldConfigs.OfflineCheckServiceConfig OfflineCheckServiceConfig { get; set; }

        public StorageServiceConfig StorageServiceConfig { get; set; }

        public int Version => 1;
    }
}
