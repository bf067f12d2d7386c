using System;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Security;
using Brarovo.Front.Api.Extensions;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.ExternalDataJson;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OrderCheckInfo
{
	/// <summary>
	/// Проверяемая позиция заказа-модификатор.
	/// </summary>
	internal class ModifierCheckInfo: ICheckInfo
	{
		/// <summary>
		/// Лог.
		/// </summary>
		private readonly ILog log;

		/// <summary>
		/// Код маркировки с продукта-родителя.
		/// </summary>
		private readonly string commodityMark;

		/// <summary>
		/// Идентификатор фискального регистратора.
		/// </summary>
		private readonly Guid cashRegisterId;

		/// <summary>
		/// Контекст заказа.
		/// </summary>
		private readonly OrderEditContext context;

		/// <summary>
		/// Цена модификатора.
		/// </summary>
		private readonly decimal decimalPrice;

		/// <summary>
		/// Продукт-родитель.
		/// </summary>
		private readonly IOrderProductItem productItem;

		/// <summary>
		/// Модификатор.
		/// </summary>
		private IOrderModifierItem modifierItem;

		/// <summary>
		/// Создает объект модификатора заказа на проверку.
		/// </summary>
		/// <param name="orderEditContext">Контекст заказа.</param>
		/// <param name="orderProductItem">Продукт-родитель.</param>
		/// <param name="orderModifierItem">Модификатор.</param>
		public ModifierCheckInfo(OrderEditContext orderEditContext, IOrderProductItem orderProductItem, IOrderModifierItem orderModifierItem)
		{
			log = ServiceProvider.GetService<ILog>();

			context = orderEditContext;
			productItem = orderProductItem;
			modifierItem = orderModifierItem;

			// When no cash register is found, the operator sees an error, but construction still
			// completes and cashRegisterId keeps its default empty Guid.
			var isCashRegisterOk = CashRegisterHelper.TryGetCashRegisterIdForProduct(modifierItem.Product.Id, out cashRegisterId);
			if (!isCashRegisterOk)
			{
				log.Error($"Get cash register for modifier was failed. ProductId: {modifierItem.Product.Id}");
				var message = string.Format(OnlineCheckResources.Error_InvalidSettings,
					modifierItem.Product.Name);
				context.ViewManager.ShowErrorPopup(message);
			}

			// A modifier never carries its own marking code, so CommodityMark is always empty
			// here. The external data below uses the parent product's code instead.
			commodityMark = string.Empty;
			decimalPrice = orderModifierItem.Cost;
		}

		/// <summary>
		/// Изменить цену.
		/// </summary>
		/// <param name="newPrice">Новое значение цены.</param>
		public void ChangePrice(decimal newPrice)
		{
			// A modifier's price cannot be changed through this object. Callers must not use
			// ChangePrice on modifiers.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Удаляет модификатор из заказа.
		/// </summary>
		public void RemoveItemFromOrder()
		{
			// Refresh first so the delete operations run against the current order state, not the
			// one captured when this object was built.
			context.UpdateOrder();
			var order = context.Order;
			var operationService = context.OperationService;
			// The terminal's default credentials are used, so the operator is not asked to
			// authorize the deletion.
			ICredentials credentials = operationService.GetDefaultCredentials();
			try
			{
				operationService.DeleteOrderModifierItem(order, productItem, modifierItem, credentials);
			}
			// Если позиция была добавлена в чек, модификатор удалить нельзя.
			catch (Exception e)
			{
				// The fallback deletes the whole parent product along with all its modifiers, not
				// just this one. If that delete also fails, the exception reaches the caller.
				log.Warn(
					"Can't remove modifier for product. " +
					$"ProductId: {productItem.Product.Id}, Product: {productItem.Product.Name}, " +
					$"ModifierId: {modifierItem.Product.Id}, Modifier: {modifierItem.Product.Name}, " +
					$"ModifierAmount: {modifierItem.Amount}, Exception: {e.Message}");
				// Пробуем удалить сам продукт. Удалится также и модификатор.
				operationService.DeleteOrderItem(order, productItem, credentials);
			}
			// Refresh again so later checks on the same context see the order without the removed
			// item.
			context.UpdateOrder();
		}

		/// <summary>
		/// Создает пустой словарик с данными для записи в внешнюю таблицу.
		/// </summary>
		/// <returns>Словарик с данными.</returns>
		public ExternalCodeCheckInfo CreateEmptyExternalData()
		{
			// The external record stores the parent product's marking code, because the modifier
			// has none of its own.
			return new ExternalCodeCheckInfo(
				modifierItem.Id,
				modifierItem.Product.Id,
				productItem.CommodityMark);
		}

		/// <summary>
		/// Создает словарик с данными для записи в внешнюю таблицу. 
		/// </summary>
		/// <param name="reqId">Идентификатор запроса проверки в ОРМ.</param>
		/// <param name="reqTimestamp">Дата/время запроса проверки в ОРМ.</param>
		/// <param name="inst">Инстанцид кассы.</param>
		/// <param name="version">Версия формата передачи данных.</param>
		/// <returns>Словарик с данными.</returns>
		public ExternalCodeCheckInfo CreateNewExternalData(string reqId, string reqTimestamp, string inst, string version)
		{
			return new ExternalCodeCheckInfo(
				modifierItem.Id,
				modifierItem.Product.Id,
				productItem.CommodityMark,
				reqId,
				reqTimestamp,
				inst,
				version);
		}

		/// <summary>
		/// Идентификатор проверяемого элемента заказа.
		/// </summary>
		public Guid OrderItemId => modifierItem.Id;

		/// <summary>
		/// Название элемента.
		/// </summary>
		public string Name => modifierItem.Product.Name;

		/// <summary>
		/// Код маркировки.
		/// </summary>
		public string CommodityMark => commodityMark;

		/// <summary>
		/// Идентификатор фискального регистратора.
		/// </summary>
		public Guid CashRegisterId => cashRegisterId;

		/// <summary>
		/// Цена элемента в копейках.
		/// </summary>
		public int Price => (int)(decimalPrice * 100);

		/// <summary>
		/// Отображаемое в логе название элемента.
		/// </summary>
		public string DisplayName => Name;

		/// <summary>
		/// Отображаемая в логе цена.
		/// </summary>
		public string DisplayPrice => decimalPrice.ToString("N2");
	}
}
