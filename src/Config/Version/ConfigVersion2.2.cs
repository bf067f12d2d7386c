/*
 * Stores the version-2 plugin settings as JSON in config.json inside the plugin's config
 * directory, through a lazily created singleton. Every public property reads and writes the
 * private DTO. TryLoad therefore changes what the properties return, and TrySave writes back
 * whatever they currently hold. The DTO is the exact shape serialized to and from the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version
{
    /// <summary>
    /// Представляет конфигурацию плагина версии конфига 2.
    /// </summary>
    public class ConfigVersion2 : IEditableConfig
    {
        private const string ConfigName = "config.json";

        private readonly string configPath;

        /// <summary>
        /// Starts with every section null, so until a TryLoad succeeds the properties return null.
        /// </summary>
        private ConfigVersion2Dto configDto = new ConfigVersion2Dto();

        private static ConfigVersion2 instance;

        private ConfigVersion2()
        {
            // This runs outside any try block, so a failure to resolve the directory surfaces on
            // the first access to Instance instead of as a false result.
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
                // No section is checked, so any JSON that parses counts as success. Json.NET
                // ignores members the DTO lacks by default, so a file written by a later version
                // also loads here.
                configDto = JsonConvert.DeserializeObject<ConfigVersion2Dto>(jsonContent);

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
                // With Json.NET's default settings, sections that are still null are written as
                // JSON nulls. The whole file is then overwritten with this text.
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
        /// Возвращает экземпляр класса <see cref="ConfigVersion2"/>
        /// </summary>
        public static ConfigVersion2 Instance => instance ?? (instance = new ConfigVersion2());

        /// <summary>
        /// Each property passes straight through to configDto, so a setter change is picked up by
        /// the next TrySave without any copy step.
        /// </summary>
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

        public int Version => 2;
    }

    [Serializable]
    internal class ConfigVersion2Dto
    {
        public Dictionary<Guid, string> GisMtTokens { get; set; }

        public CdnServiceConfig CdnServiceConfig { get; set; }

        public OnlineCheckServiceConfig OnlineCheckServiceConfig { get; set; }

        public OfflineCheckServiceConfig OfflineCheckServiceConfig { get; set; }

        public StorageServiceConfig StorageServiceConfig { get; set; }
    }
}
