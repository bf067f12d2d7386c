namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models {
    /// <summary>
    /// Result of an offline password change; adds nothing to the base fields.
    /// </summary>
    public class OfflineCheckChangePasswordResultModel : OfflineCheckResultBaseModel {
    }
}
