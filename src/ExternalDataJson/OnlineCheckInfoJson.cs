/*
 * Collects check records in Items, which starts as an empty list rather than null.
 */
using System.Collections.Generic;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.ExternalDataJson
{
    internal class OnlineCheckInfoJson
    {
        public List<OnlineCodeCheckInfoJson> Items { get; set; } = new List<OnlineCodeCheckInfoJson>();
    }
}
