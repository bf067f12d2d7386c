/*
 * Describes the JSON for one checked marking code, together with the two converters its date
 * fields use. Newtonsoft maps each property by its JsonProperty name: the plain bool fields read
 * false when absent, while nullable ones stay null. ExpireDate and ProductionDate go through
 * DateFormatConverter with a fixed pattern. VariableExpirations goes through a read-only converter
 * that turns a JSON object into a string-to-DateTime dictionary.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.HttpEntities
{
    [Serializable]
    public class TsPiotCheckCodeResponse
    {
        [JsonProperty("cis")]
        public string Cis { get; set; }

        [JsonProperty("found")]
        public bool Found { get; set; }

        [JsonProperty("valid")]
        public bool Valid { get; set; }

        [JsonProperty("printView")]
        public string PrintView { get; set; }

        [JsonProperty("gtin")]
        public string Gtin { get; set; }

        [JsonProperty("groupIds")]
        public int[] GroupIds { get; set; }
        [JsonProperty("verified")]
        public bool Verified { get; set; }
        [JsonProperty("realizable")]
        public bool Realizable { get; set; }

        [JsonProperty("utilised")]
        public bool Utilised { get; set; }

        /// <summary>
        /// The pattern asks for three fractional-second digits and a K zone part; when the reader
        /// has already parsed the string into a date token, the converter returns that value as it
        /// is.
        /// </summary>
        [JsonProperty("expireDate"), JsonConverter(typeof(DateFormatConverter), "yyyy-MM-dd'T'HH:mm:ss.fffK")]
        public DateTime? ExpireDate { get; set; }

        /// <summary>
        /// A JSON null or an empty object leaves this null rather than an empty dictionary.
        /// </summary>
        [JsonProperty("variableExpirations"), JsonConverter(typeof(VariableExpirationArrayConverter))]
        public Dictionary<string, DateTime> VariableExpirations { get; set; }

        [JsonProperty("productionDate"), JsonConverter(typeof(DateFormatConverter), "yyyy-MM-dd'T'HH:mm:ss.fffK")]
        public DateTime? ProductionDate { get; set; }

        [JsonProperty("productWeight")]
        public int? ProductWeight { get; set; }

        [JsonProperty("prVetDocument")]
        public string PrVetDocument { get; set; }

        [JsonProperty("isOwner")]
        public bool? IsOwner { get; set; }

        [JsonProperty("isBlocked")]
        public bool? IsBlocked { get; set; }

        [JsonProperty("ogvs")]
        public Ogv[] Ogvs { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// Nullable, so a missing errorCode stays null and can be told apart from every enum
        /// member.
        /// </summary>
        [JsonProperty("errorCode")]
        public CodesCheckErrorCode? ErrorCode { get; set; }

        [JsonProperty("isTracking")]
        public bool IsTracking { get; set; }

        [JsonProperty("sold")]
        public bool Sold { get; set; }

        [JsonProperty("eliminationState")]
        public EliminationState? EliminationState { get; set; }

        [JsonProperty("mrp")]
        public int? Mrp { get; set; }

        [JsonProperty("smp")]
        public int? Smp { get; set; }

        [JsonProperty("grayZone")]
        public bool? GrayZone { get; set; }

        [JsonProperty("innerUnitCount")]
        public int? InnerUnitCount { get; set; }

        [JsonProperty("soldUnitCount")]
        public int? SoldUnitCount { get; set; }

        [JsonProperty("packageType")]
        public string PackageType { get; set; }

        [JsonProperty("parent")]
        public string Parent { get; set; }

        [JsonProperty("producerInn")]
        public string ProducerInn { get; set; }

        [JsonProperty("productionSerialNumber")]
        public string ProductionSerialNumber { get; set; }
        
        [JsonProperty("productionBatchNumber")]
        public string ProductionBatchNumber { get; set; }
       
        [JsonProperty("factorySerialNumber")]
        public string FactorySerialNumber { get; set; }

        [JsonProperty("packageQuantity")]
        public string PackageQuantity { get; set; }
    }

    /// <summary>
    /// Lets the JsonConverter attribute pass a format string: Newtonsoft builds the converter with
    /// the attribute's extra arguments, which reach this constructor and set the format used for
    /// reading and writing.
    /// </summary>
    public class DateFormatConverter : Newtonsoft.Json.Converters.IsoDateTimeConverter
    {
        public DateFormatConverter(string format)
        {
            DateTimeFormat = format;
        }
    }

    /// <summary>
    /// Read-only converter for a JSON object whose property names become keys and whose values
    /// become DateTime. Because CanWrite is false, Newtonsoft falls back to its default
    /// serialization when writing, so the serializer does not call WriteJson.
    /// </summary>
    public class VariableExpirationArrayConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Dictionary<string, DateTime>);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Expects a JSON object at the reader; a JSON null gives null, and an array makes
            // JObject.Load throw.
            if (reader.TokenType == JsonToken.Null) return null;
            var jsonObject = Newtonsoft.Json.Linq.JObject.Load(reader);
            var result = new Dictionary<string, DateTime>();

            // An object with no properties gives null, matching the JSON null case. Example: {}
            // yields null, while an object with one date-valued key yields a one-entry dictionary.
            if (!jsonObject.Properties().Any()) return null;
            foreach (var pair in jsonObject)
            {
                var key = pair.Key;
                // Each value must convert to DateTime; one that cannot makes ToObject throw, which
                // aborts reading the whole response.
                var value = pair.Value.ToObject<DateTime>();
                if (key != null) result.Add(key, value);
            }
            return result;
        }

        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
