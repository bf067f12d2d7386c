/*
 * Serializes a settings object to JSON with one tab of indentation per level. Properties are
 * ordered by OrderedContractResolver, and the text is built in memory through a StringWriter.
 */
using Newtonsoft.Json;
using System.IO;
using System.Text;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    /// <summary>
    /// Хелпер для сериализации настроек плагина.
    /// </summary>
    public static class ConfigSerializationHelper
    {
        public static string JsonSerialize(object configDto)
        {
            var serializerSettings = new JsonSerializerSettings
            {
                ContractResolver = new OrderedContractResolver()
            };

            var sb = new StringBuilder();
            using (var sw = new StringWriter(sb))
            using (var writer = new JsonTextWriter(sw)
            {
                Formatting = Formatting.Indented,
                Indentation = 1,
                IndentChar = '\t'
            })
            {
                var serializer = JsonSerializer.Create(serializerSettings);
                serializer.Serialize(writer, configDto);
                // The writers fill sb, and the text is taken out before the using blocks dispose
                // them.
                return sb.ToString();
            }
        }
    }
}
