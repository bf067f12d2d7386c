/*
 * Verifies the marking codes of order product items when an order changes, when the screen
 * changes, and before navigation to the payment screen. Each unchecked item gets a local price
 * check, then an online check, with an offline check as fallback when the online status allows it.
 * Items that pass are recorded as JSON in the order's external data under
 * "OnlineMarkingVerificationPlugin", so later passes skip them. On order edits a failing item may
 * be repriced or deleted after a popup. Before payment, failures only warn and cancel the
 * navigation. The constructor subscribes the handlers, and Dispose releases them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using Newtonsoft.Json;
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.Data.Screens;
using Brarovo.Front.Api.Editors;
using Brarovo.Front.Api.Editors.Stubs;
using Brarovo.Front.Api.Exceptions;
using Brarovo.Front.Api.Extensions;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.ExternalDataJson;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OfflineCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OnlineCheck.Models;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.UI;
using Brarovo.Front.Api.OperationContexts;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin
{
	public class OrdersTracker : IDisposable
	{
		#region Fields

		/// <summary>
		/// Static, so every instance shares it, and each constructor call reassigns it.
		/// </summary>
		private static ILog Log;
		private readonly IConfigService configService;
		private readonly CompositeDisposable subscriptions;
		private readonly IOperationService operationService;
		private readonly ILocalCheckService localCheckService;
		private readonly IOfflineCheckService offlineCheckService;
		private readonly IOnlineCheckService onlineCheckService;
		/// <summary>
		/// Set by ScreenChanged and read by CheckOrder and NavigatingToPaymentScreen. It is null
		/// until the first screen notification, so CheckOrder returns early until then because null
		/// is not an IOrderEditScreen.
		/// </summary>
		private IScreen currentScreen;

		#endregion

		#region Private methods

		/// <summary>
		/// In the context tuple, Item1 is the order, Item2 the operation service and Item3 the view
		/// manager. The popup is shown before the item is deleted with the default credentials.
		/// </summary>
		private void RemoveItemFromCurrentOrder((IOrder, IOperationService, IViewManager) context, IOrderProductItem notCheckedItem, string header, string message)
		{
			context.Item3.ShowClosePopup(header, message);
			context.Item2.DeleteOrderItem(context.Item1, notCheckedItem, context.Item2.GetDefaultCredentials());
		}

		/// <summary>
		/// Only the two price-mismatch statuses lead to an edit, and any other status returns the
		/// item unchanged. The returned item is the one the caller checks next, which is the
		/// replacement item when the order was repriced.
		/// </summary>
		private IOrderProductItem TryEditCurrentOrder(LocalCodeCheckResultModel localCheckResult, (IOrder, IOperationService, IViewManager) context,
			IOrderProductItem notCheckedItem, int itemActualPrice, bool canDelete)
		{
			#region Messaging

			var productName = notCheckedItem.Product.Name;
			// In the price cases the message format is filled with the product name, the actual
			// price and the decoded price, in that order.
			var message = canDelete ? localCheckResult.PriceCodeCheckStatus.GetIsNotAllowedMessage() : LocalCheckResources.Code_PriceIsNotCorrect_NoDelete;

			switch (localCheckResult.PriceCodeCheckStatus)
			{
				case LocalPriceCodeCheckStatus.PriceIsLessThatNecessary:
				case LocalPriceCodeCheckStatus.PriceIsMoreThatNecessary:
					// Both prices are in hundredths. An actual price of 12345 is shown as 123.45,
					// formatted with N2 in the current culture.
					var itemPriceStr = ((decimal)itemActualPrice / 100).ToString("N2");
					var decodedPrice = (decimal)localCheckResult.DecodedPrice.Value / 100;
					var decodedPriceStr = decodedPrice.ToString("N2");

					message = string.Format(message, productName, itemPriceStr, decodedPriceStr);

					// Without delete rights the mismatch is only reported, and the item keeps its
					// price.
					if (!canDelete)
					{
						operationService.AddWarningMessage(message, UiResources.NotificationPluginName);
						return notCheckedItem;
					}

					// If the user declines, nothing is edited and the original item is returned.
					if (!context.Item3.ShowYesNoPopup(UiResources.OnlineCheck, message))
					{
						Log.Info($"Sale with price from code was declined by user. Code: {notCheckedItem.CommodityMark}");
						return notCheckedItem;
					}

					#endregion

					// The code is captured before the deletion so it can be attached to the
					// replacement item.
					var code = notCheckedItem.CommodityMark;
					// The delete, the add and the code assignment go into one session, so they are
					// submitted together.
					var session = context.Item2.CreateEditSession();
					session.DeleteOrderItem(context.Item1, notCheckedItem);
					// Fast-food orders carry no course, so the replacement gets
					// OrderItemCourse.NoneValue.
					var courseId = context.Item1.IsFastFoodOrder ? OrderItemCourse.NoneValue : notCheckedItem.Course;
					var newOrderProductItemStub = session.AddOrderProductItem(notCheckedItem.Amount, notCheckedItem.Product,
						context.Item1, notCheckedItem.Guest, notCheckedItem.Size, courseId,
						decodedPrice);
					session.ChangeOrderItemMarkingCode(code, context.Item1, newOrderProductItemStub);
					// Get resolves the stub to the real item created by the submit, and that item
					// is returned to VerificationItems.
					return context.Item2.SubmitChanges(session, context.Item2.GetDefaultCredentials()).Get(newOrderProductItemStub);
			}

			return notCheckedItem;
		}

		/// <summary>
		/// Builds the not-allowed message for the status. The item is then deleted after a popup
		/// when canDeleteItem is true; otherwise a warning is shown and logged. Nothing is
		/// returned, so the caller keeps its item reference.
		/// </summary>
		private void TryEditCurrentOrder(OnlineCheckResultModel onlineCheckResult, OnlineCodeCheckResultModel codeCheckResult, (IOrder, IOperationService, IViewManager) context, IOrderProductItem notCheckedItem, int itemActualPrice, bool canDeleteItem)
		{
			var productName = notCheckedItem.Product.Name;
			var resultMessage = codeCheckResult.CodeCheckStatus.GetIsNotAllowedMessage();

			#region Messaging

			switch (codeCheckResult.CodeCheckStatus)
			{
				case OnlineCodeCheckStatus.CodeIsBlocked:
					// For a blocked code, the second format argument is the comma-joined names of
					// the Ogvs, or an empty string when there are none.
					var ogvNames = string.Empty;

					if (codeCheckResult.Ogvs.Any())
					{
						var ogvs = codeCheckResult.Ogvs.Select(c => c.GetOgvName()).ToArray();
						ogvNames = string.Join(", ", ogvs);
					}

					resultMessage = string.Format(resultMessage, productName, ogvNames);

					if (canDeleteItem)
					{
						RemoveItemFromCurrentOrder(context, notCheckedItem, UiResources.OnlineCheck, resultMessage);
						return;
					}

					operationService.AddWarningMessage(resultMessage, UiResources.NotificationPluginName);
					Log.Warn(resultMessage);
					return;

				case OnlineCodeCheckStatus.IsExpired:

					// The expiry date is formatted with its default ToString.
					var expireDate = codeCheckResult.ExpireDate.ToString();
					resultMessage = string.Format(resultMessage, productName, expireDate);

					if (canDeleteItem)
					{
						RemoveItemFromCurrentOrder(context, notCheckedItem, UiResources.OnlineCheck, resultMessage);
						return;
					}

					operationService.AddWarningMessage(resultMessage, UiResources.NotificationPluginName);
					Log.Warn(resultMessage);
					return;

				default:

					// Any other status formats the message with the product name only.
					resultMessage = string.Format(resultMessage, productName);
					if (canDeleteItem)
					{
						RemoveItemFromCurrentOrder(context, notCheckedItem, UiResources.OnlineCheck, resultMessage);
						return;
					}

					operationService.AddWarningMessage(resultMessage, UiResources.NotificationPluginName);
					Log.Warn(resultMessage);
					break;
			}

			#endregion
		}

		/// <summary>
		/// Loads the stored check records and drops any record with the same commodity mark and
		/// product id. A new record keyed by this item's id is appended, and the whole list is
		/// written back with retries.
		/// </summary>
		private void FillExternalData(string reqId, string reqTimestamp, (IOrder order, IOperationService, IViewManager) context, IOrderProductItem productItem)
		{
			Log.Info("FillExternalData started. " + $"OrderId: {context.order.Id}, OrderNumber: {context.order.Number}, " +
											 $"ProductId: {productItem.Id}, CommodityMark: {productItem.CommodityMark}");

			var externalData = operationService.TryGetOrderExternalDataByKey(context.order, "OnlineMarkingVerificationPlugin");

			// A null or empty value starts a fresh, empty model.
			var externalDataModel = !string.IsNullOrEmpty(externalData)
				? JsonConvert.DeserializeObject<OnlineCheckInfoJson>(externalData)
				: new OnlineCheckInfoJson();

			var currentItem = externalDataModel.Items
				.FirstOrDefault(c => c.CommodityMark == productItem.CommodityMark && c.ProductId == productItem.Product.Id);

			// Removing the matching record first keeps at most one record per mark and product
			// pair, even when the item id changed.
			if (currentItem != null)
			{
				externalDataModel.Items.Remove(currentItem);
			}

			var newItem = new OnlineCodeCheckInfoJson(productItem.Id, productItem.Product.Id, productItem.CommodityMark, reqId, reqTimestamp);
			externalDataModel.Items.Add(newItem);

			UpdateOrderExternalData(externalDataModel, context);

			Log.Info("FillExternalData finished successfully. CommodityMark: " + productItem.CommodityMark);
		}

		private void CheckOrder(IOrder order)
		{
			try
			{
				// && binds tighter than ||. The check is skipped on a delivery edit screen when
				// the delivery setting is off, and on any screen that is not an order edit screen.
				if (currentScreen is IDeliveryOrderEditScreen && !configService.PluginSettingsConfig.EnabledPluginForDeliveryOrders
					|| !(currentScreen is IOrderEditScreen))
				{
					return;
				}

				operationService.TryEditCurrentOrder(context =>
				{
					// The callback gets the order currently open for editing. It ignores
					// notifications about any other order.
					if (context.Item1.Id != order.Id)
						return;

					#region Items for check

					// Orders at bill, closed or deleted status are not checked.
					if (context.Item1.Status is OrderStatus.Bill or OrderStatus.Closed or OrderStatus.Deleted)
						return;

					// This also prunes records whose items are no longer in the order.
					var alreadyCheckedItems = GetOnlineCheckItemsAndUpdateExData(context);

					// An item needs checking when its mark is not blank and no record matches both
					// its mark and its item id.
					var itemsNotChecked = context.Item1.Items.OfType<IOrderProductItem>().Where(x =>
						!string.IsNullOrWhiteSpace(x.CommodityMark) && !alreadyCheckedItems.Any(y => y.CommodityMark == x.CommodityMark && y.OrderItemId == x.Id)).ToList();

					//no new items - no check
					if (!itemsNotChecked.Any())
						return;

					//need verification all ITEMS for ADDITIONALLY ITEM situation 
					VerificationItems(itemsNotChecked, context, true);
					#endregion

				});
			}
			catch (NotSupportedException)
			{
				// Raised from the edit call; the user gets a warning and the order is left as is.
				operationService.AddWarningMessage(UiResources.ErrorOrderChangedOnNotSupportedScreen, UiResources.NotificationPluginName);
				Log.Warn($"Not supported exception while trying edit current order. Order: {order.Id}");
			}
			catch (OperationCanceledException)
			{
				Log.Warn($"Operation canceled exception while trying edit current order. Order: {order.Id}");
			}
			catch (Exception exception)
			{
				// Any other failure is reported and logged but not rethrown.
				operationService.AddErrorMessage(UiResources.ErrorWhileOrderChanged, UiResources.NotificationPluginName);
				Log.Error($"Error while trying edit current order. Order: {order.Id}", exception);
			}
		}

		private void OrderChanged(EntityChangedEventArgs<IOrder> orderEntity)
		{
			// Removal events are ignored because there is nothing left to check.
			if (orderEntity.EventType == EntityEventType.Removed)
				return;

			CheckOrder(orderEntity.Entity);
		}

		private void ScreenChanged(IScreen screen)
		{
			// Stored before CheckOrder runs, so its screen test sees the new screen.
			currentScreen = screen;

			if (currentScreen is IOrderEditScreen orderEditScreen)
			{
				CheckOrder(orderEditScreen.Order);
			}
		}

		/// <summary>
		/// Each attempt reloads the order and writes the JSON in a new session. Each
		/// EntityModifiedException is followed by a 300 ms sleep and another try. With num starting
		/// at 0, the sixth failure finds num equal to 5 and rethrows, so there are six attempts at
		/// most. Any other exception propagates at once.
		/// </summary>
		private void UpdateOrderExternalData(OnlineCheckInfoJson externalData, (IOrder, IOperationService, IViewManager) context)
		{
			var num = 0;
			var flag = true;
			while (flag)
			{
				try
				{
					var orderById = context.Item2.GetOrderById(context.Item1.Id);
					var editSession = context.Item2.CreateEditSession();

					editSession.AddOrderExternalData("OnlineMarkingVerificationPlugin", new ExternalDataItem(JsonConvert.SerializeObject(externalData), false), orderById);
					// Nothing is submitted when the session sees no change.
					if (editSession.HasChanges)
						context.Item2.SubmitChanges(editSession, context.Item2.GetDefaultCredentials());
					flag = false;
				}
				catch (EntityModifiedException)
				{
					if (num++ == 5)
						throw;

					Thread.Sleep(300);
				}
			}
		}

		/// <summary>
		/// Unlike CheckOrder, this has no order-edit-screen test, and it passes canDelete false, so
		/// failures only warn. If fewer items pass than were checked, an OperationCanceledException
		/// is raised; it is warned, logged and rethrown to the notification source. Other
		/// exceptions are reported and not rethrown.
		/// </summary>
		private void NavigatingToPaymentScreen((IOrder order, IPointOfSale pos, IOperationService, IViewManager, INavigatingToPaymentScreenOperationContext) valueTuple)
		{
			if (currentScreen is IDeliveryOrderEditScreen && !configService.PluginSettingsConfig.EnabledPluginForDeliveryOrders)
			{
				return;
			}

            try
			{
				#region Items for check

				var alreadyCheckedItems =
					GetOnlineCheckItemsAndUpdateExData((valueTuple.Item1, valueTuple.Item3, valueTuple.Item4));

				var itemsNotChecked = valueTuple.Item1.Items.OfType<IOrderProductItem>().Where(x =>
					!string.IsNullOrWhiteSpace(x.CommodityMark) && !alreadyCheckedItems.Any(y => y.CommodityMark == x.CommodityMark && y.OrderItemId == x.Id)).ToList();

				#endregion


				//need verification all ITEMS for ADDITIONALLY ITEM situation 
				var itemsNotCheckedNow = new List<IOrderProductItem>();

				foreach (var item in itemsNotChecked)
				{
					var check = alreadyCheckedItems
						.FirstOrDefault(s => !string.IsNullOrWhiteSpace(s.CommodityMark) && s.CommodityMark == item.CommodityMark &&
											 s.OrderItemId == item.Id);
					if (check == null)
						itemsNotCheckedNow.Add(item);
				}

				// With three unchecked items and two passing, okCount is 2, which differs from 3,
				// so the cancel exception is thrown.
				var okCount = VerificationItems(itemsNotCheckedNow, (valueTuple.Item1, valueTuple.Item3, valueTuple.Item4), false);

				if (itemsNotCheckedNow.Count != okCount)
				{
					throw new OperationCanceledException(UiResources.Error_NavigatingToPaymentScreenCanceled);
				}
			}
			catch (OperationCanceledException canceledException)
			{
				operationService.AddWarningMessage(canceledException.Message, UiResources.NotificationPluginName);
				Log.Warn($"Operation canceled exception while trying edit current order. Order: {valueTuple.Item1.Id}");
				throw;
			}
			catch (Exception exception)
			{
				operationService.AddErrorMessage(UiResources.ErrorWhileOrderChanged, UiResources.NotificationPluginName);
				Log.Error($"Error while trying edit current order. Order: {valueTuple.Item1.Id}", exception);
			}
		}

		#region GetOnlineCheckItemsAndUpdateExData

		/// <summary>
		/// Keeps only the records whose OrderItemId still matches an item in the order. If any
		/// record was dropped, the pruned list is written back. For example, four records with one
		/// item deleted leave three records, which are then saved.
		/// </summary>
		private List<OnlineCodeCheckInfoJson> CleanupExternalData(OnlineCheckInfoJson exDataList,
			List<IOrderProductItem> orderItemsList, (IOrder, IOperationService, IViewManager) context)
		{
			var validExternalData = new List<OnlineCodeCheckInfoJson>();

			foreach (var exItem in exDataList.Items)
			{
				var modified = orderItemsList.Any(x => x.Id == exItem.OrderItemId);

				if (modified)
				{
					validExternalData.Add(exItem);
				}
			}

			if (validExternalData.Count != exDataList.Items.Count)
			{
				UpdateOrderExternalData(new OnlineCheckInfoJson { Items = validExternalData }, context);
			}

			return validExternalData;
		}

		private List<OnlineCodeCheckInfoJson> GetOnlineCheckItemsAndUpdateExData((IOrder, IOperationService, IViewManager) context)
		{
			var tryGetOrderExternalDataByKey = operationService.TryGetOrderExternalDataByKey(context.Item1, "OnlineMarkingVerificationPlugin");
			// Blank stored data means no item has been checked yet.
			var newOnlineCheckInfoJson = string.IsNullOrWhiteSpace(tryGetOrderExternalDataByKey)
				? new OnlineCheckInfoJson()
				: JsonConvert.DeserializeObject<OnlineCheckInfoJson>(tryGetOrderExternalDataByKey);

			var alreadyCheckedItems = CleanupExternalData(newOnlineCheckInfoJson,
				context.Item1.Items.OfType<IOrderProductItem>().ToList(), context);
			return alreadyCheckedItems;
		}

		#endregion

		#region VerificationItems

		/// <summary>
		/// Checks items one at a time and returns how many passed the online or offline check.
		/// Several failure branches break out of the loop, so later items stay unchecked and
		/// uncounted in that call. The context tuple is a copy, so the reloaded orders assigned to
		/// Item1 stay inside this method.
		/// </summary>
		private int VerificationItems(List<IOrderProductItem> itemsNotChecked, (IOrder, IOperationService, IViewManager) context, bool canDelete)
		{
			var checkedCount = 0;
			foreach (var item in itemsNotChecked)
			{
				var currentItem = item;

				#region Await LocalCheckService

				// Cost is converted to hundredths, and the cast truncates: a cost of 12.345 gives
				// 1234.
				var currItemActualPrice = (int)(currentItem.Cost * 100);
				var productName = currentItem.Product.Name;
				// The async checks are awaited synchronously because the notification handlers are
				// synchronous.
				LocalCodeCheckResultModel localCheckResult = localCheckService
					.LocalCheckAsync(currentItem.CommodityMark, currItemActualPrice).GetAwaiter().GetResult();

				if (!localCheckResult.PriceCodeCheckStatus.IsSuccess())
				{
					// The item may be replaced by a repriced copy, so the order is reloaded to
					// reflect the edit.
					currentItem = TryEditCurrentOrder(localCheckResult, context, currentItem,
						currItemActualPrice, canDelete);
					context.Item1 = context.Item2.GetOrderById(context.Item1.Id);
				}

				#endregion

				#region Get GisMtData

				var tryGetGisMtDataForProduct = GisMtDataHelper.TryGetGisMtDataForProduct(currentItem.Product.Id, out var organizationApiKey, out var apiHost);
				// Missing GIS settings for the product stop the whole loop with an error message.
				if (!tryGetGisMtDataForProduct)
				{
					string errorMessage = string.Format(OnlineCheckResources.Error_InvalidSettings, productName);
					operationService.AddErrorMessage(errorMessage, UiResources.NotificationPluginName);
					break;
				}

				#endregion

				#region Await OnlineCheckService

				var onlineCheckResult = onlineCheckService.OnlineCheckAsync(currentItem.CommodityMark, organizationApiKey, apiHost).GetAwaiter().GetResult();

				//Server error, try OFFLINE
				if (!onlineCheckResult.OnlineCheckStatus.IsSuccess())
				{
					//OFFLINE flow
					if (onlineCheckResult.OnlineCheckStatus.IsCanUseOfflineCheck())
					{
						// The offline check is used only when the online status allows it. Any
						// other online failure is reported as invalid settings.
						var offlineCheckResult = offlineCheckService.CheckAsync(currentItem.CommodityMark, organizationApiKey, apiHost).GetAwaiter().GetResult();

						//Server error
						if (!offlineCheckResult.OfflineCheckStatus.IsSuccess())
						{
							var notAllowed = offlineCheckResult.OfflineCheckStatus.GetIssueMessage();
							var errorMessageNotAllowed = string.Format(OfflineCheckResources.Fatal_OfflineCheck, productName) + Environment.NewLine + notAllowed;

							TryDeleteOrNotification(canDelete, errorMessageNotAllowed, context, currentItem, OfflineCheckResources.OfflineCheck);
							break;
						}

						//Code is BLOCKED
						var offlineCheckCode = offlineCheckResult.Codes.FirstOrDefault();

						// An offline result with no codes ends the loop without counting the item.
						if (offlineCheckCode == null)
							break;

						if (offlineCheckCode.CodeCheckStatus != OfflineCodeCheckStatus.Success)
						{
							var errorMessageBlocked = string.Format(OfflineCheckResources.Fatal_OfflineCheck, productName) + Environment.NewLine + OfflineCheckResources.Code_IsBlocked;
							TryDeleteOrNotification(canDelete, errorMessageBlocked, context, currentItem, OfflineCheckResources.OfflineCheck);
							break;
						}

						//Success
						operationService.AddWarningMessage(UiResources.OfflineCheckAllowed, UiResources.NotificationPluginName);
						FillExternalData(offlineCheckResult.ReqId, offlineCheckResult.ReqTimestamp?.ToString(), context, currentItem);
						checkedCount++;
					}
					else
					{
						//Server is not working
						string errorMessage = string.Format(OnlineCheckResources.Error_InvalidSettings, productName);
						TryDeleteOrNotification(canDelete, errorMessage, context, currentItem, UiResources.OnlineCheck);
						break;
					}
				}
				else
				{
					// A successful online result with null or empty codes ends the loop without
					// counting the item.
					if (onlineCheckResult.Codes == null)
						break;

					if (!onlineCheckResult.Codes.Any())
						break;

					// Only the first code in the result is evaluated.
					var codeCheckResult = onlineCheckResult.Codes.First();

					//The marking code is NOT ok
					if (codeCheckResult.CodeCheckStatus != OnlineCodeCheckStatus.Ok)
					{
						// A rejected code is not counted, but the loop goes on to the next item.
						TryEditCurrentOrder(onlineCheckResult, codeCheckResult, context, currentItem, currItemActualPrice, canDelete);
					}
					//The marking code is OK
					else
					{
						FillExternalData(onlineCheckResult.ReqId, onlineCheckResult.ReqTimestamp?.ToString(), context, currentItem);
						checkedCount++;
					}
				}

				#endregion

				// Reloaded after each item so the next iteration sees edits and records made for
				// this one.
				context.Item1 = context.Item2.GetOrderById(context.Item1.Id);
			}

			return checkedCount;
		}

		#endregion

		/// <summary>
		/// canDelete picks between a popup followed by deletion, and a warning that is also logged.
		/// </summary>
		private void TryDeleteOrNotification(bool canDelete, string resultMessage, (IOrder, IOperationService, IViewManager) context, IOrderProductItem currentItem, string header)
		{
			if (canDelete)
			{
				RemoveItemFromCurrentOrder(context, currentItem, header, resultMessage);
				return;
			}

			operationService.AddWarningMessage(resultMessage, UiResources.NotificationPluginName);
			Log.Warn(resultMessage);
		}
		#endregion

		/// <summary>
		/// Resolves the services before subscribing, because a handler may fire as soon as its
		/// subscription exists. All three subscriptions are collected so Dispose can release them
		/// together.
		/// </summary>
		public OrdersTracker()
		{
			Log = ServiceProvider.GetService<ILog>();
			operationService = ServiceProvider.GetService<IOperationService>();
			localCheckService = ServiceProvider.GetService<ILocalCheckService>();
			offlineCheckService = ServiceProvider.GetService<IOfflineCheckService>();
			onlineCheckService = ServiceProvider.GetService<IOnlineCheckService>();
			configService = ServiceProvider.GetService<IConfigService>();

			var compositeDisposable = new CompositeDisposable();

			compositeDisposable.Add(PluginContext.Notifications.OrderChanged.Subscribe(OrderChanged));
			compositeDisposable.Add(PluginContext.Notifications.ScreenChanged.Subscribe(ScreenChanged));
			compositeDisposable.Add(PluginContext.Notifications.NavigatingToPaymentScreen.Subscribe(NavigatingToPaymentScreen));

			subscriptions = compositeDisposable;
		}

		/// <summary>
		/// Unsubscribes all three handlers, after which no further checks run from notifications.
		/// </summary>
		public void Dispose()
		{
			subscriptions.Dispose();
		}
	}
}
