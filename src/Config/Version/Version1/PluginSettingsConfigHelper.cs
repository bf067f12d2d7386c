namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version.Version1
{
    /// <summary>
    /// Значения по умолчанию для параметров плагина, добавленных после исходной версии конфигурации.
    /// Используются при загрузке старых конфигов, где секция PluginSettingsConfig уже есть,
    /// но поле отсутствовало в момент сохранения файла.
    /// </summary>
    public static class PluginSettingsConfigHelper
    {
        /// <summary>
        /// Значение параметра StrictPriceCheck по умолчанию (задействован).
        /// </summary>
        public const bool DefaultStrictPriceCheck = true;

        /// <summary>
        /// Значение параметра EnabledPluginForDeliveryOrders по умолчанию (выключен).
        /// </summary>
        public const bool DefaultEnabledPluginForDeliveryOrders = false;

        /// <summary>
        /// Значение параметра ExpiredDaysLimit по умолчанию (90 дней).
        /// </summary>
        public const int DefaultExpiredDaysLimit = 90;

        /// <summary>
        /// Создаёт секцию PluginSettingsConfig со значениями по умолчанию
        /// для случая, когда секция отсутствует в конфигурационном файле.
        /// </summary>
        public static PluginSettingsConfig CreateDefault()
        {
            var pluginSettingsConfig = new PluginSettingsConfig
            {
                EnabledPluginForDeliveryOrders = DefaultEnabledPluginForDeliveryOrders,
                ExpiredDaysLimit = DefaultExpiredDaysLimit,
                StrictPriceCheck = DefaultStrictPriceCheck
            };
            return pluginSettingsConfig;
        }

        /// <summary>
        /// Проверяет, есть ли в секции PluginSettingsConfig значения, отсутствующие в файле
        /// из-за того, что они были добавлены после исходной версии конфигурации.
        /// </summary>
        public static bool HasMissingFields(ConfigVersion1Dto dto)
        {
            // A null dto reports nothing missing, so TryApplyMissingFields returns false and
            // changes nothing.
            if (dto == null)
                return false;

            // A missing section counts as missing fields and is replaced whole by CreateDefault.
            if (dto.PluginSettingsConfig == null)
                return true;

            // Only StrictPriceCheck is tested. Null means the field was absent from the file.
            var hasMissingStrictPriceCheck = dto.PluginSettingsConfig.StrictPriceCheck == null;
            return hasMissingStrictPriceCheck;
        }

        /// <summary>
        /// Применяет значения по умолчанию для полей, отсутствующих в конфигурации из-за более поздней версии.
        /// Возвращает true, если конфигурация была изменена.
        /// </summary>
        public static bool TryApplyMissingFields(ConfigVersion1Dto dto)
        {
            if (!HasMissingFields(dto))
                return false;

            if (dto.PluginSettingsConfig == null)
            {
                dto.PluginSettingsConfig = CreateDefault();
                return true;
            }

            // Only StrictPriceCheck is filled in (true by default); the other values of an
            // existing section stay as read.
            dto.PluginSettingsConfig.StrictPriceCheck = DefaultStrictPriceCheck;

            return true;
        }
    }
}
