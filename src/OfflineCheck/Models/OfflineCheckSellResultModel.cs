/*
 * Result of a sell call, holding only the shared base result fields.
 */
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models
{
    public class OfflineCheckSellResultModel : OfflineCheckResultBaseModel
    {
    }
}
