/*
 * Version 4 of the config.json format: the storage section is gone and a plugin settings section
 * is added. The offline check section still has the old single-host shape. TryLoad accepts a file
 * only when the plugin settings section is present; that is how a version 3 file, which lacks it,
 * is told apart and left to the older loaders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version
{
    public class ConfigVersion4 : IEditableConfig
    {
        private const string ConfigName = "config.json";

        private readonly string configPath;

        private ConfigVersion4()
        {
            var configs = ServiceProvider.GetService<IPluginIntegrationService>().GetConfigsDirectoryPath();
            configPath = Path.Combine(configs, ConfigName);
        }

        public bool TryLoad()
        {
            try
            {
                var configFileContent = File.ReadAllText(configPath);
                // By default Json.NET ignores JSON members that have no property here, such as a
                // storage section, so only the null check below decides whether the file counts as
                // version 4.
                configDto = JsonConvert.DeserializeObject<ConfigVersion4Dto>(configFileContent);
                // A file with "PluginSettingsConfig": null is rejected just like one without the
                // key.
                if (configDto.PluginSettingsConfig == null)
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
                // Writes the DTO as it is, so after a load the file is rewritten in the version 4
                // shape.
                var configJsonString = JsonConvert.SerializeObject(configDto);
                File.WriteAllText(configPath, configJsonString);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static ConfigVersion4 instance;

        public static ConfigVersion4 Instance => instance ?? (instance = new ConfigVersion4());

        /// <summary>
        /// Stays empty until TryLoad or the setters fill it; each successful TryLoad replaces the
        /// whole object.
        /// </summary>
        private ConfigVersion4Dto configDto = new ConfigVersion4Dto();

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

        public PluginSettingsConfig PluginSettingsConfig
        {
            get => configDto.PluginSettingsConfig;
            set => configDto.PluginSettingsConfig = value;
        }

        /// <summary>
        /// Reported through IConfig.Version, which ConfigService uses to order the loaders.
        /// </summary>
        public int Version => 4;
    }

    [Serializable]
    internal class ConfigVersion4Dto
    {
        public Dictionary<Guid, string> GisMtTokens { get; set; }

        public CdnServiceConfig CdnServiceConfig { get; set; }

        public OnlineCheckServiceConfig OnlineCheckServiceConfig { get; set; }

        public OldConfigs.OfflineCheckServiceConfig OfflineCheckServiceConfig { get; set; }

        public PluginSettingsConfig PluginSettingsConfig { get; set; }
    }
}
