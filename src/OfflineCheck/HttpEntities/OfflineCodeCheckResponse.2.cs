using System;
using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    [Serializable]
    public class OfflineCodeCheckResponse
    {
        /// <summary>
        /// The JSON names are fixed by the offline service's response format.
        /// </summary>
        [JsonProperty("cis")]
        public String Cis { get; set; }

        [JsonProperty("printView")]
        public String PrintView { get; set; }

        [JsonProperty("gtin")]
        public String Gtin { get; set; }

        /// <summary>
        /// Nullable so a response without "isBlocked" stays null, distinguishing an unknown blocked
        /// state from an explicit false.
        /// </summary>
        [JsonProperty("isBlocked")]
        public Boolean? IsBlocked { get; set; }
    }
}
