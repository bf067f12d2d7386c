/*
 * Host and port of one connection, stored as a value in TsPiotCheckConfig.ConnectionSettings.
 */
using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version.Version1
{
    [Serializable]
    public class TsPiotConnectionSettings
    {
        public string Host { get; set; }
        
        public int Port { get; set; }
    }
}
