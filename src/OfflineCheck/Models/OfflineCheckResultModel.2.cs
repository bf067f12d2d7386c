using System.Collections.Generic;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models {
    /// <summary>
    /// Offline code check result with one entry per code plus request identifiers.
    /// </summary>
    public class OfflineCheckResultModel : OfflineCheckResultBaseModel {
        public List<OfflineCodeCheckResultModel> Codes { get; set; }

        public string ReqId { get; set; }

        public long? ReqTimestamp { get; set; }

        public string Inst { get; set; }

        public string Version { get; set; }
    }
}
