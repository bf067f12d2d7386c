namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models {
    /// <summary>
    /// Result of an offline sell operation; carries only the base fields.
    /// </summary>
    public class OfflineCheckSellResultModel : OfflineCheckResultBaseModel {
    }
}
