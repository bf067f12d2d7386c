using System.Threading.Tasks;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck
{
    /// <summary>
    /// Single entry point for the online code check.
    /// </summary>
    public interface IOnlineCheckService
    {
        /// <summary>
        /// Returns a result model rather than throwing.
        /// </summary>
        Task<OnlineCheckResultModel> OnlineCheckAsync(string commodityMark, string gisMtToken, string cashRegisterNumber);
    }
}
