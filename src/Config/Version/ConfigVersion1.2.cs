/*
 * Reads the version-1 plugin settings, which are flat appSettings keys in a .NET configuration
 * file, into a lazily created singleton. TryLoad finds the file and picks a settings collection.
 * It then copies each key into the section objects that the constructor created beforehand. Key
 * names are grouped by section in nested constant classes. This version is read-only and offers no
 * save.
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
        /// Key names exactly as they appear in appSettings. Version 1 has a single GisMtToken
        /// string where later versions hold a Guid-keyed dictionary, and it has no host key for the
        /// online check service.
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

            public static class OnlineCheckService
            {
                public const string Port = "OnlineCheckServicePort";
                public const string CodesCheckMethod = "OnlineCheckCodesCheckMethod";
                public const string TotalTimeout = "OnlineCheckTotalTimeout";
            }

            public static class OfflineCheckService
            {
                public const string Host = "OfflineCheckHost";
                public const string Port = "OfflineCheckPort";
                public const string Path = "OfflineCheckPath";
            }

            public static class StorageService
            {
                public const string ExpiredDaysLimit = "StorageExpiredDaysLimit";
            }
        }

        /// <summary>
        /// Glob for Directory.EnumerateFiles; it matches any file ending in .dll.config in the
        /// directory, not one fixed file name.
        /// </summary>
        private const string ConfigExtensionPattern = "*.dll.config";

        private static ConfigVersion1 instance;

        /// <summary>
        /// The section objects must exist before TryLoad runs, because it assigns into their
        /// properties instead of replacing them.
        /// </summary>
        private ConfigVersion1()
        {
            CdnServiceConfig = new CdnServiceConfig();
            OnlineCheckServiceConfig = new OnlineCheckServiceConfig();
            OfflineCheckServiceConfig = new OfflineCheckServiceConfig();
            StorageServiceConfig = new StorageServiceConfig();
        }

        public bool TryLoad()
        {
            // Any failure inside, including resolving the integration service or a missing
            // directory, becomes a false result.
            try
            {
                var configsDirectoryPath = ServiceProvider.GetService<IPluginIntegrationService>().GetConfigsDirectoryPath();
                // Only the first match is used. Enumeration order is not guaranteed, so when
                // several files match, which one is read is not fixed.
                var configFilePath = Directory.EnumerateFiles(configsDirectoryPath, ConfigExtensionPattern).FirstOrDefault();

                KeyValueConfigurationCollection settings = null;

                if (!string.IsNullOrEmpty(configFilePath))
                {
                    // сначала пробуем прочитать конфигурацию плагина из файла запуска плагина (*.dll.config)
                    var map = new ExeConfigurationFileMap { ExeConfigFilename = configFilePath };
                    var configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                    settings = configuration.AppSettings.Settings;
                }
                // The fallback also applies when the plugin file exists but its appSettings
                // section is empty.
                if (settings == null || settings.Count == 0)
                {
                    // в запасном варианте пробуем прочитать конфигурацию из файла запуска Front API
                    settings = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings;
                }

                // A missing key makes the indexer return null, so .Value throws and TryLoad
                // returns false. Properties assigned before that key keep their new values on the
                // singleton.
                GisMtToken = settings[ConfigKeys.GisMtToken].Value;

                CdnServiceConfig.Host = settings[ConfigKeys.CdnService.Host].Value;
                // For example, CdnServicePort="8080" gives Port 8080. An empty or non-numeric
                // value makes int.Parse throw, which again ends in false.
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

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Created on first access and then shared, so repeated TryLoad calls overwrite the same
        /// object.
        /// </summary>
        public static ConfigVersion1 Instance => instance ?? (instance = new ConfigVersion1());

        public string GisMtToken { get; set; }

        public CdnServiceConfig CdnServiceConfig { get; set; }

        public OnlineCheckServiceConfig OnlineCheckServiceConfig { get; set; }

        public OfflineCheckServiceConfig OfflineCheckServiceConfig { get; set; }

        public StorageServiceConfig StorageServiceConfig { get; set; }

        public int Version => 1;
    }
}
