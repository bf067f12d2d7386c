namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class OnlineCheckResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal OnlineCheckResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties.OnlineCheckResources", typeof(OnlineCheckResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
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
        ///   Ищет локализованную строку, похожую на Пройдена.
        /// </summary>
        internal static string Code_IsAllowed {
            get {
                return ResourceManager.GetString("Code_IsAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не пройдена.
        /// </summary>
        internal static string Code_IsBlocked {
            get {
                return ResourceManager.GetString("Code_IsBlocked", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Просрочена.
        /// </summary>
        internal static string Code_IsExpired {
            get {
                return ResourceManager.GetString("Code_IsExpired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найдена в БД ЧЗ.
        /// </summary>
        internal static string Code_IsNotFound {
            get {
                return ResourceManager.GetString("Code_IsNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не реализуется.
        /// </summary>
        internal static string Code_IsNotRealizable {
            get {
                return ResourceManager.GetString("Code_IsNotRealizable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не введена в оборот.
        /// </summary>
        internal static string Code_IsNotUtilised {
            get {
                return ResourceManager.GetString("Code_IsNotUtilised", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не подтвержден статус товара.
        /// </summary>
        internal static string Code_IsNotVerified {
            get {
                return ResourceManager.GetString("Code_IsNotVerified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбыла из оборота.
        /// </summary>
        internal static string Code_IsSold {
            get {
                return ResourceManager.GetString("Code_IsSold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Цена не верна, скорректируйте цену ПВУ.
        /// </summary>
        internal static string Code_PriceIsNotCorrected {
            get {
                return ResourceManager.GetString("Code_PriceIsNotCorrected", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Вышел из строя.
        /// </summary>
        internal static string Error_EmergencyState {
            get {
                return ResourceManager.GetString("Error_EmergencyState", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Неверно указаны параметры запроса.
        /// </summary>
        internal static string Error_InvalidSettings {
            get {
                return ResourceManager.GetString("Error_InvalidSettings", resourceCulture);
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
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сервис недоступен..
        /// </summary>
        internal static string Error_ServiceUnavailable {
            get {
                return ResourceManager.GetString("Error_ServiceUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка в работе транзакционного сервиса.
        /// </summary>
        internal static string Error_TransgranError {
            get {
                return ResourceManager.GetString("Error_TransgranError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отсутствует доступ к сервису. Проверьте правильность введённых данных.
        /// </summary>
        internal static string Fatal_InvalidToken {
            get {
                return ResourceManager.GetString("Fatal_InvalidToken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статус по запросу к ФНС: {0}.
        /// </summary>
        internal static string Ogv_Fns {
            get {
                return ResourceManager.GetString("Ogv_Fns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статус по запросу к ФТС: {0}.
        /// </summary>
        internal static string Ogv_Fts {
            get {
                return ResourceManager.GetString("Ogv_Fts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статус по запросу к МВД: {0}.
        /// </summary>
        internal static string Ogv_Mvd {
            get {
                return ResourceManager.GetString("Ogv_Mvd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статус по запросу к Роспотребнадзору: {0}.
        /// </summary>
        internal static string Ogv_Rar {
            get {
                return ResourceManager.GetString("Ogv_Rar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статус по запросу к Росаккредитации: {0}.
        /// </summary>
        internal static string Ogv_Rpn {
            get {
                return ResourceManager.GetString("Ogv_Rpn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статус по запросу к Росалкогольрегулированию: {0}.
        /// </summary>
        internal static string Ogv_Rshn {
            get {
                return ResourceManager.GetString("Ogv_Rshn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Статус по запросу к Росздравнадзору: {0}.
        /// </summary>
        internal static string Ogv_Rzn {
            get {
                return ResourceManager.GetString("Ogv_Rzn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на OK.
        /// </summary>
        internal static string SuccessResponse {
            get {
                return ResourceManager.GetString("SuccessResponse", resourceCulture);
            }
        }
    }
}
