/*
 * Extends the offline check status result with extra status fields; RequiresDownload and
 * LastUpdate are nullable so that an absent value stays distinct from false or zero.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models {
    public partial class OfflineCheckStatusResultModel : OfflineCheckResultBaseModel {
        public bool? RequiresDownload { get; set; }

        public string DbVersion { get; set; }

        public string ServiceUrl { get; set; }

        public long? LastUpdate { get; set; }

        public string Inn { get; set; }

        public string ExtraInfo { get; set; }
    }
}
