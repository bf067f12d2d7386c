/*
 * The current config.json format and the only one ConfigService keeps after loading and migration.
 * It has the same sections as version 5 plus a stored Version number, so TryLoad checks the file's
 * own marker as well as the offline connection settings. TrySave stamps that marker before
 * writing, so a file it writes passes the marker check on the next load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version
{
    public class ConfigVersion6 : IEditableConfig
    {
        private const string ConfigName = "config.json";

        private readonly string configPath;

        private ConfigVersion6()
        {
            var configs = ServiceProvider.GetService<IPluginIntegrationService>().GetConfigsDirectoryPath();
            configPath = Path.Combine(configs, ConfigName);
        }

        public bool TryLoad()
        {
            try
            {
                var configFileContent = File.ReadAllText(configPath);
                configDto = JsonConvert.DeserializeObject<ConfigVersion6Dto>(configFileContent);
                // A file without a Version member deserializes it as 0. Version 5 files and
                // earlier therefore fail here and go to the older loaders, even when their shape
                // matches.
                if (configDto.Version != this.Version)
                    return false;
                // Same shape check as version 5: the offline section and its ConnectionSettings
                // must both be non-null.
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
                // The marker is set here and not in the setters, so a config filled by a migration
                // carries 6 only once it is saved.
                configDto.Version = this.Version;
                var configJsonString = JsonConvert.SerializeObject(configDto);
                File.WriteAllText(configPath, configJsonString);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static ConfigVersion6 instance;

        public static ConfigVersion6 Instance => instance ?? (instance = new ConfigVersion6());

        /// <summary>
        /// Replaced whole by each TryLoad; reading the properties before any load returns nulls
        /// from this empty DTO.
        /// </summary>
        private ConfigVersion6Dto configDto = new ConfigVersion6Dto();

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

        public int Version => 6;
    }

    [Serializable]
    internal class ConfigVersion6Dto
    {
        /// <summary>
        /// Stored in the JSON next to the sections; the DTOs of the other versions have no such
        /// member.
        /// </summary>
        public int Version { get; set; }

        public Dictionary<Guid, string> GisMtTokens { get; set; }

        public CdnServiceConfig CdnServiceConfig { get; set; }

        public OnlineCheckServiceConfig OnlineCheckServiceConfig { get; set; }

        public OfflineCheckServiceConfig OfflineCheckServiceConfig { get; set; }

        public PluginSettingsConfig PluginSettingsConfig { get; set; }
    }
}
