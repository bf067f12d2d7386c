using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OrderCheckInfo
{
	/// <summary>
	/// Контекст заказа.
	/// </summary>
	internal class OrderEditContext
	{
		/// <summary>
		/// Операционный сервис.
		/// </summary>
		private readonly IOperationService operationService;

		/// <summary>
		/// Менеджер окон.
		/// </summary>
		private readonly IViewManager viewManager;

		/// <summary>
		/// Заказ.
		/// </summary>
		private IOrder editedOrder;

		/// <summary>
		/// Конструктор. Собирает контекст заказа.
		/// </summary>
		/// <param name="order">Заказ.</param>
		/// <param name="os">Операционный сервис.</param>
		/// <param name="vm">Менеджер окон.</param>
		public OrderEditContext(IOrder order, IOperationService os, IViewManager vm = null)
		{
			operationService = os;
			viewManager = vm;
			editedOrder = order;
		}

		/// <summary>
		/// Конструктор. Собирает контекст заказа.
		/// </summary>
		/// <param name="context">Контекст заказа, меню и менеджер окон.</param>
		public OrderEditContext((IOrder, IOperationService, IViewManager) context)
		{
			// Tuple order is order, operation service, view manager. The assignments map Item2 and
			// Item3 to the services and Item1 to the order.
			operationService = context.Item2;
			viewManager = context.Item3;
			editedOrder = context.Item1;
		}

		/// <summary>
		/// Обновляет заказ после удаления.
		/// </summary>
		public void UpdateOrder()
		{
			// Re-reads the order by Id because the IOrder held here is a snapshot and does not
			// reflect later edits. Every item deletion should be followed by this call, or Order
			// keeps returning stale contents.
			editedOrder = operationService.GetOrderById(editedOrder.Id);
		}

		/// <summary>
		/// Операционный сервис.
		/// </summary>
		public IOperationService OperationService => operationService;

		/// <summary>
		/// Менеджер окон.
		/// </summary>
		public IViewManager ViewManager => viewManager;

		/// <summary>
		/// Заказ.
		/// </summary>
		public IOrder Order => editedOrder;
	}
}
