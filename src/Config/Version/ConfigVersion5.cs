/*
 * Version 5 of config.json. Here the offline check section becomes the new
 * OfflineCheckServiceConfig type: connection settings per cash register group plus a shared path.
 * TryLoad accepts a file only when that section and its ConnectionSettings dictionary are both
 * present. An older file whose offline section has only host, port and path deserializes with
 * ConnectionSettings null and is rejected.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version
{
    public class ConfigVersion5 : IEditableConfig
    {
        private const string ConfigName = "config.json";

        private readonly string configPath;

        private ConfigVersion5()
        {
            var configs = ServiceProvider.GetService<IPluginIntegrationService>().GetConfigsDirectoryPath();
            configPath = Path.Combine(configs, ConfigName);
        }

        public bool TryLoad()
        {
            try
            {
                var configFileContent = File.ReadAllText(configPath);
                // configDto is replaced before the check, so a rejected file's contents stay in
                // this instance.
                configDto = JsonConvert.DeserializeObject<ConfigVersion5Dto>(configFileContent);
                // The null-conditional makes a missing section and a missing dictionary both
                // return false instead of throwing; an empty dictionary {} is accepted.
                if (configDto.OfflineCheckServiceConfig?.ConnectionSettings == null)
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
                // The DTO has no version marker, so a later read of this file relies only on the
                // shape checks.
                var configJsonString = JsonConvert.SerializeObject(configDto);
                File.WriteAllText(configPath, configJsonString);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static ConfigVersion5 instance;

        public static ConfigVersion5 Instance => instance ?? (instance = new ConfigVersion5());

        private ConfigVersion5Dto configDto = new ConfigVersion5Dto();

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

        /// <summary>
        /// Exposes the new-shape type, unlike versions 2 to 4, which use the type from OldConfigs.
        /// </summary>
        public OfflineCheckServiceConfig OfflineCheckServiceConfig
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
        /// Reported through IConfig.Version for ConfigService's newest-first ordering.
        /// </summary>
        public int Version => 5;
    }

    [Serializable]
    internal class ConfigVersion5Dto
    {
        public Dictionary<Guid, string> GisMtTokens { get; set; }

        public CdnServiceConfig CdnServiceConfig { get; set; }

        public OnlineCheckServiceConfig OnlineCheckServiceConfig { get; set; }

        public OfflineCheckServiceConfig OfflineCheckServiceConfig { get; set; }

        public PluginSettingsConfig PluginSettingsConfig { get; set; }
    }
}
