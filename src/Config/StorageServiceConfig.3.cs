using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config
{
    [Serializable]
    public class StorageServiceConfig
    {
        /// <summary>
        /// Days a stored result is kept; ConfigVersion1 reads it from StorageExpiredDaysLimit.
        /// </summary>
        public int ExpiredDaysLimit { get; set; }
    }
}
