namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models {
    /// <summary>
    /// Connection settings for TsPiot to get codes check.
    /// </summary>
    public class ConnectionSettings {
        /// <summary>
        /// TsPiot host as ip without protocol.
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// TsPiot port.
        /// </summary>
        public int Port { get; set; }
    }
}
