namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.HttpEntities
{
    /// <summary>
    /// Модель-контейнер для JSON-формата даты
    /// </summary>
    public static class JsonFormats
    {
        /// <summary>
        /// Формат даты в JSON-объекте
        /// </summary>
        public const string DefaultDateFormat = "yyyy-MM-dd’T’HH:mm:ss.SSSz";
    }
}
