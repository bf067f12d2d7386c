// Stand-in host program: does the point-of-sale program's part for the plug-in in memory (orders,
// edit sessions, notifications, cheque processors, plug-in menu, external operations, messages).
// It is not the real host; it has no licence check.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using Brarovo.Front.Api;
using Brarovo.Front.Api.Data.Assortment;
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.Data.Kitchen;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.Data.Screens;
using Brarovo.Front.Api.Data.Security;
using Brarovo.Front.Api.Devices;
using Brarovo.Front.Api.Editors;
using Brarovo.Front.Api.Editors.Stubs;
using Brarovo.Front.Api.Exceptions;
using Brarovo.Front.Api.OperationContexts;
using Brarovo.Front.Api.UI;

namespace FrontHost
{
    public class Host : IOperationService, IPluginIntegrationService, INotificationService, ILog
    {
        private readonly Subject<EntityChangedEventArgs<IOrder>> orderChanged = new Subject<EntityChangedEventArgs<IOrder>>();
        private readonly Subject<IScreen> screenChanged = new Subject<IScreen>();
        private readonly Subject<(IOrder, IPointOfSale, IOperationService, IViewManager, INavigatingToPaymentScreenOperationContext)> navigatingToPayment =
            new Subject<(IOrder, IPointOfSale, IOperationService, IViewManager, INavigatingToPaymentScreenOperationContext)>();

        public Host(string configsDirectory, string dataDirectory, IViewManager viewManager)
        {
            ConfigsDirectory = configsDirectory;
            DataDirectory = dataDirectory;
            ViewManager = viewManager;
            Directory.CreateDirectory(configsDirectory);
            Directory.CreateDirectory(dataDirectory);
        }

        public string ConfigsDirectory { get; }
        public string DataDirectory { get; }
        public IViewManager ViewManager { get; set; }
        public TextWriter LogWriter { get; set; } = TextWriter.Null;
        public TextWriter Output { get; set; } = TextWriter.Null;

        public List<PointOfSale> PointsOfSale { get; } = new List<PointOfSale>();
        public List<Product> Products { get; } = new List<Product>();
        public List<Order> Orders { get; } = new List<Order>();
        public List<User> Users { get; } = new List<User>();
        public IScreen CurrentScreen { get; private set; } = new OtherScreen();

        public List<IChequeTaskProcessor> ChequeProcessors { get; } = new List<IChequeTaskProcessor>();
        public Dictionary<string, Action<(IViewManager viewManager, IOperationService operationService)>> MenuButtons { get; } =
            new Dictionary<string, Action<(IViewManager viewManager, IOperationService operationService)>>();
        public Dictionary<string, Delegate> ExternalOperations { get; } = new Dictionary<string, Delegate>();
        public List<string> Errors { get; } = new List<string>();
        public List<string> Warnings { get; } = new List<string>();

        /// <summary>Sets the plug-in's context to this host, as the host does before it creates a plug-in.</summary>
        public void SetPluginContext()
        {
            PluginContext.Operations = this;
            PluginContext.Log = this;
            PluginContext.Integration = this;
            PluginContext.Notifications = this;
        }

        // --- the host's own actions (what the cashier does) ---

        public void OpenOrderScreen(Order order)
        {
            CurrentScreen = order.IsDelivery ? new DeliveryOrderEditScreen { Order = order } : new OrderEditScreen { Order = order };
            screenChanged.OnNext(CurrentScreen);
        }

        public void CloseOrderScreen()
        {
            CurrentScreen = new OtherScreen();
            screenChanged.OnNext(CurrentScreen);
        }

        /// <summary>Whether anything still listens to the host's notifications.</summary>
        public bool HasSubscribers => orderChanged.HasObservers || screenChanged.HasObservers || navigatingToPayment.HasObservers;

        public void NotifyOrderChanged(Order order) => orderChanged.OnNext(new EntityChangedEventArgs<IOrder>(default(EntityEventType), order));

        /// <summary>Returns false when a subscriber cancelled the move to payment.</summary>
        public bool GoToPayment(Order order)
        {
            var pointOfSale = PointsOfSale.FirstOrDefault(p => p.IsDefault) ?? PointsOfSale.FirstOrDefault();
            try
            {
                navigatingToPayment.OnNext((order, pointOfSale, this, ViewManager, null));
                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
        }

        // --- IPluginIntegrationService ---

        public string GetConfigsDirectoryPath() => ConfigsDirectory;

        public string GetDataStorageDirectoryPath() => DataDirectory;

        // --- INotificationService ---

        public IObservable<EntityChangedEventArgs<IOrder>> OrderChanged => orderChanged;

        public IObservable<IScreen> ScreenChanged => screenChanged;

        public IObservable<(IOrder order, IPointOfSale pointOfSale, IOperationService operationService, IViewManager viewManager, INavigatingToPaymentScreenOperationContext context)> NavigatingToPaymentScreen =>
            navigatingToPayment;

        // --- ILog ---

        public void Info(string message) => LogWriter.WriteLine("INFO  " + message);

        public void InfoFormat(string format, params object[] args) => Info(string.Format(format, args));

        public void Warn(string message) => LogWriter.WriteLine("WARN  " + message);

        public void Error(string message) => LogWriter.WriteLine("ERROR " + message);

        public void Error(string message, Exception exception) => Error(message + " " + exception);

        // --- IOperationService ---

        public IDisposable RegisterChequeTaskProcessor(IChequeTaskProcessor processor)
        {
            ChequeProcessors.Add(processor);
            return new Registration(() => ChequeProcessors.Remove(processor));
        }

        public IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager viewManager, IOperationService operationService)> onClick)
        {
            MenuButtons[caption] = onClick;
            return new Registration(() => MenuButtons.Remove(caption));
        }

