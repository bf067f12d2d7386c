/*
 * Keeps the version-4 plugin settings as JSON in config.json under the plugin's config directory,
 * behind a lazily created singleton whose properties all read and write a private DTO. Compared
 * with version 3, this shape adds a PluginSettingsConfig section and drops the storage-service
 * section. TryLoad accepts a file only when PluginSettingsConfig is present. TrySave serializes
 * the DTO back to the same path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version
{
    /// <summary>
    /// Представляет конфигурацию плагина версии конфига 4.
    /// </summary>
    public class ConfigVersion4 : IEditableConfig
    {
        private const string ConfigName = "config.json";

        private readonly string configPath;

        /// <summary>
        /// Sections stay null until a load or a setter assigns them.
        /// </summary>
        private ConfigVersion4Dto configDto = new ConfigVersion4Dto();

        private static ConfigVersion4 instance;

        private ConfigVersion4()
        {
            // Resolved outside any try block, so a failure here surfaces from Instance rather than
            // from TryLoad.
            var configsDirectoryPath = ServiceProvider.GetService<IPluginIntegrationService>().GetConfigsDirectoryPath();

            configPath = Path.Combine(configsDirectoryPath, ConfigName);
        }

        /// <summary>
        /// Загружает конфигурацию.
        /// </summary>
        /// <returns>Признак успешной загрузки.</returns>
        public bool TryLoad()
        {
            try
            {
                var jsonContent = File.ReadAllText(configPath);
                // This DTO has no StorageServiceConfig member, so Json.NET skips that section from
                // an older file by default, and the next TrySave writes the file without it.
                configDto = JsonConvert.DeserializeObject<ConfigVersion4Dto>(jsonContent);

                // The presence of PluginSettingsConfig is the only test for version 4; the other
                // sections may be null and the result is still true. The parsed DTO is kept even
                // when this returns false.
                if (configDto.PluginSettingsConfig == null)
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Сохраняет измененную конфигурацию.
        /// </summary>
        /// <returns>Признак успешного сохранения.</returns>
        public bool TrySave()
        {
            try
            {
                // Serializes whatever the setters last assigned. No section is validated before
                // the file is overwritten.
                var configContent = JsonConvert.SerializeObject(configDto);
                File.WriteAllText(configPath, configContent);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Возвращает экземпляр класса <see cref="ConfigVersion4"/>.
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

        public int Version => 4;
    }

    [Serializable]
    internal class ConfigVersion4Dto
    {
        public Dictionary<Guid, string> GisMtTokens { get; set; }

        public CdnServiceConfig CdnServiceConfig { get; set; }

        public OnlineCheckServiceConfig OnlineCheckServiceConfig { get; set; }

        public OfflineCheckServiceConfig OfflineCheckServiceConfig { get; set; }

        public PluginSettingsConfig PluginSettingsConfig { get; set; }
    }
}
