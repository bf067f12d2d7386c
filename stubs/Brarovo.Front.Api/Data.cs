// Stand-in for the host program's plug-in API (Brarovo.Front.Api): declarations only.
using System;
using System.Collections.Generic;
using Brarovo.Front.Api.Data.Assortment;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.Data.Kitchen;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Organization.Sections;

namespace Brarovo.Front.Api.Data.Common
{
    public enum EntityEventType
    {
        Removed = 1,
    }

    public class EntityChangedEventArgs<T> : EventArgs
    {
        public EntityChangedEventArgs(EntityEventType eventType, T entity)
        {
            EventType = eventType;
            Entity = entity;
        }

        public EntityEventType EventType { get; }

        public T Entity { get; }
    }
}

namespace Brarovo.Front.Api.Data.Orders
{
    public enum OrderStatus
    {
        New,
        Bill,
        Closed,
        Deleted,
    }

    public enum OrderItemCourse
    {
        None,
    }

    public interface IOrder
    {
        Guid Id { get; }

        int Number { get; }

        OrderStatus Status { get; }

        bool IsFastFoodOrder { get; }

        IEnumerable<IOrderItem> Items { get; }

        IEnumerable<ITable> Tables { get; }
    }

    public interface IOrderItem
    {
    }

    public interface IOrderProductItem : IOrderItem
    {
        Guid Id { get; }

        string CommodityMark { get; }

        IProduct Product { get; }

        decimal Amount { get; }

        decimal Cost { get; }

        IOrderGuest Guest { get; }

        IProductSize Size { get; }

        OrderItemCourse Course { get; }
    }

    public interface IOrderModifierItem
    {
        Guid Id { get; }

        IProduct Product { get; }

        decimal Amount { get; }

        decimal Cost { get; }
    }

    public interface IOrderGuest
    {
    }

    public class ExternalDataItem
    {
        public ExternalDataItem(string value, bool isPublic)
        {
            Value = value;
            IsPublic = isPublic;
        }

        public string Value { get; }

        public bool IsPublic { get; }
    }
}

namespace Brarovo.Front.Api.Data.OrderCustomData
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Brarovo.Front.Api.Data.Assortment
{
    public interface IProduct
    {
        Guid Id { get; }

        string Name { get; }

        ICookingPlaceType CookingPlaceType { get; }

        IEnumerable<IProductPackageContainer> PackageContainers { get; }
    }

    public interface IProductPackageContainer
    {
        decimal Amount { get; }
    }

    public interface IProductSize
    {
    }
}

namespace Brarovo.Front.Api.Data.Kitchen
{
    public interface ICookingPlaceType
    {
    }
}

namespace Brarovo.Front.Api.Data.Organization
{
    public interface IPointOfSale
    {
        Guid Id { get; }

        string Name { get; }

        bool IsDefault { get; }

        ICashRegisterInfo CashRegister { get; }
    }
}

namespace Brarovo.Front.Api.Data.Organization.Sections
{
    public interface ITable
    {
        int Number { get; }
    }
}

namespace Brarovo.Front.Api.TableMap
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace Brarovo.Front.Api.Data.Security
{
    public interface IUser
    {
    }

    public interface ICredentials
    {
    }
}

namespace Brarovo.Front.Api.Data.Screens
{
    public interface IScreen
    {
    }

    public interface IOrderEditScreen : IScreen
    {
        IOrder Order { get; }
    }

    public interface IDeliveryOrderEditScreen : IOrderEditScreen
    {
    }
}
