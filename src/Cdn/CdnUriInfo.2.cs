using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn
{
    /// <summary>
    /// A Uri that also carries measured latency, availability and an unstable counter. It is built
    /// from AbsoluteUri, so equality with a plain Uri goes by address.
    /// </summary>
    public class CdnUriInfo : Uri
    {
        /// <summary>
        /// Both locks are static, so they are shared by all instances.
        /// </summary>
        private static readonly object IsAvailableLock = new object();
        private static readonly object UnstableCountLock = new object();

        public CdnUriInfo(Uri uri, long latency)
            : base(uri.AbsoluteUri)
        {
            Latency = latency;
        }

        public void IncrementUnstableCount(int incrementValue = 1)
        {
            lock (UnstableCountLock)
            {
                unstableCount += incrementValue;
            }
        }

        public void ResetUnstableCount()
        {
            lock (UnstableCountLock)
            {
                unstableCount = 0;
            }
        }

        public long Latency { get; }

        public bool IsAvailable
        {
            get
            {
                lock (IsAvailableLock)
                {
                    return isAvailable;
                }
            }
            set
            {
                lock (IsAvailableLock)
                {
                    isAvailable = value;
                }
            }
        }

        public int UnstableCount
        {
            get
            {
                lock (UnstableCountLock)
                {
                    return unstableCount;
                }
            }
        }

        private int unstableCount = 0;
        private bool isAvailable = true;
    }
}
