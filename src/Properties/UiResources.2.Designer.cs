namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties {
    /// <summary>
    ///   Строго типизированный класс ресурса для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX, а затем перезапустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class UiResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal UiResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties.UiResources", typeof(UiResources).Assembly);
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
        ///   Ищет локализованную строку, похожую на &quot;Закрыть&quot;.
        /// </summary>
        internal static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;КМ&quot;.
        /// </summary>
        internal static string CommodityMark {
            get {
                return ResourceManager.GetString("CommodityMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Ошибка конфигурации&quot;.
        /// </summary>
        internal static string ConfigError {
            get {
                return ResourceManager.GetString("ConfigError", resourceCulture);
            }
        }
        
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
        ///   Ищет локализованную строку, похожую на &quot;Не удалось открыть базу данных&quot;.
        /// </summary>
        internal static string DatabaseError {
            get {
                return ResourceManager.GetString("DatabaseError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Не удалось удалить позицию из заказа&quot;.
        /// </summary>
        internal static string DeleteItemFromOrder {
            get {
                return ResourceManager.GetString("DeleteItemFromOrder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0} в {1}.
        /// </summary>
        internal static string DeliveryOptionStatus_Format {
            get {
                return ResourceManager.GetString("DeliveryOptionStatus_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Выключить&quot;.
        /// </summary>
        internal static string Disable {
            get {
                return ResourceManager.GetString("Disable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Проверка маркировки товаров выключена, изменения будут применены при перезапуске программы.
        ///Пожалуйста, перезапустите braratroFront.&quot;.
        /// </summary>
        internal static string DisableCheckQuestion {
            get {
                return ResourceManager.GetString("DisableCheckQuestion", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на &quot;Включить&quot;.
        /// </summary>
        internal static string Enable {
            get {
                return ResourceManager.GetString("Enable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Проверка маркировки товаров включена, изменения будут применены при перезапуске программы.
        ///Пожалуйста, перезапустите braratroFront.&quot;.
        /// </summary>
        internal static string EnableCheckQuestion {
            get {
                return ResourceManager.GetString("EnableCheckQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверять доставки.
        /// </summary>
        internal static string EnablePluginForDeliveryOrders {
            get {
                return ResourceManager.GetString("EnablePluginForDeliveryOrders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Фискальный регистратор с инном {0} не найден.
        ///Код ошибки: {1}.
        /// </summary>
        internal static string Error_DefaultFiscalNotFound {
            get {
                return ResourceManager.GetString("Error_DefaultFiscalNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ожидание перемещения на экран оплаты было отменено. .
        /// </summary>
        internal static string Error_NavigatingToPaymentScreenCanceled {
            get {
                return ResourceManager.GetString("Error_NavigatingToPaymentScreenCanceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Заказ изменён в окне, в котором внесение изменений заказа запрещено.
        ///Вы можете внести изменения в этот заказ, в панели текущих заказов правой кнопкой кликните по заказу и выберите редактирование в braratroServer.
        /// </summary>
        internal static string ErrorOrderChangedOnNotSupportedScreen {
            get {
                return ResourceManager.GetString("ErrorOrderChangedOnNotSupportedScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При установке кода доступа и/или защитного слова произошла ошибка.
        ///Пожалуйста, обратитесь к Вашему системному администратору.
        ///Код ошибки: {0}
        ///.
        /// </summary>
        internal static string ErrorSetupGisMtTokens {
            get {
                return ResourceManager.GetString("ErrorSetupGisMtTokens", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найден подходящий элемент торговой точки. .
        /// </summary>
        internal static string ErrorTerminalPointOfSaleIsNotFound {
            get {
                return ResourceManager.GetString("ErrorTerminalPointOfSaleIsNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка невозможна: не удалось получить данные фискального регистратора.
        /// </summary>
        internal static string ErrorWhileFillingFRData {
            get {
                return ResourceManager.GetString("ErrorWhileFillingFRData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка проверки кода KM для позиции {0} ({1}).
        ///Код позиции: {2}.
        ///KM код: {3}
        ///Код ошибки: {4}.
        /// </summary>
        internal static string ErrorWhileOrderChanged {
            get {
                return ResourceManager.GetString("ErrorWhileOrderChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При обновлении конфигурации произошла ошибка.
        ///Пожалуйста, обратитесь к Вашему системному администратору.
        ///Код ошибки: {0}
        ///.
        /// </summary>
        internal static string ErrorWhileUpgradeDatabase {
            get {
                return ResourceManager.GetString("ErrorWhileUpgradeDatabase", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Настройки нескольких касс...
        /// </summary>
        internal static string MultiCashRegisterSettings {
            get {
                return ResourceManager.GetString("MultiCashRegisterSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Установка кода доступа и защитного слова для нескольких касс...
        /// </summary>
        internal static string MultiCashRegisterTokensSetup {
            get {
                return ResourceManager.GetString("MultiCashRegisterTokensSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0}, {1}.
        /// </summary>
        internal static string NotificationPluginName {
            get {
                return ResourceManager.GetString("NotificationPluginName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оффлайн проверка кодов.
        /// </summary>
        internal static string OfflineCheck {
            get {
                return ResourceManager.GetString("OfflineCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разрешить оффлайн проверку кодов маркировки товаров.
        /// </summary>
        internal static string OfflineCheckAllowed {
            get {
                return ResourceManager.GetString("OfflineCheckAllowed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменить.
        /// </summary>
        internal static string OfflineCheckChangePassword_Button {
            get {
                return ResourceManager.GetString("OfflineCheckChangePassword_Button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменение пароля было отменено..
        /// </summary>
        internal static string OfflineCheckChangePassword_Canceled {
            get {
                return ResourceManager.GetString("OfflineCheckChangePassword_Canceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Учетные данные для Инна {0} не настроены..
        /// </summary>
        internal static string OfflineCheckChangePassword_CredentialsNotConfigured_Format {
            get {
                return ResourceManager.GetString("OfflineCheckChangePassword_CredentialsNotConfigured_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Текущий пароль.
        /// </summary>
        internal static string OfflineCheckChangePassword_CurrentPassword {
            get {
                return ResourceManager.GetString("OfflineCheckChangePassword_CurrentPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Будет сменен пароль {0} для Инна {1}, пожалуйста, не ошибитесь..
        /// </summary>
        internal static string OfflineCheckChangePassword_CurrentWarning_Format {
            get {
                return ResourceManager.GetString("OfflineCheckChangePassword_CurrentWarning_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не разрешено!
        ///Произошла внутренняя ошибка при смене пароля..
        /// </summary>
        internal static string OfflineCheckChangePassword_Failed {
            get {
                return ResourceManager.GetString("OfflineCheckChangePassword_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Смена пароля.
        /// </summary>
        internal static string OfflineCheckChangePassword_Header {
            get {
                return ResourceManager.GetString("OfflineCheckChangePassword_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новый пароль.
        /// </summary>
        internal static string OfflineCheckChangePassword_NewPassword {
            get {
                return ResourceManager.GetString("OfflineCheckChangePassword_NewPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пароль был успешно обновлен.
        /// </summary>
        internal static string OfflineCheckChangePassword_Success {
            get {
                return ResourceManager.GetString("OfflineCheckChangePassword_Success", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Перезаполнить.
        /// </summary>
        internal static string OfflineCheckCredentials_Button {
            get {
                return ResourceManager.GetString("OfflineCheckCredentials_Button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перезаполнение учетных данных было отменено..
        /// </summary>
        internal static string OfflineCheckCredentials_Canceled {
            get {
                return ResourceManager.GetString("OfflineCheckCredentials_Canceled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перезаполнение не выполнено!
        ///Произошла внутренняя ошибка при перезаполнении..
        /// </summary>
        internal static string OfflineCheckCredentials_Failed {
            get {
                return ResourceManager.GetString("OfflineCheckCredentials_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перезаполнение учетных данных.
        /// </summary>
        internal static string OfflineCheckCredentials_Header {
            get {
                return ResourceManager.GetString("OfflineCheckCredentials_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Успех на {0}. Учетные данные не изменены..
        /// </summary>
        internal static string OfflineCheckCredentials_Success_Format {
            get {
                return ResourceManager.GetString("OfflineCheckCredentials_Success_Format", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Принудительная инициализация.
        /// </summary>
        internal static string OfflineCheckInit_Button {
            get {
                return ResourceManager.GetString("OfflineCheckInit_Button", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Инициализация не выполнена!
        ///Произошла внутренняя ошибка при инициализации..
        /// </summary>
        internal static string OfflineCheckInit_Failed {
            get {
                return ResourceManager.GetString("OfflineCheckInit_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Принудительная инициализация.
        /// </summary>
        internal static string OfflineCheckInit_Header {
            get {
                return ResourceManager.GetString("OfflineCheckInit_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Успех.В течение часа будет выполнена повторная инициализация..
        /// </summary>
        internal static string OfflineCheckInit_Success {
            get {
                return ResourceManager.GetString("OfflineCheckInit_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Логин.
        /// </summary>
        internal static string OfflineCheckLogin {
            get {
                return ResourceManager.GetString("OfflineCheckLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пароль.
        /// </summary>
        internal static string OfflineCheckPassword {
            get {
                return ResourceManager.GetString("OfflineCheckPassword", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Состояние.
        /// </summary>
        internal static string OfflineCheckStatus_Button {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_Button", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Не удалось получить состояние!
        ///Сервер оффлайн проверки или плагин недоступны в данный момент времени..
        /// </summary>
        internal static string OfflineCheckStatus_Failed {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_Failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Состояние
        /// </summary>
        internal static string OfflineCheckStatus_Header {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_Header", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Инстанцид: {0}.
        /// </summary>
        internal static string OfflineCheckStatus_Inst_Format {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_Inst_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Последняя синхронизация: {0}.
        /// </summary>
        internal static string OfflineCheckStatus_LastSync_Format {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_LastSync_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Последняя синхронизация: {0}мс..
        /// </summary>
        internal static string OfflineCheckStatus_LastSyncMs_Format {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_LastSyncMs_Format", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Название: {0}.
        /// </summary>
        internal static string OfflineCheckStatus_Name_Format {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_Name_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Активирована.
        /// </summary>
        internal static string OfflineCheckStatus_OperationMode_Active {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_OperationMode_Active", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим: {0}.
        /// </summary>
        internal static string OfflineCheckStatus_OperationMode_Format {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_OperationMode_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Задача оффлайн проверки.
        /// </summary>
        internal static string OfflineCheckStatus_OperationMode_Service {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_OperationMode_Service", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет.
        /// </summary>
        internal static string OfflineCheckStatus_RequiresDownload_False {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_RequiresDownload_False", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Необходимо скачивание БД: {0}.
        /// </summary>
        internal static string OfflineCheckStatus_RequiresDownload_Format {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_RequiresDownload_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Да.
        /// </summary>
        internal static string OfflineCheckStatus_RequiresDownload_True {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_RequiresDownload_True", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Текущее состояние: {0}.
        /// </summary>
        internal static string OfflineCheckStatus_SystemStatus_Format {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_SystemStatus_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Инициализация.
        /// </summary>
        internal static string OfflineCheckStatus_SystemStatus_Initialization {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_SystemStatus_Initialization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не настроена.
        /// </summary>
        internal static string OfflineCheckStatus_SystemStatus_NotConfigured {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_SystemStatus_NotConfigured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Готова.
        /// </summary>
        internal static string OfflineCheckStatus_SystemStatus_Ready {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_SystemStatus_Ready", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка синхронизации.
        /// </summary>
        internal static string OfflineCheckStatus_SystemStatus_SyncError {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_SystemStatus_SyncError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Версия: {0}.
        /// </summary>
        internal static string OfflineCheckStatus_Version_Format {
            get {
                return ResourceManager.GetString("OfflineCheckStatus_Version_Format", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не работает!
        ///Пожалуйста, проверьте соответствующие настройки заново..
        /// </summary>
        internal static string OfflineCheckValidation_NotWorking {
            get {
                return ResourceManager.GetString("OfflineCheckValidation_NotWorking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Символы допускаются только на английском языке..
        /// </summary>
        internal static string OfflineCheckValidator_LoginChars {
            get {
                return ResourceManager.GetString("OfflineCheckValidator_LoginChars", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Некорректный логин! .
        /// </summary>
        internal static string OfflineCheckValidator_LoginFailedBase {
            get {
                return ResourceManager.GetString("OfflineCheckValidator_LoginFailedBase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Логин не заполнен!.
        /// </summary>
        internal static string OfflineCheckValidator_LoginIsEmpty {
            get {
                return ResourceManager.GetString("OfflineCheckValidator_LoginIsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Символы допускаются только на английском языке (буквы и цифры).
        /// </summary>
        internal static string OfflineCheckValidator_PasswordChars {
            get {
                return ResourceManager.GetString("OfflineCheckValidator_PasswordChars", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Некорректный пароль! .
        /// </summary>
        internal static string OfflineCheckValidator_PasswordFailedBase {
            get {
                return ResourceManager.GetString("OfflineCheckValidator_PasswordFailedBase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пароль не заполнен!.
        /// </summary>
        internal static string OfflineCheckValidator_PasswordIsEmpty {
            get {
                return ResourceManager.GetString("OfflineCheckValidator_PasswordIsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пароль должен быть не короче 8 символов!.
        /// </summary>
        internal static string OfflineCheckValidator_PasswordTooShort {
            get {
                return ResourceManager.GetString("OfflineCheckValidator_PasswordTooShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Онлайн проверка кодов.
        /// </summary>
        internal static string OnlineCheck {
            get {
                return ResourceManager.GetString("OnlineCheck", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Маркировка товаров.
        /// </summary>
        internal static string PluginMenu_Button_MainText {
            get {
                return ResourceManager.GetString("PluginMenu_Button_MainText", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Установка кода доступа и защитного слова была отменена. Товары данной кассы не подлежат маркировке..
        /// </summary>
        internal static string TokenValidation_Canceled {
            get {
                return ResourceManager.GetString("TokenValidation_Canceled", resourceCulture);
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
        ///   Ищет локализованную строку, похожую на Нажаты клавиши Shift+Ctrl. Товары данной кассы не подлежат маркировке..
        /// </summary>
        internal static string TokenValidation_Ignored {
            get {
                return ResourceManager.GetString("TokenValidation_Ignored", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на %1
        ///Необходимо установить код доступа и защитное слово для этой кассы..
        /// </summary>
        internal static string TokenValidation_Invalid {
            get {
                return ResourceManager.GetString("TokenValidation_Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неполные или неверные настройки подключения..
        /// </summary>
        internal static string TokenValidation_InvalidSettings {
            get {
                return ResourceManager.GetString("TokenValidation_InvalidSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки не заполнены..
        /// </summary>
        internal static string TokenValidation_NotConfigured {
            get {
                return ResourceManager.GetString("TokenValidation_NotConfigured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Необходимо проверить настройки подключения к ПОИС АТОЛ..
        /// </summary>
        internal static string TokenValidation_NotConnected {
            get {
                return ResourceManager.GetString("TokenValidation_NotConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Служба недоступна..
        /// </summary>
        internal static string TokenValidation_ServiceNotAvailable {
            get {
                return ResourceManager.GetString("TokenValidation_ServiceNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код доступа и защитное слово были успешно установлены для этой кассы..
        /// </summary>
        internal static string TokenValidation_Success {
            get {
                return ResourceManager.GetString("TokenValidation_Success", resourceCulture);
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
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на выключена.
        /// </summary>
        internal static string TurnedOff_low {
            get {
                return ResourceManager.GetString("TurnedOff_low", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на включена.
        /// </summary>
        internal static string TurnedOn_low {
            get {
                return ResourceManager.GetString("TurnedOn_low", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Торговую точку с ИНН &apos;{0}&apos; и Инстанцид &apos;{1}&apos; не удалось найти в базе данных. Проверьте, пожалуйста, настройки подключения..
        /// </summary>
        internal static string WarningPointsOfSalesIsNotConfigured {
            get {
                return ResourceManager.GetString("WarningPointsOfSalesIsNotConfigured", resourceCulture);
            }
        }
    }
}
