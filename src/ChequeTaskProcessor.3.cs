/*
 * Fills FFD 1.2 marking data into cheque sales just before a cheque or a sale correction is
 * printed. The data comes from verification results stored as JSON in the order's external data
 * under the plugin key. Both Before hooks look up the order, then call SetOrderFfdData. That
 * method pairs each stored item with one sale and passes the pair to SetFfdData, which rewrites
 * the sale's marking code in place. Those two hooks catch every exception, log it and show an
 * error message, so no exception leaves them. The other hooks are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.Data.Device.Results;
using Brarovo.Front.Api.Data.Device.Tasks;
using Brarovo.Front.Api.Data.Kitchen;
using Brarovo.Front.Api.Data.OrderCustomData;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Security;
using Brarovo.Front.Api.Data.View;
using Brarovo.Front.Api.Devices;
using Brarovo.Front.Api.Helpers.SelfServiceTerminal;
using Brarovo.Front.Api.Plugins;
using Brarovo.Front.Api.TableMap;
using Brarovo.Front.Api.UI;
using Brarovo.Front.Api.Extensions;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.ExternalDataJson;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Newtonsoft.Json;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin
{
    /// <summary>
    /// Resolves its log and operation service from ServiceProvider in the constructor, so services
    /// must be initialized before an instance is created.
    /// </summary>
    public sealed class ChequeTaskProcessor : IChequeTaskProcessor
    {
        /// <summary>
        /// Static, so each new instance overwrites it and all instances share the log resolved
        /// last.
        /// </summary>
        private static ILog Log;
        private readonly IOperationService innerOperationService;

        public ChequeTaskProcessor()
        {
            Log = ServiceProvider.GetService<ILog>();
            innerOperationService = ServiceProvider.GetService<IOperationService>();
        }

        private void SetOrderFfdData(IOrder order, List<ChequeSale> sales)
        {
            var externalOrderDataJson = innerOperationService.TryGetOrderExternalDataByKey(
                order,
                "OnlineMarkingVerificationPlugin"
            );

            // Blank or whitespace external data becomes a fresh ExternalCheckInfo instead of being
            // deserialized.
            var externalCheckInfo = string.IsNullOrWhiteSpace(externalOrderDataJson)
                ? new ExternalCheckInfo()
                : JsonConvert.DeserializeObject<ExternalCheckInfo>(externalOrderDataJson);

            // Works on a copy so matched sales can be removed without touching the caller's list.
            // Removal lets each sale take at most one stored item. Example: two sales with mark A
            // and product P and two stored items with the same values; the first item fills the
            // first sale, which is removed, so the second item fills the second sale.
            var remainSales = sales.ToList();
            foreach (var checkItem in externalCheckInfo.Items)
            {
                // A sale matches only if it has a non-blank commodity mark equal to the item's and
                // the same product id, so sales without a mark are never filled.
                var sale = remainSales.FirstOrDefault(s =>
                    !string.IsNullOrWhiteSpace(s.CommodityMark)
                    && s.CommodityMark == checkItem.CommodityMark
                    && s.ProductId == checkItem.ProductId
                );
                // An item with no matching sale is logged and skipped, and the remaining items are
                // still processed.
                if (sale is null)
                {
                    Log.Info($"Before do cheque. Can't find sale for external data. CommodityMark: {checkItem.CommodityMark}");
                    continue;
                }

                SetFfdData(checkItem, sale);
                remainSales.Remove(sale);
            }
        }

        /// <summary>
        /// Rewrites the sale's marking code with the commodity mark plus the four verification
        /// attributes, formatted by FiscalRegisterHelper.
        /// </summary>
        private void SetFfdData(ExternalCodeCheckInfo codeCheckInfo, ChequeSale sale)
        {
            if (sale.Ffd12 is null)
            {
                var exception = new InvalidOperationException($"Ffd12 is null.");
                Log.Error(
                    $"Can't fill FFD 1.2 data. Commodity mark: {codeCheckInfo.CommodityMark}",
                    exception
                );
                // Rethrown after logging, so the calling hook's catch shows the error message and
                // returns without sales.
                throw exception;
            }

            // A code that already holds both the ### and the ||| separators counts as filled and
            // is left alone, so running the hook twice does not format it twice.
            if (sale.Ffd12.MarkingCode.Contains("###") && sale.Ffd12.MarkingCode.Contains("|||"))
            {
                Log.Info($"FFD 1.2 data is already filled. Commodity mark: {codeCheckInfo.CommodityMark}");
                return;
            }
            else if (
                codeCheckInfo.ReqId is null &&
                codeCheckInfo.ReqTimestamp is null &&
                codeCheckInfo.Inst is null &&
                codeCheckInfo.Version is null
            )
            {
                // Skipped only when all four attributes are null; if any one is set, the others
                // pass to the helper as null.
                Log.Warn($"Can't fill FFD 1.2 data. Data was empty. Commodity mark: {codeCheckInfo.CommodityMark}");
                return;
            }

            var markingData = FiscalRegisterHelper.GetFormattedCommodityMarkAndAttributes(
                codeCheckInfo.CommodityMark,
                codeCheckInfo.ReqId,
                codeCheckInfo.ReqTimestamp,
                codeCheckInfo.Inst,
                codeCheckInfo.Version
            );

            Log.Info($"Fill FFD 1.2 data: {markingData}");
            // Changes the sale object itself, so the hooks can return the task's own Sales list
            // with the new codes.
            sale.Ffd12.MarkingCode = markingData;
        }

        public void AfterOpenSession(ICashRegisterInfo device, PostResult result, IViewManager viewManager)
        {
        }

        public void AfterDoFfd11CorrectionOnPaymentOrderAction(
            Ffd11CorrectionTask correctionTask,
            PostResult result,
            ICashRegisterInfo device,
            IOperationService operationService,
            IViewManager viewManager
        )
        {
        }

        public void BeforePayIn(
            ICashRegisterInfo device,
            decimal sumToPayIn,
            bool isCloseSession,
            IUser cashier,
            IViewManager viewManager
        )
        {
        }

        public void BeforePayOut(
            ICashRegisterInfo device,
            decimal availableSum,
            ref decimal sumToPayOut,
            bool isCloseSession,
            IUser cashier,
            IViewManager viewManager
        )
        {
        }

        /// <summary>
        /// Returns the task's Sales, now updated, when the order is found and filling succeeds. A
        /// missing order or any exception gives a result whose Sales is left unset.
        /// </summary>
        public BeforeDoChequeActionResult BeforeDoChequeAction(
            ChequeTask chequeTask,
            ICashRegisterInfo device,
            CashRegisterChequeExtensions chequeExtensions,
            IViewManager viewManager
        )
        {
            try
            {
                Log.Info(
                    "Before do cheque started. " +
                    $"OrderId: {chequeTask.OrderId}, OrderNumber: {chequeTask.OrderNumber}"
                );

                var order = innerOperationService.TryGetOrderById(chequeTask.OrderId);
                if (order is null)
                {
                    Log.Warn(
                        "Before do cheque. Can't find order by id. " +
                        $"OrderId: {chequeTask.OrderId}, OrderNumber: {chequeTask.OrderNumber}"
                    );
                    return new BeforeDoChequeActionResult();
                }

                SetOrderFfdData(order, chequeTask.Sales);

                Log.Info($"Before do cheque finished successfully.");
                return new BeforeDoChequeActionResult() { Sales = chequeTask.Sales };
            }
            catch (Exception exception)
            {
                // Adds a user-facing error message on top of the log entry.
                innerOperationService.AddErrorMessage(
                    UiResources.ErrorWhileFillingFRData,
                    UiResources.NotificationPluginName
                );
                Log.Error($"Before do cheque failed with exception.", exception);
                return new BeforeDoChequeActionResult();
            }
        }

        public void AfterDoChequeAction(
            ChequeTask chequeTask,
            PostResult result,
            ICashRegisterInfo device,
            IOperationService operationService,
            IViewManager viewManager
        )
        {
        }

        public void BeforeZReport(
            ICashRegisterInfo device,
            decimal cashRest,
            IUser authUser,
            IViewManager viewManager
        )
        {
        }

        public void BeforeXReport(ICashRegisterInfo device, IUser authUser, IViewManager viewManager)
        {
        }

        public void BeforeOpenSession(ICashRegisterInfo device, IUser authUser, IViewManager viewManager)
        {
        }

        /// <summary>
        /// Handles only sale-type corrections. Other document types, a missing order and any
        /// exception return null, whereas BeforeDoChequeAction returns an empty result in those
        /// cases.
        /// </summary>
        public BeforeDoChequeActionResult BeforeDoFfd11CorrectionOnPaymentOrderAction(
            Ffd11CorrectionTask correctionTask,
            ICashRegisterInfo device,
            IViewManager viewManager
        )
        {
            try
            {
                if (correctionTask.DocumentType != FfdDocumentType.Sale)
                {
                    return null;
                }

                var order = innerOperationService.TryGetOrderById(correctionTask.OrderId);
                if (order is null)
                {
                    Log.Warn(
                        "Before do correction cheque. Can't find order by id. " +
                        $"OrderId: {correctionTask.OrderId}, OrderNumber: {correctionTask.OrderNumber}"
                    );
                    return null;
                }    

                SetOrderFfdData(order, correctionTask.Sales);

                Log.Info($"Before do correction cheque finished successfully.");
                return new BeforeDoChequeActionResult() { Sales = correctionTask.Sales };
            }
            catch (Exception exception)
            {
                innerOperationService.AddErrorMessage(
                    UiResources.ErrorWhileFillingFRData,
                    UiResources.NotificationPluginName
                );
                Log.Error($"Before do correction cheque failed with exception.", exception);
                return null;
            }
        }

        public void AfterZReport(
            ICashRegisterInfo device,
            PostResult result,
            IUser authUser,
            IViewManager viewManager
        )
        {
        }

        public void AfterXReport(ICashRegisterInfo device, PostResult result, IViewManager viewManager)
        {

        }

        public void AfterPayIn(
            ICashRegisterInfo device,
            decimal sum,
            PostResult result,
            IViewManager viewManager
        )
        {
        }

        public void AfterPayOut(
            ICashRegisterInfo device,
            decimal sum,
            PostResult result,
            IViewManager viewManager
        )
        {
        }

        public bool IsPrimary => false;
    }
}
