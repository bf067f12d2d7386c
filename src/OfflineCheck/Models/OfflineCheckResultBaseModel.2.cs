using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models {
    /// <summary>
    /// Common fields shared by every kind of offline check result.
    /// </summary>
    public class OfflineCheckResultBaseModel {
        public OfflineCheckStatus OfflineCheckStatus { get; set; }
        public string Description { get; set; }
        public DateTime CheckDateTime { get; set; }
        public string GisMtRequestToken { get; set; }
    }
}
