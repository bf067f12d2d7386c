/*
 * Holds the version-3 plugin settings as JSON in config.json in the plugin's config directory,
 * behind a lazily created singleton. All of its properties delegate to a private DTO. TryLoad
 * treats the file as version 3 only when it has an offline-check section, and TrySave writes the
 * DTO back over the same file. The migration from version 2 assigns into this same singleton, so
 * its result and a later TryLoad share one object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version
{
    /// <summary>
    /// Представляет конфигурацию плагина версии конфига 3.
    /// </summary>
    public class ConfigVersion3 : IEditableConfig
    {
        private const string ConfigName = "config.json";

        /// <summary>
        /// Built from the same directory and file name as the other JSON versions, so all of them
        /// read and write one file.
        /// </summary>
        private readonly string configPath;

        private ConfigVersion3Dto configDto = new ConfigVersion3Dto();

        private static ConfigVersion3 instance;

        private ConfigVersion3()
        {
            // Resolved outside any try block; a failure here propagates from the first access to
            // Instance.
            var configsDirectoryPath = ServiceProvider.GetService<IPluginIntegrationService>().GetConfigsDirectoryPath();

            configPath = Path.Combine(configsDirectoryPath, ConfigName);
        }

        /// <summary>
        /// Загружает конфигурацию
        /// </summary>
        /// <returns>True если загрузка прошла успешно</returns>
        public bool TryLoad()
        {
            try
            {
                var jsonContent = File.ReadAllText(configPath);
                // configDto is replaced before the check below, so even when TryLoad returns false
                // the properties expose what was parsed.
                configDto = JsonConvert.DeserializeObject<ConfigVersion3Dto>(jsonContent);

                // A missing or null offline-check section marks the file as not version 3. For
                // example, {"GisMtTokens":{}} parses but returns false.
                if (configDto.OfflineCheckServiceConfig == null)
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
        /// Сохраняет измененную конфигурацию
        /// </summary>
        /// <returns>True если сохранение прошло успешно</returns>
        public bool TrySave()
        {
            try
            {
                // Serializes only the five DTO sections. Setters modify the DTO directly, so
                // nothing else has to happen before saving.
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
        /// Возвращает экземпляр класса <see cref="ConfigVersion3"/>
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

        public OfflineCheckServiceConfig OfflineCheckServiceConfig
        {
            get => configDto.OfflineCheckServiceConfig;
            set => configDto.OfflineCheckServiceConfig = value;
        }

        public StorageServiceConfig StorageServiceConfig
        {
            get => configDto.StorageServiceConfig;
            set => configDto.StorageServiceConfig = value;
        }

        public int Version => 3;
    }

    [Serializable]
    internal class ConfigVersion3Dto
    {
        public Dictionary<Guid, string> GisMtTokens { get; set; }

        public CdnServiceConfig CdnServiceConfig { get; set; }

        public OnlineCheckServiceConfig OnlineCheckServiceConfig { get; set; }

        public OfflineCheckServiceConfig OfflineCheckServiceConfig { get; set; }

        public StorageServiceConfig StorageServiceConfig { get; set; }
    }
}
