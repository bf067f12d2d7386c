/*
 * Response to a return request, holding only the base response fields.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    public class OfflineCheckReturnResponse : OfflineCheckBaseResponse
    {
    }
}
