/*
 * Reads and writes config.json in the plugin's configs directory as the version-1 configuration,
 * and shares it through one lazily created instance. The constructor fills in defaults. TryLoad
 * replaces them only when the file parses and has a TsPiotCheckConfig section, and TrySave writes
 * the current data back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version.Version1
{
    internal class ConfigVersion1 : IEditableConfig, IVersionConfig
    {
        private const string ConfigName = "config.json";
        private const int DefaultTotalTimeout = 1800;
        private const int DefaultExpiredDaysLimit = 90;
        private const bool DefaultEnabledPluginForDeliveryOrders = false;

        private readonly string configPath;

        private static ConfigVersion1 instance;

        private ConfigVersion1Dto configDto;

        /// <summary>
        /// Defaults are no connection settings, a total timeout of 1800, delivery orders disabled
        /// and an expired-days limit of 90; StrictPriceCheck stays null.
        /// </summary>
        private ConfigVersion1()
        {
            var configsDirectoryPath = ServiceProvider.GetService<IPluginIntegrationService>().GetConfigsDirectoryPath();

            configPath = Path.Combine(configsDirectoryPath, ConfigName);

            var connectionSettings = new Dictionary<Guid, TsPiotConnectionSettings>();

            configDto = new ConfigVersion1Dto
            {
                TsPiotCheckConfig = new TsPiotCheckConfig
                {
                    ConnectionSettings = connectionSettings,
                    TotalTimeout = DefaultTotalTimeout,
                },
                PluginSettingsConfig = new PluginSettingsConfig
                {
                    EnabledPluginForDeliveryOrders = DefaultEnabledPluginForDeliveryOrders,
                    ExpiredDaysLimit = DefaultExpiredDaysLimit,
                }
            };
        }

        public bool TryLoad()
        {
            try
            {
                var newDto = JsonConvert.DeserializeObject<ConfigVersion1Dto>(File.ReadAllText(configPath));

                // A file without the TsPiotCheckConfig section is rejected and the previous data
                // is kept; PluginSettingsConfig is not checked and may come back null.
                if (newDto.TsPiotCheckConfig == null)
                {
                    return false;
                }

                configDto = newDto;
                return true;
            }
            catch (Exception)
            {
                // A missing file, invalid JSON, or a file holding only null (which makes newDto
                // null and throws on the check above) all end here as false.
                return false;
            }
        }

        public bool TrySave()
        {
            try
            {
                var jsonString = ConfigSerializationHelper.JsonSerialize(configDto);
                File.WriteAllText(configPath, jsonString);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public TsPiotCheckConfig TsPiotCheckConfig => configDto.TsPiotCheckConfig;

        public PluginSettingsConfig PluginSettingsConfig => configDto.PluginSettingsConfig;

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public static ConfigVersion1 Instance => instance ?? (instance = new ConfigVersion1());

        /// <summary>
        /// ConfigService tries the registered versions from the highest Version down.
        /// </summary>
        public int Version => 1;
    }
}
