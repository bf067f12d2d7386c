/*
 * One code's offline result: the four fields from the code entry plus a CodeCheckStatus, which the
 * response does not supply.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models
{
    public partial class OfflineCodeCheckResultModel
    {
        public string Cis { get; set; }

        public string PrintView { get; set; }

        public string Gtin { get; set; }

        public bool? IsBlocked { get; set; }

        public OfflineCodeCheckStatus CodeCheckStatus { get; set; }
    }
}
