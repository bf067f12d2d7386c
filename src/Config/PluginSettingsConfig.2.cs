using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    /// <summary>
    /// Конфиг настроек плагина
    /// </summary>
    [Serializable]
    public class PluginSettingsConfig
    {
        /// <summary>
        /// Лимит на количество дней, прошедших с момента генерации кодов маркировки
        /// </summary>
        public int ExpiredDaysLimit { get; set; }
        
        /// <summary>
        /// Включен ли плагин для заказов доставки
        /// </summary>
        public bool EnabledPluginForDeliveryOrders { get; set; }
    }
}
