namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models {
    /// <summary>
    /// Result of an offline return operation; carries only the base fields.
    /// </summary>
    public class OfflineCheckReturnResultModel : OfflineCheckResultBaseModel {
    }
}
