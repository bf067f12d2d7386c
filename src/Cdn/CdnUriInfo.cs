/*
 * A Uri that carries one CDN host's measured latency, together with availability and
 * unstable-count marks that CdnService changes from several threads under locks.
 */
using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn
{
    public class CdnUriInfo : Uri
    {
        /// <summary>
        /// The locks are static, so every instance shares them, and marks on all hosts are read and
        /// written one at a time.
        /// </summary>
        private static readonly object IsAvailableLock = new object();
        private static readonly object UnstableCountLock = new object();
        private int unstableCount;
        private bool isAvailable = true;

        /// <summary>
        /// Built from the absolute address, so it equals any Uri of the same address. Latency is
        /// fixed here, which keeps the entry's place in the sorted set stable.
        /// </summary>
        public CdnUriInfo(Uri uri, long latency) : base(uri.AbsoluteUri)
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
    }
}
