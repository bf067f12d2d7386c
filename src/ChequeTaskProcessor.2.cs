/*
 * Carries marking-code checks that are stored on an order into the fiscal cheque and then reports
 * the printed codes as sold or returned. Before a cheque is printed, BeforeDoChequeAction reads
 * the plugin's JSON external data from the order. It pairs each recorded check with one sale by
 * commodity mark and product id, and writes the formatted code, request id and timestamp into that
 * sale's FFD 1.2 data. After a successful cheque, AfterDoCheckAction sends each recorded code to
 * the offline check service and turns any failed status into a UI warning or error. Both hooks use
 * services resolved once in the constructor, and every other hook is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.Data.Device.Results;
using Brarovo.Front.Api.Data.Device.Tasks;
using Brarovo.Front.Api.Devices;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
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
        #region .ctor

        /// <summary>
        /// Services are resolved from the shared ServiceProvider, so an instance must be created
        /// only after InitServices has registered them, as the plugin constructor does.
        /// </summary>
        public ChequeTaskProcessor()
        {
            Log = ServiceProvider.GetService<ILog>();
            operationService = ServiceProvider.GetService<IOperationService>();
            configService = ServiceProvider.GetService<IConfigService>();
            offlineCheckService = ServiceProvider.GetService<IOfflineCheckService>();
        }

        #endregion

        #region Methods

        public void AfterOpenSession(ICashRegisterInfo device, PostResult result, IViewManager viewManager)
        {
        }

        public void AfterDoFfd11CorrectionOnPaymentOrderAction(Ffd11CorrectionTask correctionTask, PostResult result, ICashRegisterInfo device,
            IViewManager viewManager)
        {
        }

        public void BeforePayIn(ICashRegisterInfo device, decimal sumToPayIn, bool isCloseSession, Data.Security.IUser cashier, IViewManager viewManager)
        {
        }

        public void BeforePayOut(ICashRegisterInfo device, decimal availableSum, ref decimal sumToPayOut, bool isCloseSession,
            Data.Security.IUser cashier, IViewManager viewManager)
        {
        }

        public BeforeDoChequeActionResult BeforeDoChequeAction(ChequeTask chequeTask, ICashRegisterInfo device,
            CashRegisterChequeExtensions chequeExtensions,
            IViewManager viewManager)
        {
            // Any exception in this hook becomes an error notification and a result with no Sales
            // set. This includes the InvalidOperationException that SetFfdData throws when Ffd12
            // is null.
            try
            {
                Log.Info("Before do cheque started. " +
                         $"OrderId: {chequeTask.OrderId}, OrderNumber: {chequeTask.OrderNumber}");

                Data.Orders.IOrder order = operationService.TryGetOrderById(chequeTask.OrderId);
                if (order == null)
                {
                    Log.Warn("Before do cheque. Can't find order by id. " +
                             $"OrderId: {chequeTask.OrderId}, OrderNumber: {chequeTask.OrderNumber}");
                    return new BeforeDoChequeActionResult();
                }

                // Both cheque hooks read the same key, and the plugin registers its external
                // operation under that name. Empty or whitespace data becomes an info object with
                // no items.
                string orderExternalData = operationService.TryGetOrderExternalDataByKey(order, "OnlineMarkingVerificationPlugin");
                var onlineCheckInfo = string.IsNullOrWhiteSpace(orderExternalData)
                    ? new OnlineCheckInfoJson()
                    : Newtonsoft.Json.JsonConvert.DeserializeObject<OnlineCheckInfoJson>(orderExternalData);

                // When the order has no recorded checks, the default result is returned and no
                // sale is touched.
                if (!onlineCheckInfo.Items.Any())
                {
                    return new BeforeDoChequeActionResult();
                }

                var modifiedSales = chequeTask.Sales.ToList();

                // A second list is kept so that matched sales can be removed from the search
                // without shrinking modifiedSales, which is the list returned as Sales.
                var notFoundSales = modifiedSales.ToList();

                foreach (var onlineCheckItem in onlineCheckInfo.Items)
                {
                    // The first still-unmatched sale with a non-blank mark equal to the item's
                    // mark and the same product id is chosen. Each sale serves at most one item.
                    // With two items for product 7 and mark X and two such sales, each item fills
                    // a different sale. With only one such sale, the second item is logged and
                    // skipped.
                    var sale =
                        notFoundSales.FirstOrDefault(s => !string.IsNullOrWhiteSpace(s.CommodityMark) && s.CommodityMark == onlineCheckItem.CommodityMark
                                                          && s.ProductId == onlineCheckItem.ProductId);
                    if (sale == null)
                    {
                        Log.Info("Before do cheque. Can't find sale for external data. " +
                                 $"CommodityMark: {onlineCheckItem.CommodityMark}");
                        continue;
                    }

                    SetFfdData(onlineCheckItem, sale);

                    notFoundSales.Remove(sale);
                }

                Log.Info("Before do cheque finished successfully.");

                // Only this success path returns Sales; every early exit and the catch return an
                // empty result.
                return new BeforeDoChequeActionResult
                {
                    Sales = modifiedSales
                };
            }
            catch (Exception e)
            {
                operationService.AddErrorMessage(UiResources.ErrorWhileFillingFRData, UiResources.NotificationPluginName);
                Log.ErrorFormat("Error while BeforeDoChequeAction event: {0}", e.Message);
                return new BeforeDoChequeActionResult();
            }
        }

        /// <summary>
        /// Runs after the fiscal register has finished the cheque. Reporting happens only when the
        /// order is found, the order has recorded items and the register reports success.
        /// </summary>
        public async void AfterDoCheckAction(ChequeTask chequeTask, PostResult result, ICashRegisterInfo device, IViewManager viewManager)
        {
            Log.Info("After do cheque started. " +
                     $"OrderId: {chequeTask.OrderId}, OrderNumber: {chequeTask.OrderNumber}, " +
                     $"IsCancellation: {chequeTask.IsCancellation}, IsSuccess: {result.Success}, " +
                     $"Message: {result.Message}");

            var order = operationService.TryGetOrderById(chequeTask.OrderId);
            if (order == null)
            {
                Log.Warn("After do cheque. Can't find order by id. " +
                         $"OrderId: {chequeTask.OrderId}, OrderNumber: {chequeTask.OrderNumber}");
                return;
            }

            string orderExternalData = operationService.TryGetOrderExternalDataByKey(order, "OnlineMarkingVerificationPlugin");
            var onlineCheckInfo = string.IsNullOrWhiteSpace(orderExternalData)
                ? new OnlineCheckInfoJson()
                : Newtonsoft.Json.JsonConvert.DeserializeObject<OnlineCheckInfoJson>(orderExternalData);

            if (!onlineCheckInfo.Items.Any())
            {
                return;
            }

            if (!result.Success)
            {
                return;
            }

            // IsRefund picks ReturnAsync over SellAsync for every item in the cheque;
            // IsCancellation is only logged.
            var isRefund = chequeTask.IsRefund;

            // Items are handled one after another, and each offline call is awaited before the
            // next product is looked up.
            foreach (var onlineCheckItem in onlineCheckInfo.Items)
            {
                var product = operationService.GetProductById(onlineCheckItem.ProductId);
                var productName = product.Name;

                OfflineCheckResultBaseModel offlineCheckResult = null;

                // A failed lookup is only logged, and the loop does not skip the item.
                if (!GisMtDataHelper.TryGetGisMtDataForProduct(onlineCheckItem.ProductId, out var serverUri, out var accessToken))
                {
                    Log.Error($"Get data for product was failed. ProductId: {onlineCheckItem.ProductId}");
                }

                if (isRefund)
                {
                    offlineCheckResult = await offlineCheckService.ReturnAsync(onlineCheckItem.CommodityMark, serverUri, accessToken);
                }
                else
                {
                    offlineCheckResult = await offlineCheckService.SellAsync(onlineCheckItem.CommodityMark, serverUri, accessToken);
                }

                // A non-success status is mapped to a level and a message. Warning produces a
                // warning notification, while Error and Reject produce an error notification. The
                // text is the sell or return resource filled with the product name, then a newline
                // and the issue message.
                if (!offlineCheckResult.OfflineCheckStatus.IsSuccess())
                {
                    var issueLevel = offlineCheckResult.OfflineCheckStatus.GetIssueLevel();
                    var issueMessage = offlineCheckResult.OfflineCheckStatus.GetIssueMessage();
                    switch (issueLevel)
                    {
                        case UiIssueLevel.Warning:
                            operationService.AddWarningMessage(
                                string.Format(isRefund ? OfflineCheckResources.Error_Return : OfflineCheckResources.Error_Sell, productName) + Environment.NewLine +
                                issueMessage, UiResources.NotificationPluginName);
                            break;
                        case UiIssueLevel.Error:
                        case UiIssueLevel.Reject:
                            operationService.AddErrorMessage(
                                string.Format(isRefund ? OfflineCheckResources.Error_Return : OfflineCheckResources.Error_Sell, productName) + Environment.NewLine +
                                issueMessage, UiResources.NotificationPluginName);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
        }

        /// <summary>
        /// Requires sale.Ffd12 to exist; otherwise it logs and throws, and the caller's catch
        /// handles it. The stored mark, ReqId and ReqTimestamp are combined by the helper into the
        /// value written to MarkingCode.
        /// </summary>
        private void SetFfdData(OnlineCodeCheckInfoJson onlineCodeCheckDataItem, ChequeSale sale)
        {
            string markingCode;

            if (sale.Ffd12 == null)
            {
                var invalidOperationException = new InvalidOperationException("Ffd12 is null.");
                Log.Error("Can't fill FFD 1.2 data", invalidOperationException);
                throw invalidOperationException;
            }

            markingCode = FiscalRegisterHelper.GetFormattedCommodityMarkAndAttributes(onlineCodeCheckDataItem.CommodityMark,
                onlineCodeCheckDataItem.ReqId, onlineCodeCheckDataItem.ReqTimestamp);
            Log.Info($"Fill FFD 1.2 data: {markingCode}");
            sale.Ffd12.MarkingCode = markingCode;
        }

        public void BeforeZReport(ICashRegisterInfo device, decimal cashRest, Data.Security.IUser authUser, IViewManager viewManager)
        {
        }

        public void BeforeXReport(ICashRegisterInfo device, Data.Security.IUser authUser, IViewManager viewManager)
        {
        }

        public void BeforeOpenSession(ICashRegisterInfo device, Data.Security.IUser authUser, IViewManager viewManager)
        {
        }

        /// <summary>
        /// Returns null, whereas BeforeDoChequeAction returns an empty result object when it has
        /// nothing to change.
        /// </summary>
        public BeforeDoChequeActionResult BeforeDoFfd11CorrectionOnPaymentOrderAction(Ffd11CorrectionTask correctionTask, ICashRegisterInfo device,
            IViewManager viewManager)
        {
            return null;
        }

        /// <summary>
        /// Left empty; post-cheque reporting is done in AfterDoCheckAction.
        /// </summary>
        public void AfterDoChequeAction(ChequeTask chequeTask, PostResult result, ICashRegisterInfo device, IOperationService operationService,
            IViewManager viewManager)
        {
        }

        public void AfterZReport(ICashRegisterInfo device, PostResult result, Data.Security.IUser authUser, IViewManager viewManager)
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

        #endregion
        #region Properties

        public bool IsPrimary { get; } = false;

        #endregion
        #region Private fields

        /// <summary>
        /// Static, so it is shared by every instance and reassigned by each constructor call.
        /// </summary>
        private static ILog Log;
        private readonly IOperationService operationService;
        private readonly IConfigService configService;
        private readonly IOfflineCheckService offlineCheckService;

        #endregion
    }
}
