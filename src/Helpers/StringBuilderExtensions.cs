/*
 * Adds a StringBuilder extension that writes formatted text and then ends the line in one call.
 */
using System.Text;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    static class StringBuilderExtensions
    {
        /// <summary>
        /// AppendFormat followed by AppendLine.
        /// </summary>
        public static StringBuilder AppendFormatLine(this StringBuilder builder, string format, params object[] args)
        {
            builder.AppendFormat(format, args);
            // Returns the builder that AppendLine gives back, so calls can be chained.
            return builder.AppendLine();
        }
    }
}
