/*
 * Result of a return call, holding only the shared base result fields.
 */
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models
{
    public class OfflineCheckReturnResultModel : OfflineCheckResultBaseModel
    {
    }
}
