using System;
using System.Collections.Generic;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    [Serializable]
    public class OfflineCheckServiceConfig
    {
        /// <summary>
        /// Offline check servers keyed by Guid, each with its own host and port.
        /// </summary>
        public Dictionary<Guid, OfflineCheckConnectionSettings> ConnectionSettings { get; set; }

        public string Path { get; set; }
    }

    public class OfflineCheckConnectionSettings
    {
        public string Host { get; set; }

        public int Port { get; set; }
    }
}
