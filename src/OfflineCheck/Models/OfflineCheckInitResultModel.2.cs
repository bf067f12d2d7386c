namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models {
    /// <summary>
    /// Result of offline initialisation; carries only the base fields.
    /// </summary>
    public class OfflineCheckInitResultModel : OfflineCheckResultBaseModel {
    }
}
