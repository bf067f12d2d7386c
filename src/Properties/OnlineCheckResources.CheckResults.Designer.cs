namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    internal partial class OnlineCheckResources {
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Коды маркировки товаров разрешены.
        /// </summary>
        internal static string CheckResult_Allowed {
            get {
                return ResourceManager.GetString("CheckResult_Allowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Коды маркировки товаров запрещены.
        /// </summary>
        internal static string CheckResult_Blocked {
            get {
                return ResourceManager.GetString("CheckResult_Blocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Возникли техничечские проблемы.
        /// </summary>
        internal static string CheckResult_RequestFailed {
            get {
                return ResourceManager.GetString("CheckResult_RequestFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка не производилась..
        /// </summary>
        internal static string CheckResult_WithoutCheck {
            get {
                return ResourceManager.GetString("CheckResult_WithoutCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Блокировка из-за превышения автономных продаж..
        /// </summary>
        internal static string Code_IsBlockedOffline {
            get {
                return ResourceManager.GetString("Code_IsBlockedOffline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цена не верна, скорректируйте цену ПВУ.
        /// </summary>
        internal static string Code_PriceIsNotCorrected_NoDelete {
            get {
                return ResourceManager.GetString("Code_PriceIsNotCorrected_NoDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сервис не отвечает.
        /// </summary>
        internal static string Error_ExternalTimeout {
            get {
                return ResourceManager.GetString("Error_ExternalTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сервис не отвечает.
        /// </summary>
        internal static string Error_InternalTimeout {
            get {
                return ResourceManager.GetString("Error_InternalTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Транзакционный сервис не подключен.
        /// </summary>
        internal static string Error_NotConnected {
            get {
                return ResourceManager.GetString("Error_NotConnected", resourceCulture);
            }
        }
    }
}
