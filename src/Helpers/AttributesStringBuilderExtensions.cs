/*
 * Appends an attribute name, the colon separator and a value to a StringBuilder, then returns the
 * same builder so appends can be chained.
 */
using System.Text;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    static class AttributesStringBuilderExtensions
    {
        public static StringBuilder JoinAttributeAndValue(this StringBuilder builder, string attribute, string value)
        {
            builder.Append(attribute);
            builder.Append(AttributeAndTagSeparator);
            builder.Append(value);
            return builder;
        }

        public const string AttributeAndTagSeparator = ":";
    }
}
