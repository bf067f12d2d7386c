using System;
using System.Collections.Generic;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Cdn
{
    public class UriInfoComparer : Comparer<CdnUriInfo>
    {
        /// <summary>
        /// Orders by latency only, smallest first. The address is not compared. Null arguments
        /// throw.
        /// </summary>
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

            /*
             * Сравнение latency выполняется таким образом, что-бы сначала выполнялись запросы с наименьшей latency.
             */

            if (uriInfo2.Latency > uriInfo1.Latency)
            {
                return -1;
            }

            if (uriInfo2.Latency < uriInfo1.Latency)
            {
                return 1;
            }

            return 0;
        }
    }
}
