using System.Threading.Tasks;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck
{
    /// <summary>
    /// Every operation takes the GIS MT token and the cash register number. CheckAsync, SellAsync
    /// and ReturnAsync also take a commodity mark, and ChangePasswordAsync takes a new password.
    /// </summary>
    public partial interface IOfflineCheckService
    {
    }
}
