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
    internal class OfflineCheckResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal OfflineCheckResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties.OfflineCheckResource" +
                            "s", typeof(OfflineCheckResources).Assembly);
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
        ///   Ищет локализованную строку, похожую на &quot;Коды маркировки товаров разрешены&quot;.
        /// </summary>
        internal static string CheckResult_Allowed {
            get {
                return ResourceManager.GetString("CheckResult_Allowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Коды маркировки товаров запрещены&quot;.
        /// </summary>
        internal static string CheckResult_Blocked {
            get {
                return ResourceManager.GetString("CheckResult_Blocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Проверка может быть произведена только после загрузки базы данных&quot;.
        /// </summary>
        internal static string CheckResult_RequestFailed {
            get {
                return ResourceManager.GetString("CheckResult_RequestFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пройдена..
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
        ///   Ищет локализованную строку, похожую на Продана.
        /// </summary>
        internal static string Code_IsSolded {
            get {
                return ResourceManager.GetString("Code_IsSolded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не задана база марок честного знака.
        /// </summary>
        internal static string Error_CisDbNotSet {
            get {
                return ResourceManager.GetString("Error_CisDbNotSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Задание базы марок честного знака из экспорта через меню разработчика является устаревшим функционалом.
        /// </summary>
        internal static string Error_ConfigDbLoadIsNotRequired {
            get {
                return ResourceManager.GetString("Error_ConfigDbLoadIsNotRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не задана база конфигурации.
        /// </summary>
        internal static string Error_ConfigDbNotSet {
            get {
                return ResourceManager.GetString("Error_ConfigDbNotSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка авторизации. Проверьте корректность введенных данных..
        /// </summary>
        internal static string Error_CredentialsError {
            get {
                return ResourceManager.GetString("Error_CredentialsError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на База марок честного знака отсутствует. Необходимо произвести загрузку базы марок честного знака..
        /// </summary>
        internal static string Error_DbLoadingRequired {
            get {
                return ResourceManager.GetString("Error_DbLoadingRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Локальный модуль не подключён или не запущен.
        /// </summary>
        internal static string Error_FailedRequestToLocalModule {
            get {
                return ResourceManager.GetString("Error_FailedRequestToLocalModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутренняя ошибка.
        /// </summary>
        internal static string Error_InternalError {
            get {
                return ResourceManager.GetString("Error_InternalError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутренняя ошибка сервиса проверки марок.
        /// </summary>
        internal static string Error_InternalServiceError {
            get {
                return ResourceManager.GetString("Error_InternalServiceError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка запроса. Необходимо задать только один параметр.
        /// </summary>
        internal static string Error_JustOneParamRequired {
            get {
                return ResourceManager.GetString("Error_JustOneParamRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на КПП должно содержать 9 цифр.
        /// </summary>
        internal static string Error_KppParamInvalid {
            get {
                return ResourceManager.GetString("Error_KppParamInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Марка не найдена. Проверьте правильность кода..
        /// </summary>
        internal static string Error_NotFound {
            get {
                return ResourceManager.GetString("Error_NotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Товар не продан.
        /// </summary>
        internal static string Error_NotSolded {
            get {
                return ResourceManager.GetString("Error_NotSolded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Некорректное значение.
        /// </summary>
        internal static string Error_ParamInvalid {
            get {
                return ResourceManager.GetString("Error_ParamInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отсутствует обязательное значение.
        /// </summary>
        internal static string Error_ParamRequired {
            get {
                return ResourceManager.GetString("Error_ParamRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка запроса. Неверный формат запроса..
        /// </summary>
        internal static string Error_QueryInvalid {
            get {
                return ResourceManager.GetString("Error_QueryInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Эмиссия КМ не найдена по ИНН/ОГРН и дате спроса..
        /// </summary>
        internal static string Error_Return {
            get {
                return ResourceManager.GetString("Error_Return", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на КМ не найден по ИНН продавца кому потребительская возвратка а так же по стране-реализации и дате спроса.
        /// </summary>
        internal static string Error_Sell {
            get {
                return ResourceManager.GetString("Error_Sell", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сервис не доступен..
        /// </summary>
        internal static string Error_ServiceUnavailable {
            get {
                return ResourceManager.GetString("Error_ServiceUnavailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на КМ был продан ранее.
        /// </summary>
        internal static string Error_Solded {
            get {
                return ResourceManager.GetString("Error_Solded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Некорректный статус товара.
        /// </summary>
        internal static string Error_StatusInvalid {
            get {
                return ResourceManager.GetString("Error_StatusInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка синхронизации.
        /// </summary>
        internal static string Error_SyncError {
            get {
                return ResourceManager.GetString("Error_SyncError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка авторизации. Токен invalid..
        /// </summary>
        internal static string Error_TokenInvalid {
            get {
                return ResourceManager.GetString("Error_TokenInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неавторизованно..
        /// </summary>
        internal static string Error_Unauthorized {
            get {
                return ResourceManager.GetString("Error_Unauthorized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка по локальным базам.
        /// </summary>
        internal static string OfflineCheck {
            get {
                return ResourceManager.GetString("OfflineCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка завершена успешно.
        /// </summary>
        internal static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
    }
}
