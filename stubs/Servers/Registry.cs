// Stand-in server for GIS MT and the local module: the registry of marking codes, tokens and module credentials both sides answer from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace StandIn.Servers
{
    /// <summary>
    /// Everything the stand-in servers know, loaded from a data file (registry.json by default).
    /// Lock <see cref="Sync"/> when reading or changing it while the servers run.
    /// </summary>
    public sealed class MarkingRegistry
    {
        public const char Gs = '\x1D';

        [JsonIgnore]
        public object Sync { get; } = new object();

        /// <summary>Tokens accepted in X-API-KEY and by the module's /init.</summary>
        [JsonProperty("gisMtTokens")]
        public List<string> GisMtTokens { get; set; } = new List<string>();

        [JsonProperty("module")]
        public ModuleState Module { get; set; } = new ModuleState();

        [JsonProperty("codes")]
        public List<RegistryCode> Codes { get; set; } = new List<RegistryCode>();

        /// <summary>Short forms of codes the module sold that the registry does not hold.</summary>
        [JsonIgnore]
        public HashSet<string> SoldUnknownCodes { get; } = new HashSet<string>();

        public static MarkingRegistry Load(string path = null)
        {
            string json;
            if (path != null)
            {
                json = File.ReadAllText(path);
            }
            else
            {
                var nextToAssembly = Path.Combine(Path.GetDirectoryName(typeof(MarkingRegistry).Assembly.Location) ?? ".", "registry.json");
                if (File.Exists(nextToAssembly))
                {
                    json = File.ReadAllText(nextToAssembly);
                }
                else
                {
                    using (var stream = typeof(MarkingRegistry).Assembly.GetManifestResourceStream("StandIn.Servers.registry.json"))
                    using (var reader = new StreamReader(stream))
                    {
                        json = reader.ReadToEnd();
                    }
                }
            }

            return JsonConvert.DeserializeObject<MarkingRegistry>(json, new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Utc });
        }

        public bool IsAcceptedToken(string token)
        {
            lock (Sync)
            {
                return !string.IsNullOrEmpty(token) && GisMtTokens.Contains(token);
            }
        }

        /// <summary>The registry code whose full or short form equals the one given (either form), or null.</summary>
        public RegistryCode Find(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return null;
            }

            var keys = Keys(code);
            lock (Sync)
            {
                return Codes.FirstOrDefault(c => Keys(c.Cis).Overlaps(keys));
            }
        }

        /// <summary>Sold as the servers see it: the registry flag, or a sale of an unknown code through /cis/sell.</summary>
        public bool IsSold(string code)
        {
            lock (Sync)
            {
                var entry = Find(code);
                return entry != null ? entry.Sold : SoldUnknownCodes.Contains(ShortForm(code));
            }
        }

        /// <summary>
        /// Short form as the plug-in sends it: GTIN + serial with their AIs for GS1 codes (up to the
        /// first GS, without the leading GS), the first 21 characters of a 29-character tobacco pack
        /// code, the whole code otherwise.
        /// </summary>
        public static string ShortForm(string code)
        {
            var text = code.Length > 0 && code[0] == Gs ? code.Substring(1) : code;
            if (text.Length == 29 && text.IndexOf(Gs) < 0 && text.Take(14).All(char.IsDigit))
            {
                return text.Substring(0, 21);
            }

            var gsIndex = text.IndexOf(Gs);
            return gsIndex < 0 ? text : text.Substring(0, gsIndex);
        }

        /// <summary>GTIN read from the code: after AI 01, or the first 14 digits of a tobacco pack code.</summary>
        public static string GtinOf(string code)
        {
            var text = ShortForm(code);
            if (text.Length >= 16 && text.StartsWith("01") && text.Skip(2).Take(14).All(char.IsDigit))
            {
                return text.Substring(2, 14);
            }

            return text.Length == 21 && text.Take(14).All(char.IsDigit) ? text.Substring(0, 14) : null;
        }

        private static HashSet<string> Keys(string code)
        {
            var trimmed = code.Length > 0 && code[0] == Gs ? code.Substring(1) : code;
            return new HashSet<string> { trimmed, trimmed.Replace(Gs.ToString(), string.Empty), ShortForm(code) };
        }
    }

    /// <summary>One marking code and what GIS MT knows about it. Unset flags take the values of an ordinary code in circulation.</summary>
    public sealed class RegistryCode
    {
        [JsonProperty("note")] public string Note { get; set; }
        /// <summary>Full code; GS separators as \u001d.</summary>
        [JsonProperty("cis")] public string Cis { get; set; }
        [JsonProperty("printView")] public string PrintView { get; set; }
        [JsonProperty("gtin")] public string Gtin { get; set; }
        [JsonProperty("valid")] public bool Valid { get; set; } = true;
        [JsonProperty("verified")] public bool Verified { get; set; } = true;
        [JsonProperty("realizable")] public bool Realizable { get; set; } = true;
        [JsonProperty("utilised")] public bool Utilised { get; set; } = true;
        [JsonProperty("isBlocked")] public bool IsBlocked { get; set; }
        [JsonProperty("sold")] public bool Sold { get; set; }
        [JsonProperty("isOwner")] public bool? IsOwner { get; set; }
        [JsonProperty("isTracking")] public bool IsTracking { get; set; }
        [JsonProperty("isGreyGtin")] public bool? IsGreyGtin { get; set; }
        [JsonProperty("grayZone")] public bool? GrayZone { get; set; }
        [JsonProperty("groupIds")] public int[] GroupIds { get; set; }
        [JsonProperty("ogvs")] public int[] Ogvs { get; set; }
        [JsonProperty("expireDate")] public DateTime? ExpireDate { get; set; }
        [JsonProperty("productionDate")] public DateTime? ProductionDate { get; set; }
        [JsonProperty("productWeight")] public int? ProductWeight { get; set; }
        [JsonProperty("prVetDocument")] public string PrVetDocument { get; set; }
        [JsonProperty("eliminationState")] public int? EliminationState { get; set; }
        [JsonProperty("mrp")] public int? Mrp { get; set; }
        [JsonProperty("smp")] public int? Smp { get; set; }
        [JsonProperty("innerUnitCount")] public int? InnerUnitCount { get; set; }
        [JsonProperty("soldUnitCount")] public int? SoldUnitCount { get; set; }
        [JsonProperty("packageType")] public string PackageType { get; set; }
        [JsonProperty("parent")] public string Parent { get; set; }
        [JsonProperty("producerInn")] public string ProducerInn { get; set; }

        [JsonIgnore] public string ShortCis => MarkingRegistry.ShortForm(Cis);
        [JsonIgnore] public string EffectivePrintView => PrintView ?? ShortCis;
        [JsonIgnore] public string EffectiveGtin => Gtin ?? MarkingRegistry.GtinOf(Cis);
    }

    /// <summary>The local module's credentials and state, as /status reports them.</summary>
    public sealed class ModuleState
    {
        [JsonProperty("login")] public string Login { get; set; }
        [JsonProperty("password")] public string Password { get; set; }
        /// <summary>not_configured, initialization, sync_error or ready; /init makes it ready.</summary>
        [JsonProperty("status")] public string Status { get; set; } = "not_configured";
        [JsonProperty("operationMode")] public string OperationMode { get; set; } = "active";
        [JsonProperty("requiresDownload")] public bool RequiresDownload { get; set; } = true;
        [JsonProperty("inst")] public string Inst { get; set; }
        [JsonProperty("version")] public string Version { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("dbVersion")] public string DbVersion { get; set; }
        [JsonProperty("inn")] public string Inn { get; set; }
        [JsonProperty("lastSync")] public long? LastSync { get; set; }
        [JsonProperty("lastUpdate")] public long? LastUpdate { get; set; }
        /// <summary>The token of the last successful /init.</summary>
        [JsonProperty("token")] public string Token { get; set; }
    }
}
