/*
 * Persists online check results, their per-code results and local check results, each Insert
 * returning a Guid for the stored record. The per-code overload takes the Guid of the online check
 * it belongs to, such as the value returned by inserting that check. Reads go by check id or by
 * code string, and the WithCodes variant also returns the check's code items.
 * DeleteExpiredOnlineChecks takes a cutoff date and returns an int.
 */
using System;
using System.Collections.Generic;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck
{
    public interface ICodesChecksStorageService
    {
        Guid Insert(OnlineCheckResultModel onlineCheck);

        Guid Insert(OnlineCodeCheckResultModel codeCheck, Guid onlineCheckId);

        Guid Insert(LocalCodeCheckResultModel localCheck);

        OnlineCheckResultModel GetOnlineCheckItem(Guid onlineCheckId);

        OnlineCheckResultModel GetOnlineCheckItemWithCodes(Guid onlineCheckId);

        List<OnlineCodeCheckResultModel> GetOnlineCheckCodeItems(Guid onlineCheckId);

        List<OnlineCodeCheckResultModel> GetOnlineCheckCodeItems(string code);

        LocalCodeCheckResultModel GetLocalCheckItem(Guid localCheckId);

        bool SetCodeIsSold(string code, bool isSold = true);

        int DeleteExpiredOnlineChecks(DateTime expiredDate);
    }
}
