/*
 * Fills FFD 1.2 marking data into cheque sales before a cheque is printed. After a successful
 * cheque, it reports each stored marked item to the offline check service as sold or returned.
 * Both paths read check results stored on the order as JSON external data under the plugin key,
 * and deserialize them into the same item list. BeforeDoChequeAction and the correction hook pass
 * the sales through SetOrderFfdData, which pairs stored items with sales and rewrites their
 * marking code in place. Services come from ServiceProvider, so construction must follow service
 * registration; the session, report and cash movement hooks do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.Data.Device.Results;
using Brarovo.Front.Api.Data.Device.Tasks;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Security;
using Brarovo.Front.Api.Devices;
using Brarovo.Front.Api.Exceptions;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.ExternalDataJson;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.UI;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin
{
    public sealed class ChequeTaskProcessor : IChequeTaskProcessor
    {
        /// <summary>
        /// Static, so it is shared by every instance and reassigned by each constructor.
        /// </summary>
        private static ILog Log;

        private readonly IOperationService innerOperationService;

        private readonly IOfflineCheckService offlineCheckService;

        /// <summary>
        /// Resolves its dependencies from ServiceProvider once; the plugin constructor registers
        /// them in InitServices before creating this processor, and the reverse order would leave
        /// them unresolved.
        /// </summary>
        public ChequeTaskProcessor()
        {
            Log = ServiceProvider.GetService<ILog>();
            innerOperationService = ServiceProvider.GetService<IOperationService>();
            offlineCheckService = ServiceProvider.GetService<IOfflineCheckService>();
        }

        /// <summary>
        /// Updates the given sales in place and returns nothing; callers hand the same list back in
        /// their result. Items that no sale matches are logged and skipped, and sales without a
        /// matching item keep their marking code.
        /// </summary>
        private void SetOrderFfdData(IOrder order, List<ChequeSale> sales)
        {
            // The key is the same string the plugin registers its external operation under.
            var externalDataJson = innerOperationService.TryGetOrderExternalDataByKey(order,
                "OnlineMarkingVerificationPlugin");

            // A missing or blank value yields an empty info object, so the loop below runs zero
            // times.
            var orderData = string.IsNullOrWhiteSpace(externalDataJson)
                ? new OnlineCheckInfoJson()
                : JsonConvert.DeserializeObject<OnlineCheckInfoJson>(externalDataJson);

            // A copy of the sales, so matched entries can be removed without touching the caller's
            // list; removal keeps duplicate codes from all landing on one sale. With two stored
            // items for mark A and product P and two sales for A and P, the first item takes the
            // first sale and the second item takes the second.
            var salesNotProcessed = sales.ToList();
            foreach (var checkItem in orderData.Items)
            {
                // A sale matches only when its commodity mark is non-blank and equal to the
                // item's, and its product id is the same.
                var sale = salesNotProcessed.FirstOrDefault(s =>
                    !string.IsNullOrWhiteSpace(s.CommodityMark) && s.CommodityMark == checkItem.CommodityMark
                        && s.ProductId == checkItem.ProductId);

                if (sale == null)
                {
                    Log.Info($"Before do cheque. Can't find sale for external data. CommodityMark: {checkItem.CommodityMark}");
                    continue;
                }

                SetFfdData(checkItem, sale);
                salesNotProcessed.Remove(sale);
            }
        }

        /// <summary>
        /// Replaces the sale's FFD 1.2 marking code with the commodity mark formatted together with
        /// the request id, timestamp, instance and version from the online check. A missing Ffd12
        /// block throws; the calling hook catches it and shows the fill error.
        /// </summary>
        private void SetFfdData(OnlineCodeCheckInfoJson codeCheckInfo, ChequeSale sale)
        {
            if (sale.Ffd12 == null)
            {
                var ex = new InvalidOperationException("Ffd12 is null.");
                Log.Error($"Can't fill FFD 1.2 data. Commodity mark: {codeCheckInfo.CommodityMark}", ex);
                throw ex;
            }
            // A code that holds both marker sequences is treated as already filled and left as it
            // is.
            if (sale.Ffd12.MarkingCode.Contains("###") && sale.Ffd12.MarkingCode.Contains("|||"))
            {
                Log.Info($"FFD 1.2 data is already filled. Commodity mark: {codeCheckInfo.CommodityMark}");
                return;
            }

            // Formatting goes ahead when at least one of the four attributes is present; only when
            // all four are null is the code left unchanged.
            if (codeCheckInfo.ReqId == null && codeCheckInfo.ReqTimestamp == null
                && codeCheckInfo.Inst == null && codeCheckInfo.Version == null)
            {
                Log.Warn($"Can't fill FFD 1.2 data. Data was empty. Commodity mark: {codeCheckInfo.CommodityMark}");
                return;
            }

            var markingCode = FiscalRegisterHelper.GetFormattedCommodityMarkAndAttributes(
                codeCheckInfo.CommodityMark, codeCheckInfo.ReqId, codeCheckInfo.ReqTimestamp,
                codeCheckInfo.Inst, codeCheckInfo.Version);
            Log.Info($"Fill FFD 1.2 data: {markingCode}");

            sale.Ffd12.MarkingCode = markingCode;
        }

        public void AfterOpenSession(ICashRegisterInfo device, PostResult result, IViewManager viewManager)
        {
        }

        public void BeforePayIn(ICashRegisterInfo device, decimal sumToPayIn, bool isCloseSession,
            IUser cashier, IViewManager viewManager)
        {
        }

        public void BeforePayOut(ICashRegisterInfo device, decimal availableSum, ref decimal sumToPayOut,
            bool isCloseSession, IUser cashier, IViewManager viewManager)
        {
        }

        /// <summary>
        /// Returns the modified sales when the order is found. Returns a result with no sales when
        /// the order is missing or any step throws. An exception also adds an error notification,
        /// so a failure here is reported instead of propagated.
        /// </summary>
        public BeforeDoChequeActionResult BeforeDoChequeAction(ChequeTask chequeTask, ICashRegisterInfo device,
            CashRegisterChequeExtensions chequeExtensions, IViewManager viewManager)
        {
            try
            {
                Log.Info($"Before do cheque started. OrderId: {chequeTask.OrderId}, OrderNumber: {chequeTask.OrderNumber}");

                var order = innerOperationService.TryGetOrderById(chequeTask.OrderId);
                if (order == null)
                {
                    Log.Warn($"Before do cheque. Can't find order by id. OrderId: {chequeTask.OrderId}, OrderNumber: {chequeTask.OrderNumber}");
                    return new BeforeDoChequeActionResult();
                }

                SetOrderFfdData(order, chequeTask.Sales);
                Log.Info("Before do cheque finished successfully.");
                return new BeforeDoChequeActionResult {Sales = chequeTask.Sales};
            }
            catch (Exception ex)
            {
                innerOperationService.AddErrorMessage(UiResources.ErrorWhileFillingFRData,
                    UiResources.NotificationPluginName);
                Log.Error("Before do cheque failed with exception.", ex);
                return new BeforeDoChequeActionResult();
            }
        }

        /// <summary>
        /// Runs only after a successful cheque for an order that has stored check items, and
        /// returns nothing to the caller. Items are processed one at a time, each service call
        /// awaited before the next item starts.
        /// </summary>
        public async void AfterDoChequeAction(ChequeTask chequeTask, PostResult result, ICashRegisterInfo device,
            IOperationService operationService, IViewManager viewManager)
        {
            Log.Info($"After do cheque started. OrderId: {chequeTask.OrderId}, OrderNumber: {chequeTask.OrderNumber}, " +
                $"IsCancellation: {chequeTask.IsCancellation}, IsSuccess: {result.Success }, Message: {result.Message}");

            var order = innerOperationService.TryGetOrderById(chequeTask.OrderId);
            if (order == null)
            {
                Log.Warn($"After do cheque. Can't find order by id. OrderId: {chequeTask.OrderId}, OrderNumber: {chequeTask.OrderNumber}");
                return;
            }

            var externalDataJson = innerOperationService.TryGetOrderExternalDataByKey(order,
                "OnlineMarkingVerificationPlugin");

            var orderData = string.IsNullOrWhiteSpace(externalDataJson)
                ? new OnlineCheckInfoJson()
                : JsonConvert.DeserializeObject<OnlineCheckInfoJson>(externalDataJson);

            // An order without stored items needs no offline reporting, so this exits before the
            // result is even checked.
            if (!orderData.Items.Any())
            {
                return;
            }

            if (!result.Success)
            {
                return;
            }

            // Refund cheques report each code as returned; all others report it as sold.
            var isRefund = chequeTask.IsRefund;
            foreach (var checkItem in orderData.Items)
            {
                var productName = innerOperationService.GetProductById(checkItem.ProductId).Name;

                OfflineCheckResultBaseModel offlineCheckResult = null;
                if (!GisMtDataHelper.TryGetGisMtDataForProduct(checkItem.ProductId, out var gisMtToken,
                    out var cashRegisterNumber, out var cashRegisterId))
                {
                    Log.Error($"Get data for product was failed. ProductId: {checkItem.ProductId}");
                }
                if (isRefund)
                {
                    // Both branches pass the GIS MT token and cash register values looked up for
                    // the product above.
                    offlineCheckResult = await offlineCheckService.ReturnAsync(checkItem.CommodityMark,
                        gisMtToken, cashRegisterNumber, cashRegisterId);
                }
                else
                {
                    offlineCheckResult = await offlineCheckService.SellAsync(checkItem.CommodityMark,
                        gisMtToken, cashRegisterNumber, cashRegisterId);
                }

                // A failed status becomes a notification whose level follows the status's issue
                // level.
                if (!offlineCheckResult.OfflineCheckStatus.IsSuccess())
                {
                    var issueLevel = offlineCheckResult.OfflineCheckStatus.GetIssueLevel();
                    var message = offlineCheckResult.OfflineCheckStatus.GetIssueMessage();

                    // The localized format for the operation is given the product name, and the
                    // status's own message follows on a new line.
                    var text = string.Format(isRefund ? OfflineCheckResources.Error_Return
                        : OfflineCheckResources.Error_Sell, productName) + Environment.NewLine + message;

                    // Warning becomes a warning; Error and Fatal become an error notification;
                    // any other level throws.
                    switch (issueLevel)
                    {
                        case UiIssueLevel.Warning:
                            innerOperationService.AddWarningMessage(text, UiResources.NotificationPluginName);
                            break;
                        case UiIssueLevel.Error:
                        case UiIssueLevel.Fatal:
                            innerOperationService.AddErrorMessage(text, UiResources.NotificationPluginName);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        public void BeforeZReport(ICashRegisterInfo device, decimal cashRest, IUser authUser, IViewManager viewManager)
        {
        }

        public void BeforeXReport(ICashRegisterInfo device, IUser authUser, IViewManager viewManager)
        {
        }

        public void BeforeOpenSession(ICashRegisterInfo device, IUser authUser, IViewManager viewManager)
        {
        }

        /// <summary>
        /// Applies the same filling as BeforeDoChequeAction, but only for sale-return corrections.
        /// Every other document type, a missing order and any exception return null rather than an
        /// empty result.
        /// </summary>
        public BeforeDoChequeActionResult BeforeDoFfd11CorrectionOnPaymentOrderAction(
            Ffd11CorrectionTask correctionTask, ICashRegisterInfo device, IViewManager viewManager)
        {
            try
            {
                if (correctionTask.DocumentType != CorrectionDocumentType.SaleReturn) return null;

                var order = innerOperationService.TryGetOrderById(correctionTask.OrderId);
                if (order == null)
                {
                    Log.Warn($"Before do correction cheque. Can't find order by id. OrderId: {correctionTask.OrderId}, OrderNumber: {correctionTask.OrderNumber}");
                    return null;
                }

                SetOrderFfdData(order, correctionTask.Sales);
                Log.Info("Before do correction cheque finished successfully.");
                return new BeforeDoChequeActionResult {Sales = correctionTask.Sales};
            }
            catch (Exception ex)
            {
                innerOperationService.AddErrorMessage(UiResources.ErrorWhileFillingFRData,
                    UiResources.NotificationPluginName);
                Log.Error("Before do correction cheque failed with exception.", ex);
                return null;
            }
        }

        /// <summary>
        /// Correction cheques get no offline sell or return report; only their FFD data is filled
        /// beforehand.
        /// </summary>
        public void AfterDoFfd11CorrectionOnPaymentOrderAction(Ffd11CorrectionTask correctionTask,
            PostResult result, ICashRegisterInfo device, IOperationService operationService, IViewManager viewManager)
        {
        }

        public void AfterZReport(ICashRegisterInfo device, PostResult result, IUser authUser, IViewManager viewManager)
        {
        }

        public void AfterXReport(ICashRegisterInfo device, PostResult result, IViewManager viewManager)
        {
        }

        public void AfterPayIn(ICashRegisterInfo device, decimal sum, PostResult result, IViewManager viewManager)
        {
        }

        public void AfterPayOut(ICashRegisterInfo device, decimal sum, PostResult result, IViewManager viewManager)
        {
        }

        public bool IsPrimary => false;
    }
}
