/*
 * Checks marked goods (items with a CommodityMark) in the current order whenever the order
 * changes, the screen changes, or the cashier moves to payment. Each check first looks for marks
 * repeated inside the order or found in other orders. It then runs a local price check, an online
 * check and, if the online check allows it, an offline check on every item not yet recorded.
 * Results are stored as JSON in the order's external data under the
 * "OnlineMarkingVerificationPlugin" key, and that stored list decides which items are skipped next
 * time. Items that fail are removed with a popup while the order is being edited, but only
 * reported when navigating to payment, where a shortfall cancels the navigation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.Data.Organization.Sections;
using Brarovo.Front.Api.Data.Screens;
using Brarovo.Front.Api.Exceptions;
using Brarovo.Front.Api.Extensions;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Extensions;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.ExternalDataJson;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OrderCheckInfo;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.UI;
using Brarovo.Front.Api.OperationContexts;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin
{
    #region OrdersTracker

    /// <summary>
    /// Lives from construction until Dispose, reacting only through the three notification
    /// subscriptions made in the constructor.
    /// </summary>
    public class OrdersTracker : IDisposable
    {
        /// <summary>
        /// Static, yet assigned in every constructor call, so all instances share the logger
        /// resolved most recently.
        /// </summary>
        private static ILog Log;

        /// <summary>
        /// Holds the notification subscriptions so that Dispose can end all of them at once.
        /// </summary>
        private readonly CompositeDisposable subscriptions;
        private readonly IConfigService configService;
        private readonly IOperationService operationService;
        private readonly ILocalCheckService localCheckService;
        private readonly IOfflineCheckService offlineCheckService;
        private readonly IOnlineCheckService onlineCheckService;

        /// <summary>
        /// Last screen reported by ScreenChanged; CheckOrder and NavigatingToPaymentScreen read it
        /// to decide whether to act.
        /// </summary>
        private IScreen currentScreen;

        #region public

        #region ctors

        /// <summary>
        /// Resolves services first and subscribes last, so no handler can run before the fields it
        /// uses are set.
        /// </summary>
        public OrdersTracker()
        {
            Log = ServiceProvider.GetService<ILog>();
            operationService = ServiceProvider.GetService<IOperationService>();
            localCheckService = ServiceProvider.GetService<ILocalCheckService>();
            offlineCheckService = ServiceProvider.GetService<IOfflineCheckService>();
            onlineCheckService = ServiceProvider.GetService<IOnlineCheckService>();
            configService = ServiceProvider.GetService<IConfigService>();

            subscriptions = new CompositeDisposable
            {
                PluginContext.Notifications.OrderChanged.Subscribe(OrderChanged),
                PluginContext.Notifications.ScreenChanged.Subscribe(ScreenChanged),
                PluginContext.Notifications.NavigatingToPaymentScreen.Subscribe(NavigatingToPaymentScreen)
            };
        }

        #endregion ctors

        #region IDisposable Members

        /// <summary>
        /// After this no further order, screen or payment notifications reach the tracker.
        /// </summary>
        public void Dispose()
        {
            subscriptions.Dispose();
        }

        #endregion IDisposable Members

        #endregion public

        /// <summary>
        /// Builds popup text such as "Milk" + blank line + base message, and optionally a line
        /// break and extra text, e.g. "Milk\n\nBlocked\nPrice differs".
        /// </summary>
        private string CreateMessage(string displayName, string baseMessage, string extraMessage = null)
        {
            var sb = new StringBuilder();
            sb.AppendLine(displayName);
            sb.AppendLine();
            sb.Append(baseMessage);

            // Without extra text the result ends right after the base message, with no trailing
            // newline.
            if (extraMessage == null)
                return sb.ToString();

            sb.AppendLine();
            sb.Append(extraMessage);
            return sb.ToString();
        }

        /// <summary>
        /// An item needs checking only if it has a non-empty mark and no stored result matches both
        /// its mark and its item id.
        /// </summary>
        private static bool IsNeedCheck(
            IOrderProductItem orderProductItem,
            List<OnlineCodeCheckInfoJson> externalData)
        {
            if (string.IsNullOrEmpty(orderProductItem.CommodityMark))
            {
                return false;
            }

            // Both fields must match, so an item whose mark was changed no longer matches its old
            // entry and is checked again.
            if (externalData.Any(exDataCheck => exDataCheck.CommodityMark == orderProductItem.CommodityMark
                                                && exDataCheck.OrderItemId == orderProductItem.Id))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The result is lazy: the filter runs each time the sequence is enumerated.
        /// </summary>
        private IEnumerable<IOrderProductItem> GetItemsThatNeedCheck(
            OrderEditContext context,
            List<OnlineCodeCheckInfoJson> externalData = null)
        {
            // When no list is passed, it is loaded through GetActualExternalData, which can also
            // rewrite the order's stored data while tidying it.
            var actualExternalData = externalData ?? GetActualExternalData(context);

            return context.Order.Items
                .OfType<IOrderProductItem>()
                .Where(item => IsNeedCheck(item, actualExternalData));
        }


        /// <summary>
        /// Entry point for order and screen notifications; runs the full check with canDelete set,
        /// so failing items are removed from the order.
        /// </summary>
        private void CheckOrder(IOrder order)
        {
            try
            {
                // Because && binds tighter than ||, this exits either on a delivery screen with
                // delivery orders disabled, or on any screen that is not an order edit screen.
                if (currentScreen is IDeliveryOrderEditScreen && !configService.PluginSettingsConfig.EnabledPluginForDeliveryOrders
                    || currentScreen is not IOrderEditScreen)
                {
                    return;
                }

                // Orders without any marked product item are left alone and never opened for
                // editing.
                if (order.Items.OfType<IOrderProductItem>().All(c => string.IsNullOrEmpty(c.CommodityMark)))
                {
                    return;
                }

                // The check body runs inside TryEditCurrentOrder; the exceptions it lets escape
                // are handled by the catch blocks below.
                operationService.TryEditCurrentOrder(context =>
                {
                    // The current order may differ from the one in the notification; only the
                    // notified order is checked.
                    if (context.Item1.Id != order.Id)
                    {
                        return;
                    }

                    // Orders that are deleted, closed or billed are not checked or changed.
                    switch (context.Item1.Status)
                    {
                        case OrderStatus.Deleted:
                        case OrderStatus.Closed:
                        case OrderStatus.Bill:
                            return;
                    }

                    // The edit context gives later steps the order plus the operation service and
                    // view manager they need.
                    var orderEditContext = new OrderEditContext(context);

#region DuplicatesCheck

                    // Duplicate checks run before the marking checks, so items whose marks they
                    // pass to ChangeOrderItemMarkingCode are handled before the pending list is
                    // built.
                    CheckOrderDuplicates(orderEditContext);

                    CheckAllOrderDuplicates(orderEditContext);

#endregion

                    // The cleaned list is loaded once and reused, both for filtering and as the
                    // base list that CheckOrderItems extends and saves.
                    var actualExternalData = GetActualExternalData(orderEditContext);
                    var itemsThatNeedCheck = GetItemsThatNeedCheck(orderEditContext, actualExternalData)
                        .ToArray();

                    // If every marked item already has a stored result, nothing is written back.
                    if (!itemsThatNeedCheck.Any())
                    {
                        return;
                    }

                    var items = itemsThatNeedCheck
                        .Select(product => new ProductCheckInfo(orderEditContext, product))
                        .ToList<ICheckInfo>();

                    // canDelete true means a failed item is shown in a popup and removed from the
                    // order.
                    CheckOrderItems(orderEditContext, actualExternalData, items, canDelete: true);
                });
            }
            catch (NotSupportedException)
            {
                // This context is built without a view manager, so only the notification path
                // below may use it.
                var orderEditContext = new OrderEditContext(order, operationService);
                if (!GetItemsThatNeedCheck(orderEditContext).Any())
                {
                    return;
                }

                // The warning is shown only when some marked item still lacks a stored result.
                operationService.AddWarningMessage(
                    UiResources.ErrorOrderChangedOnNotSupportedScreen,
                    UiResources.NotificationPluginName);

                Log.Warn($"Not supported exception while trying edit current order. Order: {order.Id}");
            }
            catch (OperationCanceledException)
            {
                // Cancellation is only logged and shows no message to the user.
                Log.Warn($"Operation canceled exception while trying edit current order. Order: {order.Id}");
            }
            catch (Exception ex)
            {
                // Any other failure shows a generic error notification and logs the exception with
                // the order id.
                operationService.AddErrorMessage(
                    UiResources.ErrorWhileOrderChanged,
                    UiResources.NotificationPluginName);

                Log.Error($"Error while trying edit current order. Order: {order.Id}", ex);
            }
        }

        /// <summary>
        /// Removed orders are ignored; added and changed orders are checked.
        /// </summary>
        private void OrderChanged(EntityChangedEventArgs<IOrder> orderEntity)
        {
            if (orderEntity.EventType == EntityEventType.Removed)
            {
                return;
            }

            CheckOrder(orderEntity.Entity);
        }

        /// <summary>
        /// Opening an order edit screen triggers a check of the order shown on it.
        /// </summary>
        private void ScreenChanged(IScreen screen)
        {
            // Stored before CheckOrder runs, because CheckOrder reads currentScreen to decide
            // whether to proceed.
            currentScreen = screen;
            if (currentScreen is IOrderEditScreen orderEditScreen)
            {
                CheckOrder(orderEditScreen.Order);
            }
        }

#region Check routines

        /// <summary>
        /// Replaces the plugin's stored JSON with the given list, retrying when the order was
        /// modified concurrently.
        /// </summary>
        private void UpdateOrderExternalData(OrderEditContext context, OnlineCheckInfoJson newExternalData)
        {
            var attempt = 0;
            var repeatNeeded = true;
            while (repeatNeeded)
            {
                try
                {
                    // Reloads the order on every attempt, so each retry works on the latest
                    // version after an EntityModifiedException.
                    context.UpdateOrder();
                    var order = context.Order;

                    var editSession = context.OperationService.CreateEditSession();

                    editSession.AddOrderExternalData(
                        "OnlineMarkingVerificationPlugin", 
                        new ExternalDataItem(
                            JsonConvert.SerializeObject(newExternalData),
                            isPublic: false), 
                        order);

                    // Submits only when the session holds changes, so identical data causes no
                    // write.
                    if (editSession.HasChanges)
                    {
                        context.OperationService.SubmitChanges(editSession, context.OperationService.GetDefaultCredentials());
                    }

                    repeatNeeded = false;
                }
                catch (EntityModifiedException)
                {
                    // The post-increment compares the old value: the first five failures sleep 300
                    // ms and retry, and the sixth rethrows, giving six attempts and 1.5 s of
                    // waiting at most.
                    if (attempt++ == 5)
                        throw;
                    Thread.Sleep(300);
                }
            }
        }


        /// <summary>
        /// Runs before the payment screen opens and uses canDelete false, so failures are reported
        /// but items stay. Throwing OperationCanceledException from here stops the navigation.
        /// </summary>
        private void NavigatingToPaymentScreen(
            (IOrder order,
                IPointOfSale pointOfSale,
                IOperationService operationService,
                IViewManager viewManager,
                INavigatingToPaymentScreenOperationContext operationContext) tuple)
        {
            // Unlike CheckOrder, this path does not require an order edit screen; it only skips
            // delivery screens when delivery orders are disabled.
            if (currentScreen is IDeliveryOrderEditScreen && !configService.PluginSettingsConfig.EnabledPluginForDeliveryOrders)
            {
                return;
            }

            // Orders without marked product items pass through to payment unchecked.
            if (tuple.order.Items.OfType<IOrderProductItem>().All(c => string.IsNullOrEmpty(c.CommodityMark)))
            {
                return;
            }

            // The context uses the service and view manager supplied with the event.
            var orderEditContext = new OrderEditContext(tuple.order, tuple.operationService, tuple.viewManager);
            try
            {
                // Loading the stored data here may already rewrite it, dropping entries for items
                // that left the order.
                var alreadyCheckedItems =
                    GetActualExternalData(orderEditContext);

                // Uses IsNullOrWhiteSpace, so marks made only of spaces count as unmarked here,
                // while IsNeedCheck would include them.
                var itemsNeedCheck = orderEditContext.Order.Items
                    .OfType<IOrderProductItem>()
                    .Where(x => !string.IsNullOrWhiteSpace(x.CommodityMark)
                                && !alreadyCheckedItems.Any(y => y.CommodityMark == x.CommodityMark
                                                                 && y.OrderItemId == x.Id))
                    .ToList();

                var itemsExceptAlreadyChecked = new List<IOrderProductItem>();
                foreach (var item in itemsNeedCheck)
                {
                    if (alreadyCheckedItems.FirstOrDefault(s => !string.IsNullOrWhiteSpace(s.CommodityMark)
                                                                && s.CommodityMark == item.CommodityMark
                                                                && s.OrderItemId == item.Id) == null)
                    {
                        itemsExceptAlreadyChecked.Add(item);
                    }
                }

                // Every pending item goes to CheckOrderItems, which returns how many got a new
                // stored result.
                var checkList = itemsNeedCheck
                    .Select(product => new ProductCheckInfo(orderEditContext, product))
                    .ToList<ICheckInfo>();

                // Passes canDelete false, so a failing item only adds a warning and lowers the
                // returned count.
                var checkOrderItemsResult =
                    CheckOrderItems(orderEditContext, alreadyCheckedItems, checkList, false);

                // Navigation goes ahead only if every pending item produced a stored result, e.g.
                // three pending items and two successes cancel it.
                if (itemsExceptAlreadyChecked.Count != checkOrderItemsResult)
                {
                    throw new OperationCanceledException(UiResources.Error_NavigatingToPaymentScreenCanceled);
                }
            }
            catch (OperationCanceledException ex)
            {
                // Shows the cancellation text as a warning, then rethrows so the navigation is
                // cancelled.
                operationService.AddWarningMessage(ex.Message, UiResources.NotificationPluginName);
                Log.Warn($"Operation canceled exception while trying edit current order. Order: {orderEditContext.Order.Id}");
                throw;
            }
            catch (Exception ex)
            {
                operationService.AddErrorMessage(
                    UiResources.ErrorWhileOrderChanged,
                    UiResources.NotificationPluginName);

                Log.Error($"Error while trying edit current order. Order: {orderEditContext.Order.Id}", ex);
                // Other errors are turned into the same cancellation, with the original exception
                // kept as the inner one.
                throw new OperationCanceledException(UiResources.Error_NavigatingToPaymentScreenCanceled, ex);
            }
        }

        /// <summary>
        /// Keeps only stored entries whose OrderItemId still belongs to a product item in the
        /// order, matching by id only and not by mark.
        /// </summary>
        private List<OnlineCodeCheckInfoJson> CleanupExternalData(
            OrderEditContext context,
            OnlineCheckInfoJson exDataList,
            List<ICheckInfo> orderItemsList)
        {
            var cleanedExDataList = new List<OnlineCodeCheckInfoJson>();

            // For example, if stored entries exist for items A, B and C and B was removed from the
            // order, A and C are kept.
            foreach (var exItem in exDataList.Items)
            {
                if (orderItemsList.Any(x => x.OrderItemId == exItem.OrderItemId))
                {
                    cleanedExDataList.Add(exItem);
                }
            }

            // Writes the order only when something was dropped, so a list that is already tidy
            // costs no edit.
            if (cleanedExDataList.Count != exDataList.Items.Count)
            {
                UpdateOrderExternalData(
                    context,
                    new OnlineCheckInfoJson
                    {
                        Items = cleanedExDataList
                    });
            }

            return cleanedExDataList;
        }

        /// <summary>
        /// Returns the stored check results for the order, with entries for missing items already
        /// dropped.
        /// </summary>
        private List<OnlineCodeCheckInfoJson> GetActualExternalData(OrderEditContext context)
        {
            var externalData =
                context.OperationService.TryGetOrderExternalDataByKey(context.Order, "OnlineMarkingVerificationPlugin");

            // A missing or blank value becomes an empty OnlineCheckInfoJson; non-blank text is
            // parsed as JSON, so malformed text throws.
            var orderData = string.IsNullOrWhiteSpace(externalData)
                ? new OnlineCheckInfoJson()
                : JsonConvert.DeserializeObject<OnlineCheckInfoJson>(externalData);

            var orderItemsList = context.Order.Items.OfType<IOrderProductItem>()
                .Select(product => new ProductCheckInfo(context, product))
                .ToList<ICheckInfo>();

            return CleanupExternalData(context, orderData, orderItemsList);
        }

        /// <summary>
        /// Handles marks repeated inside the current order: it logs them, shows one popup listing
        /// the product names, and then calls ChangeOrderItemMarkingCode for each.
        /// </summary>
        private static void CheckOrderDuplicates(OrderEditContext context)
        {
            // What counts as a duplicate is decided by GetDuplicates; the array is materialised
            // once for logging, the popup and the loop.
            var duplicates = context.Order.Items.OfType<IOrderProductItem>().GetDuplicates().ToArray();
            if (!duplicates.Any())
            {
                return;
            }

            var duplicatesList = duplicates.Select(c =>
            {
                return $"CurrentOrderItemId: {c.Id}, "
                       + $"CurrentOrderItemName: {c.Product.Name}, "
                       + $"CommodityMark: {c.CommodityMark}";
            });

            var duplicatesString = string.Join(Environment.NewLine, duplicatesList);

            Log.Warn($"Duplicates check for current order failed. OrderId: {context.Order.Id}, OrderNumber: {context.Order.Number}, " +
                     $"DuplicatesList: {Environment.NewLine}" +
                     duplicatesString);

            var duplicatesProductNames = string.Join(
                Environment.NewLine,
                duplicates.Select(c => c.Product.Name));

            var errorMessage = string.Format(UiResources.DuplicatesCheck_Order_Failed_Format, duplicatesProductNames);

            context.ViewManager.ShowClosePopup(UiResources.DuplicatesCheck_Order, errorMessage);

            // ChangeOrderItemMarkingCode is given null as its first argument, and the order is
            // reloaded after each call so the next call sees the current version.
            foreach (var orderItem in duplicates)
            {
                context.OperationService
                    .ChangeOrderItemMarkingCode(
                        null, 
                        context.Order, 
                        orderItem, 
                        context.OperationService.GetDefaultCredentials());
                context.UpdateOrder();
            }
        }

        /// <summary>
        /// Compares marks in the current order with marked items in the orders returned by
        /// GetOrders, skipping entries from the current order itself.
        /// </summary>
        private static void CheckAllOrderDuplicates(OrderEditContext context)
        {
            var orders = context.OperationService.GetOrders(false, true);
            var itemsByMark =
                new Dictionary<string, List<(IOrder Order, IOrderProductItem Item)>>();

            foreach (var order in orders)
            {
                // Only items whose product has all package containers with Amount 1 are indexed; a
                // product with no containers also passes, because All is true on an empty
                // sequence.
                var productItems = order.Items.OfType<IOrderProductItem>()
                    .Where(c => !string.IsNullOrEmpty(c.CommodityMark)
                                && c.Product.PackageContainers.All(container => container.Amount == decimal.One));

                foreach (var productItem in productItems)
                {
                    if (!itemsByMark.ContainsKey(productItem.CommodityMark))
                    {
                        itemsByMark[productItem.CommodityMark] =
                            new List<(IOrder Order, IOrderProductItem Item)>();
                    }

                    itemsByMark[productItem.CommodityMark].Add((order, productItem));
                }
            }

            // The current order's items are not filtered by the container rule, so any marked item
            // is looked up.
            var productItemsThatCheck = context.Order.Items.OfType<IOrderProductItem>()
                .Where(c => !string.IsNullOrEmpty(c.CommodityMark))
                .ToArray();

            if (!productItemsThatCheck.Any())
            {
                return;
            }

            var logDuplicatesList = new StringBuilder();
            var dialogDuplicatesList = new StringBuilder();
            var productsWithErrors = new List<IOrderProductItem>();

            foreach (var checkProduct in productItemsThatCheck)
            {
                if (itemsByMark.TryGetValue(checkProduct.CommodityMark, out var list))
                {
                    // An item with several matches in other orders adds one log line and one
                    // dialog line for each match.
                    foreach (var (duplicateOrder, duplicateItem) in list.Where(x => x.Order.Id != context.Order.Id))
                    {
                        logDuplicatesList
                            .AppendLine($"CurrentOrderItemId: {checkProduct.Id}, " +
                                        $"CurrentOrderItemName: {checkProduct.Product.Name}, " +
                                        $"CommodityMark: {checkProduct.CommodityMark}, " +
                                        $"DuplicateOrderNumber: {duplicateOrder.Number}, " +
                                        $"DuplicateOrderStatus: {duplicateOrder.Status}, " +
                                        $"DuplicateItem: {duplicateItem.Product.Name}");

                        // Only the four known statuses get a display text; any other status
                        // throws.
                        var status = duplicateOrder.Status switch
                        {
                            OrderStatus.New => UiResources.OrderStatus_New,
                            OrderStatus.Bill => UiResources.OrderStatus_Bill,
                            OrderStatus.Closed => UiResources.OrderStatus_Closed,
                            OrderStatus.Deleted => UiResources.OrderStatus_Deleted,
                            _ => throw new ArgumentOutOfRangeException()
                        };

                        dialogDuplicatesList.AppendFormatLine(
                            UiResources.DuplicatesCheck_OpenOrders_Item,
                            checkProduct.Product.Name,
                            duplicateOrder.Number,
                            status,
                            string.Join(", ", duplicateOrder.Tables.Select(t => t.Number)),
                            duplicateItem.Product.Name);

                        // The list keeps each failing item once, however many matches it has.
                        if (!productsWithErrors.Contains(checkProduct))
                        {
                            productsWithErrors.Add(checkProduct);
                        }
                    }
                }
            }

            if (!productsWithErrors.Any())
            {
                return;
            }

            Log.Warn($"Duplicates check for open orders failed. OrderId: {context.Order.Id}, OrderNumber: {context.Order.Number}, " +
                $"DuplicatesList: {Environment.NewLine}{logDuplicatesList}");

            var dialogErrorMessage = string.Format(UiResources.DuplicatesCheck_OpenOrders_Failed_Format, dialogDuplicatesList);
            context.ViewManager.ShowClosePopup(UiResources.DuplicatesCheck_Order, dialogErrorMessage);

            // As in CheckOrderDuplicates, the order is reloaded after each
            // ChangeOrderItemMarkingCode call.
            foreach (var orderItem in productsWithErrors)
            {
                context.OperationService
                    .ChangeOrderItemMarkingCode(
                        null,
                        context.Order,
                        orderItem,
                        context.OperationService.GetDefaultCredentials());
                context.UpdateOrder();
            }
        }

        /// <summary>
        /// Returns false only when the cashier declines the price decoded from the code; all other
        /// outcomes return null so the online check still runs.
        /// </summary>
        private bool? ProcessLocalCheck(
            OrderEditContext context,
            ICheckInfo checkItem,
            bool canDelete)
        {
            // Blocks the thread until the async check completes.
            var localCheckRes = 
                localCheckService.LocalCheckAsync(checkItem.CommodityMark, checkItem.Price).GetAwaiter().GetResult();

            switch (localCheckRes.PriceCodeCheckStatus)
            {
                case LocalPriceCodeCheckStatus.PriceIsGreater:
                case LocalPriceCodeCheckStatus.PriceIsLess:
                    {
                        // The decoded price is in hundredths, e.g. 12345 becomes 123.45; "N2"
                        // formats it using the current culture.
                        var decodePriceInLocal = (decimal)localCheckRes.DecodedPrice.Value / 100;
                        var decodePriceInLocalFormatted = decodePriceInLocal.ToString("N2");

                        // Without delete rights the mismatch only adds a warning; the item keeps
                        // its price and checking continues.
                        if (!canDelete)
                        {
                            var message = string.Format(LocalCheckResources.Code_PriceIsNotCorrect_NoDelete,
                                checkItem.DisplayName,
                                checkItem.DisplayPrice,
                                decodePriceInLocalFormatted);

                            operationService.AddWarningMessage(message, UiResources.NotificationPluginName);
                            return null;
                        }

                        var localCheckMessage = string.Format(
                            localCheckRes.PriceCodeCheckStatus.GetIsNotAllowedMessage(),
                            checkItem.DisplayPrice,
                            decodePriceInLocalFormatted);

                        var allMessage = CreateMessage(
                            checkItem.DisplayName,
                            LocalCheckResources.CheckResult_Blocked,
                            localCheckMessage);

                        // Answering yes accepts the code's price; answering no stops the checks
                        // for this item only.
                        var canSale = context.ViewManager.ShowYesNoPopup(UiResources.OnlineCheck, allMessage);
                        if (!canSale)
                        {
                            Log.Info("Sale with price from code was declined by user. Code: " + checkItem.CommodityMark);
                            return false;
                        }

                        // The item's price is set to the decoded price before the online check
                        // runs.
                        checkItem.ChangePrice(decodePriceInLocal);
                        break;
                    }
            }

            // A matching price and an accepted change both end up here.
            return null;
        }

        /// <summary>
        /// Returns true with codeExternalData set on success, false on a rejected or failed
        /// request, and null when the offline check should decide instead.
        /// </summary>
        private bool? ProcessOnlineCheck(
            OrderEditContext context,
            ICheckInfo checkItem,
            bool canDelete,
            out OnlineCodeCheckInfoJson codeExternalData)
        {
            codeExternalData = null;
            var onlineCheckResult = onlineCheckService
                .OnlineCheckAsync(checkItem.CommodityMark, checkItem.GisMtToken, checkItem.CashRegisterNumber)
                .GetAwaiter()
                .GetResult();

            // A failed request goes to the offline check only if its status allows it; otherwise
            // the item fails here.
            if (!onlineCheckResult.OnlineCheckStatus.IsSuccess())
            {
                // Returning null leaves codeExternalData null and lets CheckOrderItems try the
                // offline check.
                if (onlineCheckResult.OnlineCheckStatus.IsCanUseOfflineCheck())
                {
                    return null;
                }

                var allMessage = CreateMessage(
                    checkItem.DisplayName,
                    OnlineCheckResources.CheckResult_RequestFailed,
                    onlineCheckResult.OnlineCheckStatus.GetIssueMessage());

                TryDeleteOrNotification(context, UiResources.OnlineCheck, allMessage, checkItem, canDelete);
                return false;
            }

            // An empty or missing code list also passes control to the offline check.
            if (onlineCheckResult.Codes == null || !onlineCheckResult.Codes.Any())
            {
                return null;
            }

            // Only the first code result is examined.
            var codeCheckResult = 
                onlineCheckResult.Codes.First();

            if (codeCheckResult.CodeCheckStatus != OnlineCodeCheckStatus.IsAllowed)
            {
                var headerMessage = OnlineCheckResources.CheckResult_Blocked;
                var additionalMessage = codeCheckResult.CodeCheckStatus.GetIsNotAllowedMessage();

                switch (codeCheckResult.CodeCheckStatus)
                {
                    // The blocked-code message is a format string filled with the listed names,
                    // joined by commas, or with an empty string if there are none.
                    case OnlineCodeCheckStatus.CodeIsBlocked:
                        var ogvFormatted = string.Empty;

                        if (codeCheckResult.Ogvs.Any())
                        {
                            var ogvList = codeCheckResult.Ogvs
                                .Select(c => c.GetOgvName())
                                .ToArray();

                            ogvFormatted = string.Join(", ", ogvList);
                        }

                        additionalMessage = string.Format(additionalMessage, ogvFormatted);
                        break;
                    // Expiry uses ExpireDate's default ToString, so its format follows the current
                    // culture.
                    case OnlineCodeCheckStatus.IsExpired:
                        var expireDateFormatted = codeCheckResult.ExpireDate.ToString();

                        additionalMessage = string.Format(additionalMessage, expireDateFormatted);
                        break;
                }

                var allMessage = CreateMessage(checkItem.DisplayName, headerMessage, additionalMessage);

                TryDeleteOrNotification(context, UiResources.OnlineCheck, allMessage, checkItem, canDelete);
                return false;
            }

            Log.Info(
                $"Create online check external data for item. Name: {checkItem.Name}, " +
                $"CommodityMark: {checkItem.CommodityMark}, " +
                $"ReqId: {onlineCheckResult.ReqId}, " +
                $"ReqTimestamp: {onlineCheckResult.ReqTimestamp}");

            // Online results leave the last two fields of the new entry null; the offline path
            // fills them.
            codeExternalData = checkItem.CreateNewExternalData(
                onlineCheckResult.ReqId,
                onlineCheckResult.ReqTimestamp?.ToString(),
                null, null);
            return true;
        }

        /// <summary>
        /// Returns true with codeExternalData set when the offline check allows the code, and false
        /// otherwise; a failing item is removed or reported according to canDelete.
        /// </summary>
        private bool? ProcessOfflineCheck(
            OrderEditContext context,
            ICheckInfo checkItem,
            bool canDelete,
            out OnlineCodeCheckInfoJson codeExternalData)
        {
            codeExternalData = null;
            var offLineCheckRes =
                offlineCheckService.CheckAsync(checkItem.CommodityMark, checkItem.GisMtToken, checkItem.CashRegisterNumber,
                        checkItem.CashRegisterId)
                    .GetAwaiter()
                    .GetResult();

            // A failed offline request always counts as a failure; there is no further fallback.
            if (!offLineCheckRes.OfflineCheckStatus.IsSuccess())
            {
                var allMessage =
                    CreateMessage(
                        checkItem.DisplayName,
                        OfflineCheckResources.CheckResult_RequestFailed,
                        offLineCheckRes.OfflineCheckStatus.GetIssueMessage());

                TryDeleteOrNotification(context, UiResources.OfflineCheck, allMessage, checkItem, canDelete);
                return false;
            }

            // Only the first code result is used, and First throws if the list is empty.
            var codeCheckRes =
                offLineCheckRes.Codes.First();

            if (codeCheckRes.CodeCheckStatus != OfflineCodeCheckStatus.IsAllowed)
            {
                var isNotAllowedMessage =
                    codeCheckRes.CodeCheckStatus.GetIsNotAllowedMessage();

                var allMessage =
                    CreateMessage(checkItem.DisplayName, OfflineCheckResources.CheckResult_Blocked, isNotAllowedMessage);

                TryDeleteOrNotification(context, UiResources.OfflineCheck, allMessage, checkItem, canDelete);
                return false;
            }

            // Even a successful offline check adds a warning, so the cashier sees that the offline
            // check allowed the item.
            var message = CreateMessage(checkItem.DisplayName, UiResources.OfflineCheckAllowed);
            operationService.AddWarningMessage(message, UiResources.NotificationPluginName);

            Log.Info(
                $"Create offline check external data for item. Name: {checkItem.Name}, " +
                $"CommodityMark: {checkItem.CommodityMark}, " +
                $"ReqId: {offLineCheckRes.ReqId}, " +
                $"ReqTimestamp: {offLineCheckRes.ReqTimestamp}");

            // The offline entry also stores the response's Inst and Version values.
            codeExternalData = checkItem.CreateNewExternalData(
                offLineCheckRes.ReqId,
                offLineCheckRes.ReqTimestamp?.ToString(),
                offLineCheckRes.Inst,
                offLineCheckRes.Version);

            return true;
        }

        /// <summary>
        /// Runs the checks in order, local then online then offline, and counts the items that
        /// received a new stored entry.
        /// </summary>
        private int CheckOrderItems(
            OrderEditContext context,
            List<OnlineCodeCheckInfoJson> externalDataItems,
            List<ICheckInfo> checkItems,
            bool canDelete)
        {
            var intUpdatedItemsCount = 0;
            // Each item is handled in turn, and the order is reloaded first because earlier items
            // may have changed it.
            foreach (var checkItem in checkItems)
            {
                context.UpdateOrder();
                // Only false skips the item; null from the local check continues to the online
                // check.
                if (ProcessLocalCheck(context, checkItem, canDelete) == false)
                {
                    continue;
                }

                var onlineCheckResult = ProcessOnlineCheck(context, checkItem, canDelete, out var codeExternalData);
                if (onlineCheckResult == true)
                {
                    externalDataItems.Add(codeExternalData);
                    intUpdatedItemsCount++;
                }

                // The offline check runs only when the online check returned null; a false online
                // result ends the item's checks.
                if (onlineCheckResult == null
                    && ProcessOfflineCheck(context, checkItem, canDelete, out var offlineCodeExternalData) == true)
                {
                    externalDataItems.Add(offlineCodeExternalData);
                    intUpdatedItemsCount++;
                }
            }

            // The passed list, now holding old and new entries, is saved even when no item
            // succeeded.
            var newOnlineCheckExternalData = new OnlineCheckInfoJson
            {
                Items = externalDataItems
            };

            UpdateOrderExternalData(context, newOnlineCheckExternalData);
            return intUpdatedItemsCount;
        }

        /// <summary>
        /// Applies the canDelete rule shared by both checks: a modal popup followed by removal, or
        /// a warning notification with a log entry.
        /// </summary>
        private void TryDeleteOrNotification(
            OrderEditContext context,
            string header,
            string resultMessage,
            ICheckInfo checkItem,
            bool canDelete)
        {
            // The popup comes before the removal, so the cashier sees why the item disappears.
            if (canDelete)
            {
                context.ViewManager.ShowClosePopup(header, resultMessage);
                checkItem.RemoveItemFromOrder();
            }
            else
            {
                context.OperationService.AddWarningMessage(resultMessage, UiResources.NotificationPluginName);
                Log.Warn(resultMessage);
            }
        }

#endregion Check routines
    }

#endregion OrdersTracker
}
