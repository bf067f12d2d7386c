/*
 * Local checks of a marking code against an actual price, returning a LocalCodeCheckResultModel.
 * Also marks one or many codes as sold, or unsold when isSold is false.
 */
using System.Threading.Tasks;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck
{
    public interface ILocalCheckService
    {
        Task<LocalCodeCheckResultModel> LocalCheckAsync(string code, int actualPrice);

        bool SetCodeIsSold(string code, bool isSold = true);

        bool SetCodeIsSold(string[] codes, bool isSold = true);
    }
}
