using System.Collections.Generic;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.ExternalDataJson
{
    /// <summary>
    /// Items defaults to an empty list, so a fresh instance never has a null Items.
    /// </summary>
    internal class ExternalCheckInfo
    {
        public List<ExternalCodeCheckInfo> Items { get; set; } = new List<ExternalCodeCheckInfo>();
    }
}
