/*
 * Lets an attribute choose the format string IsoDateTimeConverter uses when reading and writing
 * dates.
 */
using Newtonsoft.Json.Converters;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.HttpEntities
{
    public class DateFormatConverter : IsoDateTimeConverter
    {
        public DateFormatConverter(string format)
        {
            DateTimeFormat = format;
        }
    }
}
