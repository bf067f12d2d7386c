using System;
using System.IO;

using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using System.Collections.Generic;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version
{
    /// <summary>
    /// Current JSON settings format; unlike version 1 it can also be saved.
    /// </summary>
    public class ConfigVersion2 : IEditableConfig
    {
        private const string ConfigName = "config.json";

        private static ConfigVersion2 instance;
        private readonly string configPath;
        private ConfigVersion2Dto configDto;

        private ConfigVersion2()
        {
            var configsDirectoryPath = ServiceProvider.GetService<IPluginIntegrationService>().GetConfigsDirectoryPath();
            // The path is fixed at construction, so changes to the configs directory afterwards
            // are not picked up.
            configPath = Path.Combine(configsDirectoryPath, ConfigName);
            // Starts with an empty DTO whose sections are null until TryLoad succeeds or a setter
            // assigns them.
            configDto = new ConfigVersion2Dto();
        }

        public bool TryLoad()
        {
            try
            {
                var configJson = File.ReadAllText(configPath);
                // If the file contains the JSON literal null, configDto becomes null and every
                // property accessor then throws.
                configDto = JsonConvert.DeserializeObject<ConfigVersion2Dto>(configJson);
                return true;
            }
            catch (Exception)
            {
                // A missing file or bad JSON leaves the previous configDto in place.
                return false;
            }
        }

        public bool TrySave()
        {
            try
            {
                // Writes all five sections, including nulls, so a save after a failed load can
                // replace the file with empty sections.
                var configJson = JsonConvert.SerializeObject(configDto);
                File.WriteAllText(configPath, configJson);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static ConfigVersion2 Instance => instance ?? (instance = new ConfigVersion2());

        /// <summary>
        /// One token per Guid key, replacing the single GisMtToken of version 1.
        /// </summary>
        public Dictionary<Guid, string> GisMtTokens
        {
            get => configDto.GisMtTokens;
            set => configDto.GisMtTokens = value;
        }

        public CdnServiceConfig CdnServiceConfig
        {
            get => configDto.CdnServiceConfig;
            set => configDto.CdnServiceConfig = value;
        }

        public OnlineCheckServiceConfig OnlineCheckServiceConfig
        {
            get => configDto.OnlineCheckServiceConfig;
            set => configDto.OnlineCheckServiceConfig = value;
        }

        public OldConfigs.OfflineCheckServiceConfig OfflineCheckServiceConfig
        {
            get => configDto.OfflineCheckServiceConfig;
            set => configDto.OfflineCheckServiceConfig = value;
        }

        public StorageServiceConfig StorageServiceConfig
        {
            get => configDto.StorageServiceConfig;
            set => configDto.StorageServiceConfig = value;
        }

        public int Version => 2;
    }

    /// <summary>
    /// Shape of config.json; property names here are the JSON keys, so renaming one breaks reading
    /// existing files.
    /// </summary>
    [Serializable]
    internal class ConfigVersion2Dto
    {
        public Dictionary<Guid, string> GisMtTokens { get; set; }

        public CdnServiceConfig CdnServiceConfig { get; set; }

        public OnlineCheckServiceConfig OnlineCheckServiceConfig { get; set; }

        public OldConfigs.OfflineCheckServiceConfig OfflineCheckServiceConfig { get; set; }

        public StorageServiceConfig StorageServiceConfig { get; set; }
    }
}
