/*
 * Declares the asynchronous operations of the offline check service: check, initialise, sell,
 * return, change password and status. Each call carries the GIS MT token, the cash register number
 * and the register id, and returns its own result model.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models;


namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck
{
    public partial interface IOfflineCheckService
    {
        Task<OfflineCheckResultModel> CheckAsync(string commodityMark, string gisMtToken, string cashRegisterNumber, Guid cashRegisterId);

        /// <summary>
        /// Unlike Check, Sell and Return, InitAsync and StatusAsync take no marking code.
        /// </summary>
        Task<OfflineCheckInitResultModel> InitAsync(string gisMtToken, string cashRegisterNumber, Guid cashRegisterId);

        Task<OfflineCheckSellResultModel> SellAsync(string commodityMark, string gisMtToken, string cashRegisterNumber, Guid cashRegisterId);

        Task<OfflineCheckReturnResultModel> ReturnAsync(string commodityMark, string gisMtToken, string cashRegisterNumber, Guid cashRegisterId);

        Task<OfflineCheckChangePasswordResultModel> ChangePasswordAsync(string newPassword, string gisMtToken, string cashRegisterNumber,
            Guid cashRegisterId);

        Task<OfflineCheckStatusResultModel> StatusAsync(string gisMtToken, string cashRegisterNumber, Guid cashRegisterId);
    }
}
