namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Newtonsoft.Json;
    using OnlineMarkingVerificationPlugin.Services;

    /// <summary>
    /// Settings layout 3. Every version reads and writes the same config.json, and the file stores
    /// no version number. TryLoad recognises the layout only by which sections are filled.
    /// </summary>
    public class ConfigVersion3 : IEditableConfig
    {
        private const string ConfigName = "config.json";
        private readonly string configPath;

        private static ConfigVersion3 instance;

        private ConfigVersion3Dto configDto = new ConfigVersion3Dto();

        private ConfigVersion3()
        {
            var configurationDirectory = ServiceProvider.GetService<IPluginIntegrationService>().GetConfigsDirectoryPath();
            configPath = Path.Combine(configurationDirectory, ConfigName);
        }

        /// <summary>
        /// Returns false on any read or parse error, or when the offline section is null, which
        /// marks a layout older than 3. configDto keeps the parsed data even then. If the JSON
        /// parses to null, the property access throws and also ends in false.
        /// </summary>
        public bool TryLoad()
        {
            try
            {
                var text = File.ReadAllText(configPath);
                configDto = JsonConvert.DeserializeObject<ConfigVersion3Dto>(text);
                // need for migration
                if (this.OfflineCheckServiceConfig == null)
                    return false;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Overwrites the whole file with the current DTO. Errors become false rather than
        /// exceptions.
        /// </summary>
        public bool TrySave()
        {
            try
            {
                var text = JsonConvert.SerializeObject(configDto);
                File.WriteAllText(configPath, text);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Built on first access, so the plugin integration service must be registered before then.
        /// </summary>
        public static ConfigVersion3 Instance => instance ?? (instance = new ConfigVersion3());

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

        /// <summary>
        /// Fixed by the class, not read from the file.
        /// </summary>
        public int Version => 3;
    }

    [Serializable]
    internal class ConfigVersion3Dto
    {
        public Dictionary<Guid, string> GisMtTokens { get; set; }

        public CdnServiceConfig CdnServiceConfig { get; set; }

        public OnlineCheckServiceConfig OnlineCheckServiceConfig { get; set; }

        public OldConfigs.OfflineCheckServiceConfig OfflineCheckServiceConfig { get; set; }

        public StorageServiceConfig StorageServiceConfig { get; set; }
    }
}
