/*
 * Watches order, screen and payment-navigation notifications and checks the marked product items
 * in the current order. Each check first clears marking codes that are duplicated within the order
 * or across other orders. It then runs each marked item without a stored record through the TsPiot
 * online check, falling back to the local code check when the online result is allowed but has no
 * Mrp. Per-item results are saved as JSON external data on the order under a fixed key, and every
 * read prunes that data to items still in the order, so reading can also write. The last seen
 * screen is shared state that decides whether checks run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Brarovo.Front.Api.Attributes.JetBrains;
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.Data.Screens;
using Brarovo.Front.Api.Exceptions;
using Brarovo.Front.Api.Extensions;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.ExternalDataJson;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OrderCheckInfo;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.TsPiotCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.UI;
using Brarovo.Front.Api.OperationContexts;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin
{
    /// <summary>
    /// Built without arguments and resolves its own services; its subscriptions stay active until
    /// Dispose is called.
    /// </summary>
    [UsedImplicitly]
    public class OrdersTracker : IDisposable
    {
        /// <summary>
        /// Retry limit for UpdateOrderExternalData: with the post-increment test, a write is tried
        /// up to six times (one try plus five retries) before the EntityModifiedException is
        /// rethrown.
        /// </summary>
        private const int MaxWaitOrderUpdateCount = 5;
        /// <summary>
        /// Pause in milliseconds between those retries, passed to Thread.Sleep.
        /// </summary>
        private const int WaitOrderUpdateInterval = 300;

        /// <summary>
        /// Filled by the constructor; Dispose pops from it, so subscriptions are released in
        /// reverse order of creation.
        /// </summary>
        [NotNull] private readonly Stack<IDisposable> subscriptions;

        [NotNull] private readonly IConfigService configService;
        [NotNull] private readonly IOperationService operationService;

        [NotNull] private readonly ILocalCheckService localCheckService;
        [NotNull] private readonly ITsPiotService tsPiotService;

        /// <summary>
        /// Set by ScreenChanged. It is null until the first notification, and CheckOrder does
        /// nothing then because null is not an IOrderEditScreen.
        /// </summary>
        [CanBeNull] private IScreen currentScreen;


        public OrdersTracker()
        {
            // Log is a static field, so each new tracker replaces the logger used by every
            // instance, including the static duplicate checks.
            Log = ServiceProvider.GetService<ILog>();

            operationService = ServiceProvider.GetService<IOperationService>();

            localCheckService = ServiceProvider.GetService<ILocalCheckService>();
            tsPiotService = ServiceProvider.GetService<ITsPiotService>();

            configService = ServiceProvider.GetService<IConfigService>();

            // The stack must exist before the subscriptions below are pushed into it.
            subscriptions = new Stack<IDisposable>();

            // OrderChanged and ScreenChanged run the editing check that can remove items;
            // NavigatingToPaymentScreen runs the non-removing check that can throw to its caller.
            subscriptions.Push(PluginContext.Notifications.OrderChanged.Subscribe(OrderChanged));
            subscriptions.Push(PluginContext.Notifications.ScreenChanged.Subscribe(ScreenChanged));
            subscriptions.Push(PluginContext.Notifications.NavigatingToPaymentScreen.Subscribe(NavigatingToPaymentScreen));
        }

        /// <summary>
        /// Builds a popup or warning text from the display name on its own line, an optional blank
        /// line, the base message, and the extra message on a following line. Example: ("Milk",
        /// "Blocked", "Expired") gives Milk, an empty line, Blocked and Expired on four lines; with
        /// isNeedNewLine false the empty line is dropped.
        /// </summary>
        [NotNull]
        private string CreateMessage(
            [NotNull] string displayName,
            [NotNull] string baseMessage,
            string extraMessage = null,
            bool isNeedNewLine = true)
        {
            var messageBuilder = new System.Text.StringBuilder();

            messageBuilder.AppendLine(displayName);

            if (isNeedNewLine)
                messageBuilder.AppendLine();

            messageBuilder.Append(baseMessage);

            // With no extra message the text ends right after the base message, with no trailing
            // line break.
            if (extraMessage == null)
                return messageBuilder.ToString();

            messageBuilder.AppendLine();
            messageBuilder.Append(extraMessage);

            return messageBuilder.ToString();
        }

        /// <summary>
        /// An item needs checking only when it has a marking code and no stored record matches both
        /// that code and its item id. A record for the same code on another item, or for the same
        /// item with a different code, does not count.
        /// </summary>
        private static bool IsNeedCheck([NotNull] IOrderProductItem orderProductItem,
            [NotNull] List<ExternalCodeCheckInfo> externalData)
        {
            if(string.IsNullOrEmpty(orderProductItem.CommodityMark))
                return false;

            if (externalData.Any(exDataCheck => exDataCheck.CommodityMark == orderProductItem.CommodityMark &&
                                                exDataCheck.OrderItemId == orderProductItem.Id))
                return false;

            return true;
        }

        /// <summary>
        /// Where is lazy, so the filter runs when the caller enumerates it. The external data is
        /// read at once, though, and that read may rewrite the order's stored data through
        /// CleanupExternalData.
        /// </summary>
        [NotNull]
        private IEnumerable<IOrderProductItem> GetItemsThatNeedCheck([NotNull] OrderEditContext context,
            List<ExternalCodeCheckInfo> externalData = null)
        {
            var actualExternalData = externalData ?? GetActualExternalData(context);

            return
                context.Order.Items
                    .OfType<IOrderProductItem>()
                    .Where(item => IsNeedCheck(item, actualExternalData));
        }

        private void CheckOrder([NotNull] IOrder order)
        {
            try
            {
                // && binds tighter than ||, so this returns when a delivery screen is shown while
                // delivery orders are disabled, or when the current screen is not an order edit
                // screen at all (null included).
                if (currentScreen is IDeliveryOrderEditScreen && !configService.PluginSettingsConfig
                        .EnabledPluginForDeliveryOrders || !(currentScreen is IOrderEditScreen))
                    return;

                // Orders with no marked product item need no duplicate or online checks, so no
                // edit is started.
                if (order.Items.OfType<IOrderProductItem>()
                    .All(c => string.IsNullOrEmpty(c.CommodityMark)))
                    return;

                // The callback gets the order from TryEditCurrentOrder. Item1 is compared by id
                // because the notified order may not be the one currently open.
                operationService.TryEditCurrentOrder(context =>
                {
                    if (context.Item1.Id != order.Id)
                        return;

                    // Orders at bill, closed or deleted status are left untouched.
                    switch (context.Item1.Status)
                    {
                        case OrderStatus.Bill:
                        case OrderStatus.Closed:
                        case OrderStatus.Deleted:
                            return;
                    }

                    var orderEditContext = new OrderCheckInfo.OrderEditContext(context);

                    // Duplicate codes are reset first, and context.Order is refreshed after each
                    // reset, so the reads below work on the current items.
                    CheckOrderDuplicates(orderEditContext);
                    CheckAllOrderDuplicates(orderEditContext);

                    // The same list is passed on, so CheckOrderItems appends new records to the
                    // pruned data instead of reading the order again.
                    var externalData = GetActualExternalData(orderEditContext);

                    var toCheckItems = GetItemsThatNeedCheck(orderEditContext, externalData).ToArray();

                    if (!toCheckItems.Any())
                        return;

                    var orderCheckInfoItems = toCheckItems.Select(product =>
                            new ProductCheckInfo(orderEditContext, product))
                        .ToList<ICheckInfo>();


                    // canDelete is true here: failing items are removed after a popup, and price
                    // mismatches ask the user.
                    CheckOrderItems(orderEditContext, externalData, orderCheckInfoItems, true);
                });
            }
            catch (NotSupportedException)
            {
                // Fallback when the order cannot be edited from the current screen. The context
                // has no view manager, so only a warning is shown, and only when some marked item
                // still has no record.
                var context = new OrderCheckInfo.OrderEditContext(order, operationService, null);

                if (!GetItemsThatNeedCheck(context).Any())
                    return;

                operationService.AddWarningMessage(UiResources.ErrorOrderChangedOnNotSupportedScreen,
                    UiResources.NotificationPluginName);


                Log.Warn($"Not supported exception while trying edit current order. Order: {order.Id}");
            }
            catch (OperationCanceledException)
            {
                // Cancellation is only logged; the user sees no message.
                Log.Warn($"Operation canceled exception while trying edit current order. Order: {order.Id}");
            }
            catch (Exception e)
            {
                // Any other failure is shown to the user and logged with the exception, and it is
                // not rethrown to the notification source.
                operationService.AddErrorMessage(UiResources.ErrorWhileOrderChanged, UiResources.NotificationPluginName);


                Log.Error($"Error while trying edit current order. Order: {order.Id}", e);
            }
        }

        private void OrderChanged([NotNull] EntityChangedEventArgs<IOrder> orderEntity)
        {
            // Removed orders are skipped; every other event type goes through CheckOrder.
            if (orderEntity.EventType == EntityEventType.Removed)
                return;

            CheckOrder(orderEntity.Entity);
        }

        private void ScreenChanged([NotNull] IScreen screen)
        {
            // The screen is stored before checking because CheckOrder reads currentScreen to
            // decide whether to run.
            currentScreen = screen;
            if (currentScreen is IOrderEditScreen orderEditScreen)
                CheckOrder(orderEditScreen.Order);
        }

        /// <summary>
        /// Writes the given records as JSON under the plugin key, replacing the stored value, and
        /// submits only when the edit session reports changes.
        /// </summary>
        private void UpdateOrderExternalData([NotNull] OrderEditContext context,
            [NotNull] ExternalCheckInfo newExternalData)
        {
            var attempts = 0;

            var needRepeat = true;

            while (needRepeat)
            {
                try
                {
                    // The order is reloaded on every attempt, so a retry after
                    // EntityModifiedException writes against the latest version.
                    context.UpdateOrder();

                    var order = context.Order;

                    var editSession = context.OperationService.CreateEditSession();
                    editSession.AddOrderExternalData("OnlineMarkingVerificationPlugin",
                        new ExternalDataItem(JsonConvert.SerializeObject(newExternalData), false),
                        order);

                    if (editSession.HasChanges)
                        context.OperationService.SubmitChanges(editSession,
                            context.OperationService.GetDefaultCredentials());

                    needRepeat = false;
                }
                catch (EntityModifiedException)
                {
                    // The post-increment compares the old value: failures with attempts at 0 to 4
                    // sleep and retry, and the sixth failure (attempts at 5) rethrows.
                    if (attempts++ == MaxWaitOrderUpdateCount)
                        throw;

                    System.Threading.Thread.Sleep(WaitOrderUpdateInterval);
                }
            }
        }

        /// <summary>
        /// Runs before payment with canDelete false, so failing items are never removed. If any
        /// unchecked marked item ends up without a record, OperationCanceledException is thrown to
        /// this handler's caller.
        /// </summary>
        private void NavigatingToPaymentScreen(
            (IOrder order, IPointOfSale pointOfSale, IOperationService operationService, IViewManager viewManager,
                INavigatingToPaymentScreenOperationContext context) valueTuple)
        {
            // Only the delivery setting is tested here; unlike CheckOrder, the current screen does
            // not have to be an order edit screen.
            if (currentScreen is IDeliveryOrderEditScreen && !configService.PluginSettingsConfig
                .EnabledPluginForDeliveryOrders)
                return;

            if (valueTuple.order.Items.OfType<IOrderProductItem>()
                .All(c => string.IsNullOrEmpty(c.CommodityMark)))
                return;

            var context = new OrderCheckInfo.OrderEditContext(valueTuple.order, valueTuple.operationService,
                valueTuple.viewManager);

            try
            {
                // The pruned stored records. CheckOrderItems later appends to this same list
                // before writing it back.
                var alreadyCheckedItems = GetActualExternalData(context);

                // Selects items with a non-blank code and no record matching both code and item
                // id. Whitespace-only codes are skipped here, while IsNeedCheck skips only null or
                // empty ones.
                var unCheckedItems = context.Order.Items.OfType<IOrderProductItem>()
                    .Where(x => !string.IsNullOrWhiteSpace(x.CommodityMark) &&
                                !alreadyCheckedItems.Any(y => y.CommodityMark == x.CommodityMark &&
                                                              y.OrderItemId == x.Id))
                    .ToList();

                var toCheckItems = new List<IOrderProductItem>();

                // Every item in unCheckedItems already failed the same match, so the lookup finds
                // nothing and toCheckItems gets the same items; its count is the number of items
                // sent to the checks.
                foreach (var item in unCheckedItems)
                {
                    if (alreadyCheckedItems.FirstOrDefault(s => !string.IsNullOrWhiteSpace(s.CommodityMark) &&
                                                                s.CommodityMark == item.CommodityMark &&
                                                                s.OrderItemId == item.Id) == null)
                        toCheckItems.Add(item);
                }

                var orderCheckInfoItems = unCheckedItems.Select(product => new ProductCheckInfo(context, product))
                    .ToList<ICheckInfo>();


                // The result is how many items produced a record, including empty records made on
                // timeout or emergency state.
                var processedResultCount = CheckOrderItems(context, alreadyCheckedItems, orderCheckInfoItems, false);

                // Example: three items are sent and the online check blocks one, so two records
                // come back and 2 != 3 leads to the throw.
                if (toCheckItems.Count != processedResultCount)
                    throw new OperationCanceledException(UiResources.Error_NavigatingToPaymentScreenCanceled);
            }
            catch (OperationCanceledException e)
            {
                // The warning shows the exception message, and the rethrow passes the cancellation
                // on to whoever invoked this handler.
                operationService.AddWarningMessage(e.Message, UiResources.NotificationPluginName);

                Log.Warn($"Operation canceled exception while trying edit current order. Order: {context.Order.Id}");
                throw;
            }
            catch (Exception e)
            {
                // Other errors are shown and logged but not rethrown.
                operationService.AddErrorMessage(UiResources.ErrorWhileOrderChanged, UiResources.NotificationPluginName);


                Log.Error($"Error while trying edit current order. Order: {context.Order.Id}", e);
            }
        }

        /// <summary>
        /// Keeps only non-null records whose OrderItemId belongs to an item still in the order, and
        /// writes the shorter list back if any were dropped. Example: three stored records, one for
        /// a deleted item, leaves two kept and one write through UpdateOrderExternalData.
        /// </summary>
        [NotNull]
        private List<ExternalCodeCheckInfo> CleanupExternalData([NotNull] OrderEditContext context,
            [NotNull] ExternalCheckInfo exDataList,
            [NotNull] List<ICheckInfo> orderItemsList)
        {
            var actualExDataList = new List<ExternalCodeCheckInfo>();

            foreach (var exItem in exDataList.Items)
                if (exItem != null && orderItemsList.Any(x => x.OrderItemId == exItem.OrderItemId))
                    actualExDataList.Add(exItem);

            if (actualExDataList.Count != exDataList.Items.Count)
            {
                var newExternalData = new ExternalCheckInfo {Items = actualExDataList};

                UpdateOrderExternalData(context, newExternalData);
            }

            return actualExDataList;
        }

        [NotNull]
        private List<ExternalCodeCheckInfo> GetActualExternalData([NotNull] OrderEditContext context)
        {
            // Reads the plugin's JSON entry from the order; an empty or whitespace value means
            // there are no records yet.
            var orderExternalData = context.OperationService.TryGetOrderExternalDataByKey(context.Order,
                "OnlineMarkingVerificationPlugin");

            var externalData = string.IsNullOrWhiteSpace(orderExternalData)
                ? new ExternalCheckInfo()
                : JsonConvert.DeserializeObject<ExternalCheckInfo>(orderExternalData);

            // Current product items are wrapped as ICheckInfo here only so CleanupExternalData can
            // match their OrderItemId.
            var orderItemsList = context.Order.Items.OfType<IOrderProductItem>()
                .Select(product => new ProductCheckInfo(context, product))
                .ToList<ICheckInfo>();

            var actualExternalDataItems = CleanupExternalData(context, externalData, orderItemsList);
            return actualExternalDataItems;
        }


        /// <summary>
        /// Resets the marking code of every item GetDuplicates returns for the current order.
        /// Before that, it logs the items and shows one popup listing their product names.
        /// </summary>
        private static void CheckOrderDuplicates([NotNull] OrderEditContext context)
        {
            var duplicates = context.Order.Items.OfType<IOrderProductItem>()
                .GetDuplicates()
                .ToArray();

            if (!duplicates.Any())
                return;

            var duplicatesList = duplicates.Select(c =>
                $"CurrentOrderItemId: {c.Id}, " +
                $"CurrentOrderItemName: {c.Product.Name}, " +
                $"CommodityMark: {c.CommodityMark}");

            var duplicatesString = string.Join(Environment.NewLine, duplicatesList);

            var logMessage = $"Duplicates check for current order failed. OrderId: {context.Order.Id}, " +
                             $"OrderNumber: {context.Order.Number}, " +
                             $"DuplicatesList: " + Environment.NewLine +
                             duplicatesString;

            Log.Warn(logMessage);

            var productNames = string.Join(Environment.NewLine, duplicates.Select(c => c.Product.Name));
            var messageText = string.Format(UiResources.DuplicatesCheck_Order_Failed_Format, productNames);

            context.ViewManager.ShowClosePopup(UiResources.DuplicatesCheck_Order, messageText);


            foreach (var duplicate in duplicates)
            {
                // Passes null as the marking code for the duplicate. The order is refreshed after
                // each call, so the next call gets the updated order.
                context.OperationService.ChangeOrderItemMarkingCode(null,
                    context.Order,
                    duplicate,
                    context.OperationService.GetDefaultCredentials());

                context.UpdateOrder();
            }
        }

        /// <summary>
        /// Finds marking codes in the current order that also appear on items of other orders from
        /// GetOrders, and resets them only in the current order.
        /// </summary>
        private static void CheckAllOrderDuplicates([NotNull] OrderEditContext context)
        {
            var orders = context.OperationService.GetOrders(false, true);
            var markings = 
                new Dictionary<string, List<(IOrder Order, IOrderProductItem OrderItem)>>();
            
            foreach (var order in orders)
            {
                // Only items whose product has every package container at Amount 1 are indexed. A
                // product with no containers also passes, because All is true on an empty
                // sequence.
                var containerWithSingleAmountCodeItems = 
                    order.Items.OfType<IOrderProductItem>()
                        .Where(c => 
                            !string.IsNullOrEmpty(c.CommodityMark) &&
                            c.Product.PackageContainers.All(container => container.Amount == 1));
                
                foreach (var item in containerWithSingleAmountCodeItems)
                {
                    if (!markings.ContainsKey(item.CommodityMark))
                        markings[item.CommodityMark] =
                            new List<(IOrder Order, IOrderProductItem OrderItem)>();
                    
                    markings[item.CommodityMark].Add((order, item));
                }
            }

            // Holds every marked item of the current order, without the container filter used
            // above; each one is looked up in the index.
            var currentDuplicates = context.Order.Items.OfType<IOrderProductItem>()
                .Where(c => !string.IsNullOrEmpty(c.CommodityMark))
                .ToArray();

            if (!currentDuplicates.Any())
                return;

            var duplicatesBuilder = new System.Text.StringBuilder();
            var duplicatesPopupBuilder = new System.Text.StringBuilder();
            var duplicateItems = new List<IOrderProductItem>();
            
            foreach (var currentDuplicate in currentDuplicates)
            {
                if (!markings.TryGetValue(currentDuplicate.CommodityMark,
                    out var otherOrdersWithMarking))
                    continue;
                
                foreach(var (otherOrder, otherOrderItem) in otherOrdersWithMarking)
                {
                    // The index also holds the current order's own items, and these are skipped;
                    // duplicates inside one order are CheckOrderDuplicates' job.
                    if (otherOrder.Id == context.Order.Id)
                        continue;
                    
                    duplicatesBuilder.AppendLine(
                        $"CurrentOrderItemId: {currentDuplicate.Id}, " +
                        $"CurrentOrderItemName: {currentDuplicate.Product.Name}, " +
                        $"CommodityMark: {currentDuplicate.CommodityMark}, " +
                        $"DuplicateOrderNumber: {otherOrder.Number}, " +
                        $"DuplicateOrderStatus: {otherOrder.Status}, " +
                        $"DuplicateItem: {otherOrderItem.Product.Name}");

                    // Any status outside these four throws ArgumentOutOfRangeException, which
                    // CheckOrder's general catch reports as an error.
                    var status = otherOrder.Status switch
                    {
                        OrderStatus.New => UiResources.OrderStatus_New,
                        OrderStatus.Bill => UiResources.OrderStatus_Bill,
                        OrderStatus.Closed => UiResources.OrderStatus_Closed,
                        OrderStatus.Deleted => UiResources.OrderStatus_Deleted,
                        _ => throw new ArgumentOutOfRangeException()
                    };

                    duplicatesPopupBuilder.AppendFormatLine(
                        UiResources.DuplicatesCheck_OpenOrders_Item,
                        currentDuplicate.Product.Name,
                        otherOrder.Number,
                        status,
                        string.Join(", ",otherOrder.Tables.Select(t => t.Number)),
                        otherOrderItem.Product.Name);

                    // One item may match several other orders. It gets a line for each match but
                    // is reset only once: a code found in two other orders gives two popup lines
                    // and one entry here.
                    if (!duplicateItems.Contains(currentDuplicate))
                        duplicateItems.Add(currentDuplicate);
                }
            }

            if (!duplicateItems.Any())
                return;

            var logMessage = $"Duplicates check for open orders failed. OrderId: {context.Order.Id}, " +
                             $"OrderNumber: {context.Order.Number}, " +
                             $"DuplicatesList: {Environment.NewLine}{duplicatesBuilder}";

            Log.Warn(logMessage);

            var messageText =
                string.Format(UiResources.DuplicatesCheck_OpenOrders_Failed_Format,
                    duplicatesPopupBuilder);

            context.ViewManager.ShowClosePopup(UiResources.DuplicatesCheck_Order, messageText);


            foreach (var duplicate in duplicateItems)
            {
                context.OperationService.ChangeOrderItemMarkingCode(null,
                    context.Order,
                    duplicate,
                    context.OperationService.GetDefaultCredentials());

                context.UpdateOrder();
            }
        }
        
        /// <summary>
        /// Runs the local code check synchronously. Returns null after a price mismatch has been
        /// handled, and true for every other status.
        /// </summary>
        private bool? ProcessLocalCheck([NotNull] OrderEditContext context,
            [NotNull] ICheckInfo checkItem,
            bool canDelete)
        {
            var localResult = localCheckService
                .LocalCheckAsync(checkItem.CommodityMark, checkItem.Price)
                .GetAwaiter()
                .GetResult();


            switch (localResult.PriceCodeCheckStatus)
            {
                case LocalPriceCodeCheckStatus.PriceIsLess:
                case LocalPriceCodeCheckStatus.PriceIsGreater:
                    // The decoded price is in hundredths: 12345 becomes 123.45 and is shown as
                    // "123.45" in N2 format, with separators from the current culture.
                    var value = (decimal) localResult.DecodedPrice.Value / 100;

                    var priceString = value.ToString("N2");

                    var localMessage = string.Format(
                        localResult.PriceCodeCheckStatus.GetIsNotAllowedMessage(),
                        checkItem.DisplayPrice,
                        priceString);

                    var localResultMessage = CreateMessage(checkItem.DisplayName,
                        LocalCheckResources.CheckResult_Blocked,
                        localMessage);

                    // Offers to replace the item price with the decoded one, or only warns when
                    // canDelete is false.
                    TryReplaceItemPrice(
                        context,
                        checkItem,
                        canDelete,
                        value,
                        LocalCheckResources.Code_PriceIsNotCorrect_NoDelete,
                        localResultMessage,
                        $"Sale with price from code was declined by user. Code: {checkItem.CommodityMark}");

                    return null;
            }

            return true;
        }
        
        /// <summary>
        /// Returns false when the item failed and got no record. Returns true when a record was
        /// made and the service timed out, was in emergency state, or sent Mrp. Returns null when
        /// the item passed without Mrp, which makes CheckOrderItems run the local check.
        /// </summary>
        private bool? ProcessTsPiotCheck([NotNull] OrderEditContext context,
            [NotNull] ICheckInfo checkItem,
            bool canDelete,
            [CanBeNull] out ExternalCodeCheckInfo codeExternalData)
        {
            codeExternalData = null;


            // Settings are looked up by the item's cash register. With no entry, the item fails as
            // an internal error and no record is made.
            if (!configService.TsPiotCheckConfig.ConnectionSettings
                .TryGetValue(checkItem.CashRegisterId, out var tsPiotSettings))
            {
                var header = CreateMessage(checkItem.DisplayName, OnlineCheckResources.CheckResult_RequestFailed,
                    UiExtensions.GetIssueMessage(TsPiotResultStatus.InternalError));

                TryDeleteOrNotification(context, UiResources.TsPiotCheck, header, checkItem, canDelete);

                return false;
            }


            var settings = new ConnectionSettings
            {
                Host = tsPiotSettings.Host,
                Port = tsPiotSettings.Port
            };

            var result = tsPiotService.CodeCheckAsync(settings, checkItem.CommodityMark, checkItem.Price)
                .GetAwaiter().GetResult();


            if (!result.ResultStatus.IsSuccess())
            {
                // Timeout or emergency state lets the item through with an empty record, so it
                // counts as processed and is not checked again.
                if (result.ResultStatus.IsTimeout() || result.ResultStatus.IsEmergencyState())
                {
                    var timeoutOrEmergencyStateMessage = CreateMessage(checkItem.DisplayName,
                        OnlineCheckResources.CheckResult_WithoutCheck, result.ResultStatus.GetIssueMessage(), false);

                    context.OperationService.AddWarningMessage(timeoutOrEmergencyStateMessage,
                        UiResources.NotificationPluginName);

                    codeExternalData = checkItem.CreateEmptyExternalData();

                    Log.Info("Create empty external data for item after timeout." +
                             $" Name: {checkItem.Name}, " +
                             $"CommodityMark: {checkItem.CommodityMark}");


                    return true;
                }

                // Any other unsuccessful status fails the item: it is removed after a popup when
                // canDelete is true, and only warned about otherwise.
                var requestFailedMessage = CreateMessage(checkItem.DisplayName,
                    OnlineCheckResources.CheckResult_RequestFailed, result.ResultStatus.GetIssueMessage());

                TryDeleteOrNotification(context, UiResources.TsPiotCheck, requestFailedMessage, checkItem,
                    canDelete);

                return false;
            }

            if (!result.CheckStatus.IsAllowed())
            {
                var header = OnlineCheckResources.CheckResult_Blocked;
                var message = result.CheckStatus.GetIsNotAllowedMessage();

                switch (result.CheckStatus)
                {
                    case TsPiotCheckStatus.CodeIsBlocked:
                        var ogvs = string.Empty;

                        // Ogv names are joined with commas; when there are none, an empty string
                        // fills the message placeholder.
                        if (result.Ogvs.Any())
                        {
                            var values = result.Ogvs.Select(c => c.GetOgvName()).ToArray();

                            ogvs = string.Join(", ", values);
                        }

                        message = string.Format(message, ogvs);

                        var codeIsBlocked = CreateMessage(checkItem.DisplayName, header, message);

                        TryDeleteOrNotification(context, UiResources.TsPiotCheck, codeIsBlocked, checkItem, canDelete);

                        return false;

                    case TsPiotCheckStatus.IsExpired:
                        var date = result.ExpireDate.ToString();

                        message = string.Format(message, date);

                        var isExpired = CreateMessage(checkItem.DisplayName, header, message);

                        TryDeleteOrNotification(context, UiResources.TsPiotCheck, isExpired, checkItem, canDelete);

                        return false;

                    case TsPiotCheckStatus.PriceIsGreater:
                    case TsPiotCheckStatus.PriceIsLess:
                        // Mrp is in hundredths like the local decoded price, so 9990 becomes
                        // 99.90.
                        var value = (decimal) result.Mrp.Value / 100;

                        var valueString = value.ToString("N2");

                        message = string.Format(message, checkItem.DisplayPrice, valueString);

                        var failedMessage = CreateMessage(checkItem.DisplayName, header, message);

                        TryReplaceItemPrice(context, checkItem, canDelete, value,
                            OnlineCheckResources.Code_PriceIsNotCorrected_NoDelete, failedMessage,
                            $"Sale with price from mrp was declined by user. Code: {checkItem.CommodityMark}");
                        // break, not return: whether or not the price was replaced, the item goes
                        // on to the record below and counts as processed.
                        break;

                    default:
                        var notAllowedMessage = CreateMessage(checkItem.DisplayName, header, message);

                        TryDeleteOrNotification(context, UiResources.TsPiotCheck, notAllowedMessage, checkItem,
                            canDelete);

                        return false;
                }
            }

            Log.Info("Create ts piot check external data for item." +
                     $" Name: {checkItem.Name}, " +
                     $"CommodityMark: {checkItem.CommodityMark}, " +
                     $"ReqId: {result.ReqId}, " +
                     $"ReqTimestamp: {result.ReqTimestamp}, " +
                     $"Inst: {result.Inst}, " +
                     $"Version: {result.Version}");

            // ReqTimestamp is nullable; its string form is null when it is absent.
            codeExternalData = checkItem.CreateNewExternalData(result.ReqId, result.ReqTimestamp?.ToString(), result.Inst,
                result.Version);

            if (result.Mrp != null)
            {
                return true;
            }

            return null;
        }

        /// <summary>
        /// Runs each item through the online check, and through the local check when that returns
        /// null. Each new record is appended to externalDataItems, which is the caller's list, and
        /// the whole list is written back even when nothing was added. Example: one blocked, one
        /// timed out and one allowed item give a count of 2.
        /// </summary>
        private int CheckOrderItems([NotNull] OrderEditContext context,
            [NotNull] List<ExternalCodeCheckInfo> externalDataItems,
            [NotNull] List<ICheckInfo> checkItems,
            bool canDelete)
        {
            var processedResultCount = 0;

            foreach (var checkItem in checkItems)
            {
                var isTsPiotCheckSuccess =
                    ProcessTsPiotCheck(context, checkItem, canDelete, out var codeExternalData);

                if (isTsPiotCheckSuccess == null)
                    ProcessLocalCheck(context, checkItem, canDelete);

                // The count depends only on whether a record was produced, not on the value the
                // online check returned.
                if (codeExternalData != null)
                {
                    externalDataItems.Add(codeExternalData);
                    processedResultCount++;
                }
            }

            var newExternalData = new ExternalCheckInfo {Items = externalDataItems};

            UpdateOrderExternalData(context, newExternalData);

            return processedResultCount;
        }

        /// <summary>
        /// Without canDelete, it only shows a warning built from noDeleteMessageFormat with the
        /// name, the current price and the new price. Otherwise a yes/no popup decides: declining
        /// logs and keeps the price, and accepting changes it. Returns true only when the price
        /// changed.
        /// </summary>
        private bool TryReplaceItemPrice([NotNull] OrderEditContext context, [NotNull] ICheckInfo checkItem,
            bool canDelete, decimal newPrice, string noDeleteMessageFormat,
            [NotNull] string popupMessage, [NotNull] string declineLogMessage)
        {
            if (!canDelete)
            {
                var message = string.Format(noDeleteMessageFormat, checkItem.DisplayName,
                    checkItem.DisplayPrice, newPrice.ToString("N2"));

                operationService.AddWarningMessage(message, UiResources.NotificationPluginName);

                return false;
            }

            if (!context.ViewManager.ShowYesNoPopup(UiResources.TsPiotCheck, popupMessage))
            {
                Log.Info(declineLogMessage);
                return false;
            }

            checkItem.ChangePrice(newPrice);

            return true;
        }

        /// <summary>
        /// With canDelete the popup is shown before the item is removed. Without it the message
        /// goes to the warnings and the log, and the item stays.
        /// </summary>
        private void TryDeleteOrNotification([NotNull] OrderEditContext context, [NotNull] string header,
            [NotNull] string resultMessage, [NotNull] ICheckInfo checkItem, bool canDelete)
        {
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
        
        /// <summary>
        /// Shared by all instances and by the static duplicate checks; set in the constructor.
        /// </summary>
        [CanBeNull]
        private static ILog Log;

        /// <summary>
        /// Pops and disposes every subscription, newest first. A RemotingException from one
        /// subscription is ignored so the rest are still released.
        /// </summary>
        public void Dispose()
        {
            while (subscriptions.Any())
            {
                var subscription = subscriptions.Pop();

                try
                {
                    subscription.Dispose();
                }
                catch (System.Runtime.Remoting.RemotingException)
                {
                }
            }
        }
    }
}
