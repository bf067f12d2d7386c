// Stand-in for the host program's plug-in API (Brarovo.Front.Api): declarations only.
using System;
using System.Collections.Generic;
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
using Brarovo.Front.Api.OperationContexts;
using Brarovo.Front.Api.UI;

namespace Brarovo.Front.Api
{
    public static class PluginContext
    {
        public static IOperationService Operations { get; set; }

        public static ILog Log { get; set; }

        public static IPluginIntegrationService Integration { get; set; }

        public static INotificationService Notifications { get; set; }
    }

    public interface IFrontPlugin : IDisposable
    {
    }

    public interface INotificationService
    {
        IObservable<EntityChangedEventArgs<IOrder>> OrderChanged { get; }

        IObservable<IScreen> ScreenChanged { get; }

        IObservable<(IOrder order, IPointOfSale pointOfSale, IOperationService operationService, IViewManager viewManager, INavigatingToPaymentScreenOperationContext context)> NavigatingToPaymentScreen { get; }
    }

    public interface ILog
    {
        void Info(string message);

        void InfoFormat(string format, params object[] args);

        void Warn(string message);

        void Error(string message);

        void Error(string message, Exception exception);
    }

    public interface IPluginIntegrationService
    {
        string GetConfigsDirectoryPath();

        string GetDataStorageDirectoryPath();
    }

    public interface IOperationService
    {
        IDisposable RegisterChequeTaskProcessor(IChequeTaskProcessor processor);

        IDisposable AddButtonToPluginsMenu(string caption, Action<(IViewManager viewManager, IOperationService operationService)> onClick);

        IDisposable RegisterExternalOperation<TInput, TOutput>(string pluginName, string operationName, Func<TInput, TOutput> handler);

        void AddErrorMessage(string message, string title);

        void AddWarningMessage(string message, string title);

        ICredentials AuthenticateByPin(string pin);

        IOrder TryGetOrderById(Guid orderId);

        IOrder GetOrderById(Guid orderId);

        IEnumerable<IOrder> GetOrders(bool includeDeleted, bool includeClosed);

        string TryGetOrderExternalDataByKey(IOrder order, string key);

        IProduct GetProductById(Guid productId);

        IReadOnlyList<IPointOfSale> GetHostTerminalPointsOfSale();

        IPointOfSale TryGetPointOfSaleByCookingPlaceType(ICookingPlaceType cookingPlaceType);

        ICashRegisterInfo TryGetCashRegisterInfoById(Guid cashRegisterId);

        void TryEditCurrentOrder(Action<(IOrder order, IOperationService operationService, IViewManager viewManager)> edit);

        IEditSession CreateEditSession();

        ISubmitChangesResult SubmitChanges(IEditSession editSession, ICredentials credentials);

        void DeleteOrderItem(IOrder order, IOrderProductItem item, ICredentials credentials);

        void DeleteOrderModifierItem(IOrder order, IOrderProductItem productItem, IOrderModifierItem modifierItem, ICredentials credentials);

        void ChangeOrderItemMarkingCode(string markingCode, IOrder order, IOrderProductItem item, ICredentials credentials);
    }
}

namespace Brarovo.Front.Api.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class PluginLicenseModuleIdAttribute : Attribute
    {
        public PluginLicenseModuleIdAttribute(int moduleId)
        {
            ModuleId = moduleId;
        }

        public int ModuleId { get; }
    }
}

namespace Brarovo.Front.Api.Attributes.JetBrains
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Brarovo.Front.Api.Exceptions
{
    public class EntityModifiedException : Exception
    {
        public EntityModifiedException()
        {
        }

        public EntityModifiedException(string message) : base(message)
        {
        }
    }

    public class AuthenticationException : Exception
    {
        public AuthenticationException()
        {
        }

        public AuthenticationException(string message) : base(message)
        {
        }
    }
}

namespace Brarovo.Front.Api.Extensions
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Brarovo.Front.Api.OperationContexts
{
    public interface INavigatingToPaymentScreenOperationContext
    {
    }
}

namespace Brarovo.Front.Api.Plugins
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Brarovo.Front.Api.Helpers.SelfServiceTerminal
{
    internal static class NamespacePlaceholder
    {
    }
}
