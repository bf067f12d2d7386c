namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Newtonsoft.Json;
    using OnlineMarkingVerificationPlugin.Services;

    /// <summary>
    /// In layout 5 the offline section stops using the OldConfigs type, which has one host and
    /// port. It uses the type with per-register ConnectionSettings instead.
    /// </summary>
    public class ConfigVersion5 : IEditableConfig
    {
        private const string ConfigName = "config.json";
        private readonly string configPath;

        private static ConfigVersion5 instance;

        private ConfigVersion5Dto configDto = new ConfigVersion5Dto();

        private ConfigVersion5()
        {
            var configurationDirectory = ServiceProvider.GetService<IPluginIntegrationService>().GetConfigsDirectoryPath();
            configPath = Path.Combine(configurationDirectory, ConfigName);
        }

        /// <summary>
        /// The null-conditional catches two cases: a missing offline section, and a layout-4
        /// section without ConnectionSettings. Either returns false, as do read and parse errors,
        /// with configDto left as parsed.
        /// </summary>
        public bool TryLoad()
        {
            try
            {
                var text = File.ReadAllText(configPath);
                configDto = JsonConvert.DeserializeObject<ConfigVersion5Dto>(text);
                // need for migration
                if (this.OfflineCheckServiceConfig?.ConnectionSettings == null)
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
        /// Lazily created single instance. Migration 4 fills this same object.
        /// </summary>
        public static ConfigVersion5 Instance => instance ?? (instance = new ConfigVersion5());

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
        /// Differs from the OldConfigs type used by layouts 3 and 4.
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

        public int Version => 5;
    }

    /// <summary>
    /// Property names are the JSON keys. Renaming one breaks loading of existing files.
    /// </summary>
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
