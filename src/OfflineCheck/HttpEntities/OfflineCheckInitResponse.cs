/*
 * Response to the init request, holding only the base response fields.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.HttpEntities
{
    [System.Serializable]
    public class OfflineCheckInitResponse : OfflineCheckBaseResponse
    {
    }
}
