/*
 * Runs an online check of a commodity mark using a GIS MT token and a cash register number, and
 * returns the full check result.
 */
using System.Threading.Tasks;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck
{
    public interface IOnlineCheckService
    {
        Task<OnlineCheckResultModel> OnlineCheckAsync(string commodityMark, string gisMtToken, string cashRegisterNumber);
    }
}
