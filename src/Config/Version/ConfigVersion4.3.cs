namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Newtonsoft.Json;
    using OnlineMarkingVerificationPlugin.Services;

    /// <summary>
    /// Layout 4 drops StorageServiceConfig and adds PluginSettingsConfig. A storage section left in
    /// an older file is ignored on load and disappears on the next save.
    /// </summary>
    public class ConfigVersion4 : IEditableConfig
    {
        private const string ConfigName = "config.json";
        private readonly string configPath;

        private static ConfigVersion4 instance;

        private ConfigVersion4Dto configDto = new ConfigVersion4Dto();

        private ConfigVersion4()
        {
            var configurationDirectory = ServiceProvider.GetService<IPluginIntegrationService>().GetConfigsDirectoryPath();
            configPath = Path.Combine(configurationDirectory, ConfigName);
        }

        /// <summary>
        /// A null PluginSettingsConfig marks a layout-3 file, so the file is not accepted as layout
        /// 4. Read or parse errors also give false, and configDto keeps whatever was parsed.
        /// </summary>
        public bool TryLoad()
        {
            try
            {
                var text = File.ReadAllText(configPath);
                configDto = JsonConvert.DeserializeObject<ConfigVersion4Dto>(text);
                // need for migration
                if (this.PluginSettingsConfig == null)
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
        /// Built on first access, and the config directory is resolved at that point.
        /// </summary>
        public static ConfigVersion4 Instance => instance ?? (instance = new ConfigVersion4());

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

        public int Version => 4;
    }

    /// <summary>
    /// Property names are the JSON keys. Renaming one makes existing files load that section as
    /// null.
    /// </summary>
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
