/*
 * TsPiot service facade in which each call takes ConnectionSettings instead of keeping a
 * connection. CodeCheckAsync also accepts an optional integer price, which is null by default.
 */
using System.Threading.Tasks;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck
{
    public interface ITsPiotService
    {
        Task InitializeAsync(ConnectionSettings connectionSettings);
        Task<TsPiotCheckResultModel> CodeCheckAsync(ConnectionSettings connectionSettings, string commodityMark, int? price = null);
        Task<TsPiotKktInfoResultModel> KktInfoAsync(ConnectionSettings connectionSettings);
    }
}
