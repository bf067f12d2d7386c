using System.Threading.Tasks;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck
{
    /// <summary>
    /// Every operation takes the GIS MT token and the cash register number. CheckAsync, SellAsync
    /// and ReturnAsync also take a commodity mark, and ChangePasswordAsync takes a new password.
    /// </summary>
    public interface IOfflineCheckService
    {
        Task<OfflineCheckResultModel> CheckAsync(string commodityMark, string gisMtToken, string cashRegisterNumber);

        Task<OfflineCheckInitResultModel> InitAsync(string gisMtToken, string cashRegisterNumber);

        Task<OfflineCheckSellResultModel> SellAsync(string commodityMark, string gisMtToken, string cashRegisterNumber);

        Task<OfflineCheckReturnResultModel> ReturnAsync(string commodityMark, string gisMtToken, string cashRegisterNumber);

        Task<OfflineCheckChangePasswordResultModel> ChangePasswordAsync(string newPassword, string gisMtToken, string cashRegisterNumber);

        Task<OfflineCheckStatusResultModel> StatusAsync(string gisMtToken, string cashRegisterNumber);
    }
}
