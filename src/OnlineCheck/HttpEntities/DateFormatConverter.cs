/*
 * A Newtonsoft.Json date converter that reads and writes dates using the format string passed to
 * its constructor, through IsoDateTimeConverter's DateTimeFormat.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities {
        public class DateFormatConverter : IsoDateTimeConverter {
        public DateFormatConverter(string format) {
            DateTimeFormat = format;
        }
    }
}
