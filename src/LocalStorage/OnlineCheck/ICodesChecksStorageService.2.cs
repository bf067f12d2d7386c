using System;
using System.Collections.Generic;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage.OnlineCheck
{
    /// <summary>
    /// Local record of online and local check results, keyed by generated Guid.
    /// </summary>
    public interface ICodesChecksStorageService
    {
        Guid Insert(OnlineCheckResultModel onlineCheck);
        /// <summary>
        /// Code results are linked to their parent online check by onlineCheckId.
        /// </summary>
        Guid Insert(OnlineCodeCheckResultModel codeCheck, Guid onlineCheckId);
        Guid Insert(LocalCodeCheckResultModel localCheck);

        OnlineCheckResultModel GetOnlineCheckItem(Guid onlineCheckId);
        /// <summary>
        /// Loads the check together with its code results.
        /// </summary>
        OnlineCheckResultModel GetOnlineCheckItemWithCodes(Guid onlineCheckId);
        List<OnlineCodeCheckResultModel> GetOnlineCheckCodeItems(Guid onlineCheckId);
        List<OnlineCodeCheckResultModel> GetOnlineCheckCodeItems(string code);
        LocalCodeCheckResultModel GetLocalCheckItem(Guid localCheckId);

        bool SetCodeIsSold(string code, bool isSold = true);
        /// <summary>
        /// Returns how many records were removed.
        /// </summary>
        int DeleteExpiredOnlineChecks(DateTime expiredDate);
    }
}
