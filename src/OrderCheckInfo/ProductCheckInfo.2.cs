/*
 * Wraps one product line of an order as an ICheckInfo. The constructor looks up the product's cash
 * register and captures the marking code, cost and a formatted display name. Members expose the
 * item's identity and price, build ExternalCodeCheckInfo records from the current item, and can
 * re-create the item at a new price or remove it through the order edit context's operation
 * service. The productItem field is the only state that changes: ChangePrice swaps it for the
 * newly created item, so later calls target that item.
 */
using System;
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Editors.Stubs;
using Brarovo.Front.Api.Exceptions;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.ExternalDataJson;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.Extensions;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OrderCheckInfo {
    internal class ProductCheckInfo : ICheckInfo {
        private readonly ILog log;
        /// <summary>
        /// The marking code is captured at construction, and ChangePrice sets it again on the
        /// replacement item.
        /// </summary>
        private readonly string commodityMark;
        private readonly Guid cashRegisterId;
        private readonly OrderEditContext context;
        /// <summary>
        /// The cost is captured once at construction; Price and DisplayPrice always derive from
        /// this value, including after ChangePrice.
        /// </summary>
        private readonly decimal decimalPrice;
        private readonly string displayName;

        /// <summary>
        /// This field is not readonly because ChangePrice replaces it with the item created at the
        /// new price; later reads of the id, product and marking code follow the replacement.
        /// </summary>
        private IOrderProductItem productItem;

        public ProductCheckInfo(OrderEditContext orderEditContext, IOrderProductItem orderProductItem) {
            log = ServiceProvider.GetService<ILog>();

            productItem = orderProductItem;
            context = orderEditContext;


            // If the lookup fails, the error is logged and shown in a popup, but construction
            // continues without throwing, so CashRegisterId holds whatever the failed lookup
            // wrote.
            if (!CashRegisterHelper.TryGetCashRegisterIdForProduct(productItem.Product.Id, out cashRegisterId)) {
                log.Error($"Get cash register for product was failed. ProductId: {productItem.Product.Id}");
                string message = string.Format(Properties.OnlineCheckResources.Error_InvalidSettings, productItem.Product.Name);
                context.ViewManager.ShowErrorPopup(message, null);
            }

            commodityMark = orderProductItem.CommodityMark;
            decimalPrice = orderProductItem.Cost;

            displayName = string.Format(Properties.UiResources.Product_Format, productItem.Product.Name);
        }

        public void ChangePrice(decimal newPrice) {
            // Refreshes context.Order so that the delete and re-add run against the current order
            // state.
            context.UpdateOrder();

            var order = context.Order;
            var operationService = context.OperationService;
            var credentials = operationService.GetDefaultCredentials();
            var editSession = operationService.CreateEditSession();

            // The price is changed by deleting the item and adding a copy with the same amount,
            // product, guest and size in a single edit session, so both steps go through one
            // submit.
            editSession.DeleteOrderItem(order, productItem);

            // Fast food orders get no course; other orders keep the original item's course.
            OrderItemCourse? course = order.IsFastFoodOrder ? (OrderItemCourse?)null : productItem.Course;
            var newOrderProductItemStub = editSession.AddOrderProductItem(productItem.Amount, productItem.Product, order, productItem.Guest, productItem.Size, course, newPrice);
            // The added item does not carry the marking code by itself, so the captured code is
            // set on the stub before submitting.
            editSession.ChangeOrderItemMarkingCode(commodityMark, order, newOrderProductItemStub);

            // Submitting resolves the stub to the created item, which becomes productItem so that
            // OrderItemId and RemoveItemFromOrder refer to it.
            productItem = operationService.SubmitChanges(editSession, credentials).Get(newOrderProductItemStub);

            context.UpdateOrder();
        }

        public void RemoveItemFromOrder() {
            context.UpdateOrder();

            var order = context.Order;
            var operationService = context.OperationService;
            // Deletes immediately with the default credentials, without an edit session.
            operationService.DeleteOrderItem(order, productItem, operationService.GetDefaultCredentials());

            context.UpdateOrder();
        }

        public ExternalCodeCheckInfo CreateEmptyExternalData() {
            // Carries only the item id, product id and marking code, without the request details
            // that CreateNewExternalData adds.
            return new ExternalCodeCheckInfo(productItem.Id, productItem.Product.Id, productItem.CommodityMark);
        }

        public ExternalCodeCheckInfo CreateNewExternalData(string reqId, string reqTimestamp, string inst, string version) {
            return new ExternalCodeCheckInfo(productItem.Id, productItem.Product.Id, productItem.CommodityMark, reqId, reqTimestamp, inst, version);
        }

        public Guid OrderItemId => productItem.Id;

        public string Name => productItem.Product.Name;

        public string DisplayName => displayName;

        public string CommodityMark => commodityMark;

        public Guid CashRegisterId => cashRegisterId;

        /// <summary>
        /// Gives the cost in hundredths, truncated by the cast: 12.50 gives 1250 and 12.345 gives
        /// 1234; a cost above 21474836.47 throws an OverflowException.
        /// </summary>
        public int Price => (int)(decimalPrice * 100);

        /// <summary>
        /// Uses two decimal places with the current culture's group separator; for example, 1234.5
        /// becomes 1,234.50 under en-US.
        /// </summary>
        public string DisplayPrice => decimalPrice.ToString("N2");
    }
}
