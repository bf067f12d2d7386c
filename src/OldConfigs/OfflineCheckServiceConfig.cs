/*
 * Serializable settings object holding a host, port and path.
 */
using System;

namespace OldConfigs
{
    [Serializable]
    public class OfflineCheckServiceConfig
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string Path { get; set; }
    }
}
