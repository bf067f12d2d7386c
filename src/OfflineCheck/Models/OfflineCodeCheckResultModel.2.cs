namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models {
    /// <summary>
    /// Per-code offline result. The nullable flags stay null when not reported.
    /// </summary>
    public class OfflineCodeCheckResultModel {
        public string Cis { get; set; }
        public string PrintView { get; set; }
        public string Gtin { get; set; }
        public bool? IsBlocked { get; set; }
        public bool? Sold { get; set; }
        public bool? IsGreyGtin { get; set; }

        public OfflineCodeCheckStatus CodeCheckStatus { get; set; }
    }
}
