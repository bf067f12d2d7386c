using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.HttpEntities
{
    /// <summary>
    /// Конвертер из JSON объекта с динамическими ключами в наш объект Dictionary
    /// </summary>
    public class VariableExpirationArrayConverter : JsonConverter
    {
        /// <summary>
        /// Проверить возможность конвертации указанного типа объекта
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Dictionary<string, DateTime>);
        }

        /// <summary>
        /// Считать объект из JSON
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Expects a JSON object. A null token gives null; an array token makes JObject.Load
            // throw.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            var jObject = JObject.Load(reader);
            var result = new Dictionary<string, DateTime>();

            // An empty object yields null rather than an empty dictionary.
            if (!jObject.Properties().Any())
            {
                return null;
            }

            foreach (var item in jObject)
            {
                var key = item.Key;
                // Each value must convert to DateTime. Otherwise the whole read fails.
                var value = item.Value.ToObject<DateTime>();
                if (key != null)
                {
                    // Add throws on a duplicate key.
                    result.Add(key, value);
                }
            }

            return result;
        }

        /// <summary>
        /// Флаг, что писать объект в JSON не поддерживается этим конвертером
        /// </summary>
        public override bool CanWrite => false;

        /// <summary>
        /// Запись объекта в JSON не поддерживается этим конвертером
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Never reached during serialization, because CanWrite is false.
            throw new NotImplementedException();
        }
    }
}
