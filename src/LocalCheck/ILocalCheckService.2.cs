using System.Threading.Tasks;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck
{
    /// <summary>
    /// Checks codes against the local database and keeps their sold flag.
    /// </summary>
    public interface ILocalCheckService
    {
        /// <summary>
        /// actualPrice is an integer, compared with the price taken from the code.
        /// </summary>
        Task<LocalCodeCheckResultModel> LocalCheckAsync(string code, int actualPrice);
        bool SetCodeIsSold(string code, bool isSold = true);
        /// <summary>
        /// Array overload. Returns a single success flag for the whole batch.
        /// </summary>
        bool SetCodeIsSold(string[] codes, bool isSold = true);
    }
}
