using System;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Extensions;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Extensions;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OrderCheckInfo
{
    /// <summary>
    /// Represent information about product order item
    /// </summary>
    internal class ProductCheckInfo : ICheckInfo
    {
        #region Fields

        /// <summary>
        /// Application logger
        /// </summary>
        private readonly ILog log = ServiceProvider.GetService<ILog>();

        private readonly string commodityMark;
        private readonly string gisMtToken;
        private readonly string cashRegisterNumber;
        private readonly Guid cashRegisterId;
        private readonly OrderEditContext context;

        private readonly decimal decimalPrice;

        private readonly string displayName;

        /// <summary>
        /// Internal productItem that will be updated (if <see cref="ChangePrice"/> is called).
        /// </summary>
        private IOrderProductItem productItem;

        #endregion

        #region Constructor

        /// <summary>Конструктор для элемента заказа, который представляет собой обычный продукт</summary>
        public ProductCheckInfo(OrderEditContext orderEditContext, IOrderProductItem orderProductItem)
        {
            productItem = orderProductItem;
            context = orderEditContext;
            // Construction goes on after this popup and nothing is thrown, so callers get an
            // instance whatever values the helper put in the token and register fields.
            if (!GisMtDataHelper.TryGetGisMtDataForProduct(productItem.Product.Id, out gisMtToken, out cashRegisterNumber, out cashRegisterId))
            {
                log.Error($"Get data for product was failed. ProductId: {productItem.Product.Id}");
                var errorText = string.Format(Properties.OnlineCheckResources.Error_InvalidSettings, productItem.Product.Name);
                context.ViewManager.ShowErrorPopup(errorText, null);	
            }

            commodityMark = orderProductItem.CommodityMark;

            // Read once here; ChangePrice does not update it, so Price and DisplayPrice keep
            // showing the cost the item had when this object was created.
            decimalPrice = orderProductItem.Cost;

            displayName = string.Format(Properties.UiResources.Product_Format, productItem.Product.Name);
        }

        #endregion Constructor

        #region ICheckInfo

        public void ChangePrice(decimal newPrice)
        {
            // Update productItem: (re-add codemark and price)
            // - remove old item from order with old price
            var order = context.Order;
            var operationService = context.OperationService;
            // open session with credentials without admin:
            var credentials = operationService.GetDefaultCredentials();
            var session = operationService.CreateEditSession();
            // The delete, the re-add and the marking code all belong to one session, so they are
            // applied together by the single SubmitChanges below.
            session.DeleteOrderItem(order, productItem);
            // - re-add product with new price
            var orderCourse = order.IsFastFoodOrder ? OrderItemCourse.None : productItem.Course;
            var productItemStub = session.AddOrderProductItem(
                productItem.Amount,
                productItem.Product,
                order,
                productItem.Guest,
                productItem.Size,
                orderCourse,
                newPrice);
            // - re-add codemarks
            session.ChangeOrderItemMarkingCode(commodityMark, order, productItemStub);

            // - save all changes
            var result = operationService.SubmitChanges(session, credentials);
            // Maps the stub to the created item. From here on, OrderItemId and later calls refer
            // to the re-added item, not the deleted one.
            productItem = result.Get(productItemStub);

            // Update UI
            context.UpdateOrder();
        }

        /// <summary>
        /// Удалить productItem из чека - закроем чек, больше ничего не продадим.
        /// </summary>
        public void RemoveItemFromOrder()
        {
            var order = context.Order;
            var operationService = context.OperationService;
            // This deletes directly with default credentials, with no edit session.
            operationService.DeleteOrderItem(order, productItem, operationService.GetDefaultCredentials());
            context.UpdateOrder();
        }

        /// <summary>
        /// Collect all required data for online id check and return it serialized to json string
        /// </summary>
        /// <param name="reqId">Идентификатор запроса</param>
        /// <param name="reqTimestamp">Дата-время отправки запроса</param>
        /// <param name="inst">Имя инстанса</param>
        /// <param name="version">Название и номер версии платежного приложения</param>
        public ExternalDataJson.OnlineCodeCheckInfoJson CreateNewExternalData(string reqId, string reqTimestamp, string inst, string version)
        {
            return new ExternalDataJson.OnlineCodeCheckInfoJson(OrderItemId, productItem.Product.Id, productItem.CommodityMark, reqId, reqTimestamp, inst, version);
        }

        #endregion ICheckInfo

        #region Properties

        /// <summary>Id элемента заказа (согласно внутренней бизнес-логике RMS)</summary>
        public Guid OrderItemId => productItem.Id;

        /// <summary>Название элемента заказа</summary>
        public string Name => productItem.Product.Name;

        /// <summary>
        ///     Название элемента для отображения. Если что - это либо заголовок группы комппозита, либо название продукта.
        /// </summary>
        public string DisplayName => displayName;

        public string CommodityMark => commodityMark;

        public string GisMtToken => gisMtToken;

        public string CashRegisterNumber => cashRegisterNumber;

        public Guid CashRegisterId => cashRegisterId;

        /// <summary>
        /// The amount in hundredths, with the fraction cut off: 123.45 gives 12345 and 1.999 gives
        /// 199. A value beyond int range throws OverflowException.
        /// </summary>
        public int Price => (int) (decimalPrice * 100);

        /// <summary>
        /// Uses the current culture with two decimals, e.g. 1234.5 gives "1,234.50" under en-US.
        /// </summary>
        public string DisplayPrice => decimalPrice.ToString("N2");
        #endregion Properties
    }
}
