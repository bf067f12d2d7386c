/*
 * Adds nullable Sold and IsGreyGtin flags, where null marks a value that was not supplied.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models {
    public partial class OfflineCodeCheckResultModel {
        public bool? Sold { get; set; }
        public bool? IsGreyGtin { get; set; }
    }
}
