/*
 * Check section: connection settings keyed by Guid, plus a total timeout that ConfigVersion1 sets
 * to 1800 by default.
 */
using System;
using System.Collections.Generic;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config.Version.Version1
{
    [Serializable]
    public class TsPiotCheckConfig
    {
        public Dictionary<Guid, TsPiotConnectionSettings> ConnectionSettings { get; set; }   
        
        public int TotalTimeout { get; set; }
    }
}
