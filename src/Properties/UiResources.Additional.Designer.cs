namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties {
    /// <summary>
    ///   Строго типизированный класс ресурса для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX, а затем перезапустите ResGen
    // с параметром /str или перестройте свой проект VS.
    internal partial class UiResources {
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Создан новый файл настроек.&quot;.
        /// </summary>
        internal static string ConfigurationFileCreateNew {
            get {
                return ResourceManager.GetString("ConfigurationFileCreateNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка сохранения файла конфигурации!.
        /// </summary>
        internal static string ConfigurationFileSaveError {
            get {
                return ResourceManager.GetString("ConfigurationFileSaveError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сбой проверки товаров открытых заказов.
        ///Код ошибки: {0}.
        /// </summary>
        internal static string DuplicatesCheck_OpenOrders_Failed_Format {
            get {
                return ResourceManager.GetString("DuplicatesCheck_OpenOrders_Failed_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Повторный код KM &apos;{0}&apos; в открытом заказе от {1} с номером {2} ({3}).
        ///В таблице заказов у этого заказа в колонке &apos;Список KM&apos; записан код &apos;{4}&apos;.
        /// </summary>
        internal static string DuplicatesCheck_OpenOrders_Item {
            get {
                return ResourceManager.GetString("DuplicatesCheck_OpenOrders_Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Повторный код KM &apos;{0}&apos; в заказе от {1} с номером {2} ({3}).
        ///В таблице заказов у этого заказа в колонке &apos;Список KM&apos; записан код &apos;{4}&apos;.
        /// </summary>
        internal static string DuplicatesCheck_Order {
            get {
                return ResourceManager.GetString("DuplicatesCheck_Order", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сбой проверки товаров заказа.
        ///Код ошибки: {0}.
        /// </summary>
        internal static string DuplicatesCheck_Order_Failed_Format {
            get {
                return ResourceManager.GetString("DuplicatesCheck_Order_Failed_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Таймаут: {0} сек..
        /// </summary>
        internal static string KktInfo_CodesCheckTimeout_Format {
            get {
                return ResourceManager.GetString("KktInfo_CodesCheckTimeout_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Серийный номер ФН: {0}.
        /// </summary>
        internal static string KktInfo_FnSerial_Format {
            get {
                return ResourceManager.GetString("KktInfo_FnSerial_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ИНН ККТ: {0}.
        /// </summary>
        internal static string KktInfo_KktInn_Format {
            get {
                return ResourceManager.GetString("KktInfo_KktInn_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Серийный номер ККТ: {0}.
        /// </summary>
        internal static string KktInfo_KktSerial_Format {
            get {
                return ResourceManager.GetString("KktInfo_KktSerial_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код ККТ, присвоенный ПОИС АТОЛ: {0}.
        /// </summary>
        internal static string KktInfo_TsPiotId_Format {
            get {
                return ResourceManager.GetString("KktInfo_TsPiotId_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0} для {1}.
        /// </summary>
        internal static string ModifierForProduct_Format {
            get {
                return ResourceManager.GetString("ModifierForProduct_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключения....
        /// </summary>
        internal static string OfflineCheckConnectionSettings_Button {
            get {
                return ResourceManager.GetString("OfflineCheckConnectionSettings_Button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Адрес.
        /// </summary>
        internal static string OfflineCheckHost {
            get {
                return ResourceManager.GetString("OfflineCheckHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порт.
        /// </summary>
        internal static string OfflineCheckPort {
            get {
                return ResourceManager.GetString("OfflineCheckPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Версия БД: {0}.
        /// </summary>
        internal static string OfflineCheckStatus_DbVersion_Format {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_DbVersion_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дополнительная информация:
        ///{0}.
        /// </summary>
        internal static string OfflineCheckStatus_ExtraInfo_Format {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_ExtraInfo_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ИНН: {0}.
        /// </summary>
        internal static string OfflineCheckStatus_Inn_Format {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_Inn_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Последнее обновление: {0}.
        /// </summary>
        internal static string OfflineCheckStatus_LastUpdate_Format {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_LastUpdate_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Последнее обновление: {0}мс..
        /// </summary>
        internal static string OfflineCheckStatus_LastUpdateMs_Format {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_LastUpdateMs_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сервисный URL: {0}.
        /// </summary>
        internal static string OfflineCheckStatus_ServiceUrl_Format {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_ServiceUrl_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В плане.
        /// </summary>
        internal static string OrderStatus_Bill {
            get {
                return ResourceManager.GetString("OrderStatus_Bill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Закрыт.
        /// </summary>
        internal static string OrderStatus_Closed {
            get {
                return ResourceManager.GetString("OrderStatus_Closed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удален.
        /// </summary>
        internal static string OrderStatus_Deleted {
            get {
                return ResourceManager.GetString("OrderStatus_Deleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новый.
        /// </summary>
        internal static string OrderStatus_New {
            get {
                return ResourceManager.GetString("OrderStatus_New", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка.
        /// </summary>
        internal static string PluginMenu_TsPiot {
            get {
                return ResourceManager.GetString("PluginMenu_TsPiot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Подключение к ПОИС АТОЛ....
        /// </summary>
        internal static string PluginMenu_TsPiot_ConnectionSettings {
            get {
                return ResourceManager.GetString("PluginMenu_TsPiot_ConnectionSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Информация о ККТ....
        /// </summary>
        internal static string PluginMenu_TsPiot_KktInfo {
            get {
                return ResourceManager.GetString("PluginMenu_TsPiot_KktInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0} ({1}).
        /// </summary>
        internal static string Product_Format {
            get {
                return ResourceManager.GetString("Product_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрать кассу....
        /// </summary>
        internal static string SelectCashRegister {
            get {
                return ResourceManager.GetString("SelectCashRegister", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В Вашей конфигурации не настроено ни одной кассы с НДС для ЮЛ, равном 20%. Товары данной кассы не подлежат маркировке..
        /// </summary>
        internal static string TokenValidation_CashRegisterNotFound {
            get {
                return ResourceManager.GetString("TokenValidation_CashRegisterNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Установка настроек подключения к ПОИС АТОЛ была отменена..
        /// </summary>
        internal static string TsPiot_Connection_Canceled {
            get {
                return ResourceManager.GetString("TsPiot_Connection_Canceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ПОИС АТОЛ.
        /// </summary>
        internal static string TsPiot_Connection_Header {
            get {
                return ResourceManager.GetString("TsPiot_Connection_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Адрес.
        /// </summary>
        internal static string TsPiot_Connection_Host {
            get {
                return ResourceManager.GetString("TsPiot_Connection_Host", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порт.
        /// </summary>
        internal static string TsPiot_Connection_Port {
            get {
                return ResourceManager.GetString("TsPiot_Connection_Port", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка получения информации о ККТ.
        ///Код ошибки: {0}..
        /// </summary>
        internal static string TsPiot_KktInfo_Failed_Format {
            get {
                return ResourceManager.GetString("TsPiot_KktInfo_Failed_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Необходимо проверить настройки подключения к ПОИС АТОЛ.
        ///Код ошибки: {0}..
        /// </summary>
        internal static string TsPiot_KktInfo_NotConfigured_Format {
            get {
                return ResourceManager.GetString("TsPiot_KktInfo_NotConfigured_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка маркировки товаров..
        /// </summary>
        internal static string TsPiotCheck {
            get {
                return ResourceManager.GetString("TsPiotCheck", resourceCulture);
            }
        }
    }
}