        public IDisposable RegisterExternalOperation<TInput, TOutput>(string pluginName, string operationName, Func<TInput, TOutput> handler)
        {
            var key = pluginName + "." + operationName;
            ExternalOperations[key] = handler;
            return new Registration(() => ExternalOperations.Remove(key));
        }

        public TOutput CallExternalOperation<TInput, TOutput>(string pluginName, string operationName, TInput input) =>
            ((Func<TInput, TOutput>)ExternalOperations[pluginName + "." + operationName])(input);

        public void AddErrorMessage(string message, string title)
        {
            Errors.Add(message);
            Output.WriteLine($"[error message] {title}: {message}");
        }

        public void AddWarningMessage(string message, string title)
        {
            Warnings.Add(message);
            Output.WriteLine($"[warning message] {title}: {message}");
        }

        public ICredentials AuthenticateByPin(string pin) =>
            Users.FirstOrDefault(u => u.Pin == pin) ?? throw new AuthenticationException("Unknown PIN");

        public IOrder TryGetOrderById(Guid orderId) => Orders.FirstOrDefault(o => o.Id == orderId);

        public IOrder GetOrderById(Guid orderId) => TryGetOrderById(orderId) ?? throw new InvalidOperationException("Order not found: " + orderId);

        public IEnumerable<IOrder> GetOrders(bool includeDeleted, bool includeClosed) =>
            Orders.Where(o => (includeDeleted || o.Status != OrderStatus.Deleted) && (includeClosed || o.Status != OrderStatus.Closed)).ToList();

        public string TryGetOrderExternalDataByKey(IOrder order, string key) =>
            ((Order)order).ExternalData.TryGetValue(key, out var item) ? item.Value : null;

        public IProduct GetProductById(Guid productId) => Products.First(p => p.Id == productId);

        public IReadOnlyList<IPointOfSale> GetHostTerminalPointsOfSale() => PointsOfSale;

        public IPointOfSale TryGetPointOfSaleByCookingPlaceType(ICookingPlaceType cookingPlaceType) =>
            (cookingPlaceType as CookingPlaceType)?.PointOfSale;

        public ICashRegisterInfo TryGetCashRegisterInfoById(Guid cashRegisterId) =>
            PointsOfSale.Select(p => p.CashRegister).FirstOrDefault(c => c?.Id == cashRegisterId);

        /// <summary>Works only while an order screen is open; elsewhere the host refuses with NotSupportedException.</summary>
        public void TryEditCurrentOrder(Action<(IOrder order, IOperationService operationService, IViewManager viewManager)> edit)
        {
            if (!(CurrentScreen is IOrderEditScreen screen))
                throw new NotSupportedException("The current screen does not edit an order");
            edit((screen.Order, this, ViewManager));
        }

        public IEditSession CreateEditSession() => new EditSession();

        public ISubmitChangesResult SubmitChanges(IEditSession editSession, ICredentials credentials)
        {
            CheckCredentials(credentials);
            return ((EditSession)editSession).Apply();
        }

        public void DeleteOrderItem(IOrder order, IOrderProductItem item, ICredentials credentials)
        {
            CheckCredentials(credentials);
            ((Order)order).ProductItems.Remove((OrderProductItem)item);
        }

        public void DeleteOrderModifierItem(IOrder order, IOrderProductItem productItem, IOrderModifierItem modifierItem, ICredentials credentials) =>
            throw new NotSupportedException("Modifiers are not kept by this host");

        public void ChangeOrderItemMarkingCode(string markingCode, IOrder order, IOrderProductItem item, ICredentials credentials)
        {
            CheckCredentials(credentials);
            ((OrderProductItem)item).CommodityMark = markingCode;
        }

        private void CheckCredentials(ICredentials credentials)
        {
            if (!(credentials is User user) || !Users.Contains(user))
                throw new AuthenticationException("Not signed in");
        }

        private class Registration : IDisposable
        {
            private Action release;

            public Registration(Action release) => this.release = release;

            public void Dispose()
            {
                release?.Invoke();
                release = null;
            }
        }

        /// <summary>Collects changes and applies them together on SubmitChanges.</summary>
        private class EditSession : IEditSession, ISubmitChangesResult
        {
            private readonly List<Action> changes = new List<Action>();

            public bool HasChanges => changes.Any();

            public void AddOrderExternalData(string key, ExternalDataItem data, IOrder order) =>
                changes.Add(() => ((Order)order).ExternalData[key] = data);

            public void DeleteOrderItem(IOrder order, IOrderProductItem item) =>
                changes.Add(() => ((Order)order).ProductItems.Remove((OrderProductItem)item));

            public IOrderProductItemStub AddOrderProductItem(decimal amount, IProduct product, IOrder order, IOrderGuest guest, IProductSize size, OrderItemCourse? course, decimal price)
            {
                var item = new OrderProductItem { Amount = amount, Product = product, Guest = guest, Size = size, Course = course ?? OrderItemCourse.None, Price = price };
                changes.Add(() => ((Order)order).ProductItems.Add(item));
                return item;
            }

            public void ChangeOrderItemMarkingCode(string markingCode, IOrder order, IOrderProductItemStub item) =>
                changes.Add(() => ((OrderProductItem)item).CommodityMark = markingCode);

            public ISubmitChangesResult Apply()
            {
                changes.ForEach(change => change());
                changes.Clear();
                return this;
            }

            public IOrderProductItem Get(IOrderProductItemStub stub) => (OrderProductItem)stub;
        }
    }
}
