namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    internal partial class LocalCheckResources {
        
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
    }
}
