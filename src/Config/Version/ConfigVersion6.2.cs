/*
 * Holds the version-6 plugin config as a process-wide singleton backed by config.json in the
 * plugin's configs directory. Every section property reads and writes one DTO. TryLoad replaces
 * that DTO from the file and accepts it only when offline connection settings exist and at least
 * one connection key has stored credentials. TrySave writes the DTO back. Both report failure by
 * returning false instead of throwing.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reactive.Subjects;
    using AuthenticationStore;
    using Newtonsoft.Json;
    using Services;

    public class ConfigVersion6 : IEditableConfig
    {
        private const string ConfigName = "config.json";
        private readonly string configPath;

        private static ConfigVersion6 instance;
        /// <summary>
        /// Starts as an empty DTO, so the section properties return null before TryLoad rather than
        /// failing on a missing DTO.
        /// </summary>
        private ConfigVersion6Dto configDto = new ConfigVersion6Dto();

        private readonly IAuthenticationStoreService passwordStore;

        private ConfigVersion6()
        {
            this.passwordStore = ServiceProvider.GetService<IAuthenticationStoreService>();
            var configsDirectoryPath = ServiceProvider.GetService<IPluginIntegrationService>().GetConfigsDirectoryPath();
            this.configPath = Path.Combine(configsDirectoryPath, ConfigName);
        }
        
        public bool TryLoad()
        {
            try
            {
                var json = File.ReadAllText(this.configPath);
                // The DTO is replaced before the checks below, so a later false still leaves the
                // file's contents in the properties.
                this.configDto = JsonConvert.DeserializeObject<ConfigVersion6Dto>(json);
                // A missing offline section and missing connection settings both end in false.
                var connectionSettings = this.configDto.OfflineCheckServiceConfig?.ConnectionSettings;
                if (connectionSettings == null)
                {
                    return false;
                }

                // Keys are matched by their string form, the form ConfigMigration5 saves under.
                // All is true for an empty collection, so empty settings also give false. With two
                // connections and credentials for only one, All is false and the load succeeds.
                var isNotExistingCredentials = connectionSettings.All(connection =>
                                                                          !passwordStore.TryGetCredentials(connection.Key.ToString(), out _,
                                                                                                          out _));
                if (isNotExistingCredentials)
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                // failed to read or deserialize the file
                return false;
            }
        }

        public bool TrySave()
        {
            try
            {
                // Json.NET's default settings are used, and the whole file is overwritten on each
                // save.
                var json = JsonConvert.SerializeObject(this.configDto);
                File.WriteAllText(this.configPath, json);
                return true;
            }
            catch (Exception)
            {
                // failed to save the config
                return false;
            }
        }

        public static ConfigVersion6 Instance => instance ?? (instance = new ConfigVersion6());

        /// <summary>
        /// The properties go through configDto, so after TryLoad swaps the DTO they show the loaded
        /// values.
        /// </summary>
        public Dictionary<Guid, string> GisMtTokens
        {
            get => this.configDto.GisMtTokens;
            set => this.configDto.GisMtTokens = value;
        }

        public CdnServiceConfig CdnServiceConfig
        {
            get => this.configDto.CdnServiceConfig;
            set => this.configDto.CdnServiceConfig = value;
        }

        public OnlineCheckServiceConfig OnlineCheckServiceConfig
        {
            get => this.configDto.OnlineCheckServiceConfig;
            set => this.configDto.OnlineCheckServiceConfig = value;
        }

        public OfflineCheckServiceConfig OfflineCheckServiceConfig
        {
            get => this.configDto.OfflineCheckServiceConfig;
            set => this.configDto.OfflineCheckServiceConfig = value;
        }

        public PluginSettingsConfig PluginSettingsConfig
        {
            get => this.configDto.PluginSettingsConfig;
            set => this.configDto.PluginSettingsConfig = value;
        }

        // IEditableConfig interface
        public int Version => 6;
    }

    /// <summary>
    /// Shape stored in config.json; with Json.NET's defaults the property names become the JSON
    /// keys, so renaming one changes the file format.
    /// </summary>
    [Serializable]
    internal class ConfigVersion6Dto
    {
        public Dictionary<Guid, string> GisMtTokens { get; set; }
        public CdnServiceConfig        CdnServiceConfig { get; set; }

        public OnlineCheckServiceConfig OnlineCheckServiceConfig { get; set; }

        public OfflineCheckServiceConfig OfflineCheckServiceConfig { get; set; }

        public PluginSettingsConfig PluginSettingsConfig { get; set; }
    }
}
