/*
 * Adds a Version string property to the partial offline check result model.
 */
using System.Collections.Generic;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models {
    public partial class OfflineCheckResultModel : OfflineCheckResultBaseModel {
        public string Version { get; set; }
    }
}
