/*
 * Builds the string that carries a mark code together with additional item attributes: the mark
 * code, then '###', then tag:value pairs joined by '|||'. Four fixed tags are written in a set
 * order, and the last one holds the request id and timestamp. JoinAttributeAndValue writes one
 * tag:value pair and returns the same builder so calls can be chained.
 */
using System;
using System.Text;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    internal static class AttributesStringBuilderExtensions
    {
        /// <summary>
        /// Символ, отделяющий атрибуты товара.
        /// </summary>
        public const string AttributeAndTagSeparator = ":";

        /// <summary>
        /// Вставляет атрибут и его значение в конец экземпляра StringBuilder, разделяя их ':'.
        /// </summary>
        /// <param name="builder">Экземпляр StringBuilder для текущей операции.</param>
        /// <param name="attribute">Атрибут операции.</param>
        /// <param name="value">Значение атрибута, привязанного к операции.</param>
        /// <returns>Тот же самый экземпляр StringBuilder, который содержит Tag и его соответствующее значение.</returns>
        /// <remarks>Метод предоставляет возможность сокращения количества строк кода при формировании строки атрибутов
        /// и вызова StringBuilder.ToString().</remarks>
        public static StringBuilder JoinAttributeAndValue(this StringBuilder builder, string attribute, string value)
        {
            builder.Append(attribute);
            builder.Append(AttributeAndTagSeparator);
            builder.Append(value);
            return builder;
        }
    }

    internal sealed partial class FiscalRegisterHelper
    {
        private const string AttributesDataChar = "###";

        private const string AttributesSeparator = "|||";

        static readonly DateTime FoundationDocumentData = new DateTime(2023, 11, 21);
        const string DataAttributeFormat = "dd.MM.yyyy";

        const string FoivIdTag = "1262";
        const string FoivId = "030";

        const string FoundationDocumentDataTag = "1263";

        const string FoundationDocumentDocumentNumberTag = "1264";
        const string FoundationDocumentDocumentNumber = "1944";

        const string IndustrialPropsValueTag = "1265";
        const string IndustrialPropsValueFormat = "UUID={0}&Time={1}";

        /// <summary>
        /// Escapes backslash, '#', ':' and '|' with a backslash. The backslash is replaced first so
        /// that backslashes added by the later replacements are not doubled.
        /// </summary>
        private static string EscapeSpecialCharacters(string field)
        {
            // для дополнительных атрибутов
            return field.Replace(@"\", @"\\")
                        .Replace("#", @"\#")
                        .Replace(AttributesStringBuilderExtensions.AttributeAndTagSeparator, @"\" + AttributesStringBuilderExtensions.AttributeAndTagSeparator)
                        .Replace("|", @"\|");
        }

        public static string GetFormattedCommodityMarkAndAttributes(
            string ffd12MarkCode,
            string reqId,
            string reqTimestamp)
        {
            var builder = new StringBuilder();
            // A null or empty mark code is skipped, so the result then starts directly with '###'.
            if (!string.IsNullOrEmpty(ffd12MarkCode))
            {
                builder.Append(ffd12MarkCode);
            }

            builder.Append(AttributesDataChar);
            // 1262
            builder.JoinAttributeAndValue(FoivIdTag, FoivId);

            builder.Append(AttributesSeparator);
            // 1263
            builder.JoinAttributeAndValue(FoundationDocumentDataTag, FoundationDocumentData.ToString(DataAttributeFormat));

            builder.Append(AttributesSeparator);
            // 1264
            builder.JoinAttributeAndValue(FoundationDocumentDocumentNumberTag, FoundationDocumentDocumentNumber);
            builder.Append(AttributesSeparator);
            // 1265 reqID
            var industrialPropsValue = string.Format(IndustrialPropsValueFormat, reqId, reqTimestamp);
            builder.JoinAttributeAndValue(IndustrialPropsValueTag, industrialPropsValue);

            return builder.ToString();
        }
    }
}
