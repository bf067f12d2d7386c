using System;
using System.Collections.Generic;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn
{
    /// <summary>
    /// Ascending by latency: a 40 ms host sorts before a 300 ms one. Equal latencies are ordered by
    /// address, so only the same address compares as 0.
    /// </summary>
    public class UriInfoComparer : Comparer<CdnUriInfo>
    {
        public override int Compare(CdnUriInfo uriInfo1, CdnUriInfo uriInfo2)
        {
            if (uriInfo1 == null)
            {
                throw new ArgumentNullException(nameof(uriInfo1));
            }

            if (uriInfo2 == null)
            {
                throw new ArgumentNullException(nameof(uriInfo2));
            }

            if (uriInfo2.Latency > uriInfo1.Latency)
            {
                return -1;
            }

            if (uriInfo2.Latency < uriInfo1.Latency)
            {
                return 1;
            }

            return string.CompareOrdinal(uriInfo1.AbsoluteUri, uriInfo2.AbsoluteUri);
        }
    }
}
