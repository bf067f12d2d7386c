using System;
using Newtonsoft.Json;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.External
{
    /// <summary>
    /// Operations that other plug-ins call through the host. Their results cross the plug-in
    /// boundary as JSON text.
    /// </summary>
    internal static class ExternalOperations
    {
        /// <summary>
        /// Checks a marking code online with the token and register number of the product's point
        /// of sale, found the way the order check finds them. Returns the check result
        /// (OnlineCheckResultModel) as JSON, enums as their numbers: OnlineCheckStatus, the per-code
        /// CodeCheckStatus in Codes, and ReqId and ReqTimestamp for tag 1265. The token used is
        /// left out. Weight and quantity are only logged; the codes check takes neither.
        /// </summary>
        public static string OnlineCheck(string productCode, string weight, int qty, Guid productGuid)
        {
            var log = ServiceProvider.GetService<ILog>();
            var onlineCheckService = ServiceProvider.GetService<IOnlineCheckService>();

            log.Info($"External online check. ProductCode: {productCode}, Weight: {weight}, Qty: {qty}, ProductGuid: {productGuid}");
            // On failure the token is null, and the check itself reports the missing settings.
            if (!GisMtDataHelper.TryGetGisMtDataForProduct(productGuid, out var gisMtToken, out var cashRegisterNumber, out _))
            {
                log.Error($"External online check. Get data for product was failed. ProductId: {productGuid}");
            }

            var result = onlineCheckService.OnlineCheckAsync(productCode, gisMtToken, cashRegisterNumber)
                .GetAwaiter()
                .GetResult();

            result.GisMtRequestToken = null;
            return JsonConvert.SerializeObject(result);
        }
    }
}
