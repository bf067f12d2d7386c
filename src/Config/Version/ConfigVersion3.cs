/*
 * Uses the same config.json and the same sections as version 2, but TryLoad accepts the file only
 * when the offline check section is present. The properties forward to the DTO; ConfigMigration2
 * fills them before ConfigService saves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version
{
    public class ConfigVersion3 : IEditableConfig
    {
        private const string ConfigName = "config.json";

        private readonly string configPath;

        private ConfigVersion3()
        {
            var configs = ServiceProvider.GetService<IPluginIntegrationService>().GetConfigsDirectoryPath();
            configPath = Path.Combine(configs, ConfigName);
        }

        public bool TryLoad()
        {
            try
            {
                var configFileContent = File.ReadAllText(configPath);
                // configDto is replaced before the check, so a rejected file still leaves its
                // parsed contents in this instance.
                configDto = JsonConvert.DeserializeObject<ConfigVersion3Dto>(configFileContent);
                // This check separates a version 3 file from a version 2 one. ConfigMigration2
                // always supplies this section, so a file without it is left for the version 2
                // loader.
                if (configDto.OfflineCheckServiceConfig == null)
                    return false;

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
                // Writes every DTO property, null ones included, which is Json.NET's default.
                var configJsonString = JsonConvert.SerializeObject(configDto);
                File.WriteAllText(configPath, configJsonString);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static ConfigVersion3 instance;

        /// <summary>
        /// Created on first access, which is when the constructor asks IPluginIntegrationService
        /// for the directory.
        /// </summary>
        public static ConfigVersion3 Instance => instance ?? (instance = new ConfigVersion3());

        private ConfigVersion3Dto configDto = new ConfigVersion3Dto();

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
        /// ConfigMigration2 produces configs that report this number.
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
