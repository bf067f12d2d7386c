/*
 * Holds no members; KktInfo calls pass it only to fill the typed input slot of IApiHandler.
 */
namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models
{
    public class TsPiotKktInfoInputModel
    {
    }
}
