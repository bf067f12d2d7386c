/*
 * Reads and writes the version 2 settings as JSON in config.json, in the configs directory. The
 * DTO holds a token per cash register plus CDN, online check, old-style offline check and storage
 * sections. The public properties read and write straight through the DTO, so a migration that
 * fills them and then calls TrySave persists exactly those values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version
{
    public class ConfigVersion2 : IEditableConfig
    {
        private const string ConfigName = "config.json";

        private readonly string configPath;

        /// <summary>
        /// The path is fixed when the singleton is first built.
        /// </summary>
        private ConfigVersion2()
        {
            var configs = ServiceProvider.GetService<IPluginIntegrationService>().GetConfigsDirectoryPath();
            configPath = Path.Combine(configs, ConfigName);
        }

        public bool TryLoad()
        {
            try
            {
                var configFileContent = File.ReadAllText(configPath);
                // No field is checked after parsing, so any JSON that deserializes is accepted.
                // ConfigService's newest-first order means newer registered versions get the file
                // before this one does.
                configDto = JsonConvert.DeserializeObject<ConfigVersion2Dto>(configFileContent);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool TrySave()
        {
            try
            {
                // Writes the whole DTO, replacing the file's previous content; any read or write
                // exception gives false.
                var configJsonString = JsonConvert.SerializeObject(configDto);
                File.WriteAllText(configPath, configJsonString);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static ConfigVersion2 instance;

        public static ConfigVersion2 Instance => instance ?? (instance = new ConfigVersion2());

        /// <summary>
        /// Starts empty so a migration can set properties before anything has been loaded.
        /// </summary>
        private ConfigVersion2Dto configDto = new ConfigVersion2Dto();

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
