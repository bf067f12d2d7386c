/*
 * Converts text to and from Base64 through UTF-8 bytes. Base64Decode throws FormatException for
 * input that is not valid Base64.
 */
using System;
using System.Text;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    public static class Base64Helper
    {
        public static string Base64Encode(string textString)
        {
            var textBytes = Encoding.UTF8.GetBytes(textString);
            return Convert.ToBase64String(textBytes);
        }

        public static string Base64Decode(string base64String)
        {
            var textBytes = Convert.FromBase64String(base64String);
            return Encoding.UTF8.GetString(textBytes);
        }
    }
}
