namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
    /// <summary>
    /// Коллекция для форматов дат
    /// Далее все используемые форматы дат должны быть объявлены в этой коллекции.
    /// </summary>
    public static class JsonFormats
    {
        /// <summary>
        /// This pattern uses Java notation: SSS and the curly quotes are not .NET format
        /// specifiers.
        /// </summary>
        public const string DefaultDateFormat = "yyyy-MM-dd’T’HH:mm:ss.SSSz";
    }
}
