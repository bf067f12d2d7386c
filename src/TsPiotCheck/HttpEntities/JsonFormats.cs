namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    /// <summary>
    /// Коллекция для форматов дат
    /// Далее все используемые форматы дат должны быть объявлены в этой коллекции.
    /// </summary>
    public static class JsonFormats
    {
        /// <summary>
        /// Java-style pattern, not a .NET format string.
        /// </summary>
        public const string DefaultDateFormat = "yyyy-MM-dd’T’HH:mm:ss.SSSz";
    }
}
