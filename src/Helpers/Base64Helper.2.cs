using System;
using System.Text;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    /// <summary>
    /// Расширения для работы с Base64-кодировкой.
    /// </summary>
    public static class Base64Helper
    {
        /// <summary>
        /// Закодировать строку в Base64-кодировке.
        /// </summary>
        /// <param name="textString">Строка.</param>
        /// <returns>Закодированная строка <paramref name="textString"/>.</returns>
        public static string Encode(string textString)
        {
            // UTF-8 is used both ways so Decode returns what Encode got; a null argument throws.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(textString));
        }

        /// <summary>
        /// Декодировать строку из Base64-кодировки.
        /// </summary>
        /// <param name="base64String">Строка.</param>
        /// <returns>Декодированная строка <paramref name="base64String"/>.</returns>
        public static string Decode(string base64String)
        {
            // Throws FormatException on input that is not valid Base64.
            var bytes = Convert.FromBase64String(base64String);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
