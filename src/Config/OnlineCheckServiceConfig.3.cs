using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    [Serializable]
    public class OnlineCheckServiceConfig
    {
        public int Port { get; set; }

        public string CodesCheckMethod { get; set; }

        /// <summary>
        /// Total timeout for the online check; unit is set by the code that reads it, and
        /// ConfigVersion1 parses it with int.Parse.
        /// </summary>
        public int TotalTimeout { get; set; }
    }
}
