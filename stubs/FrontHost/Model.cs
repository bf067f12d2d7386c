// Stand-in host program: the in-memory data (points of sale, cash registers, products, orders)
// that the real point-of-sale program would hold.
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Front.Api.Data.Assortment;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.Data.Kitchen;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.Data.Organization.Sections;
using Brarovo.Front.Api.Data.Screens;
using Brarovo.Front.Api.Data.Security;
using Brarovo.Front.Api.Editors.Stubs;

namespace FrontHost
{
    public class CashRegister : ICashRegisterInfo
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public string SerialNumber { get; set; }
    }

    public class PointOfSale : IPointOfSale
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public bool IsDefault { get; set; }
        public ICashRegisterInfo CashRegister { get; set; }
    }

    public class CookingPlaceType : ICookingPlaceType
    {
        public PointOfSale PointOfSale { get; set; }
    }

    public class Product : IProduct
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public decimal Price { get; set; }
        public ICookingPlaceType CookingPlaceType { get; set; }
        public IEnumerable<IProductPackageContainer> PackageContainers { get; set; } = new List<IProductPackageContainer>();
    }

    public class OrderProductItem : IOrderProductItem, IOrderProductItemStub
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string CommodityMark { get; set; }
        public IProduct Product { get; set; }
        public decimal Amount { get; set; } = 1;
        public decimal Price { get; set; }
        public decimal Cost => Price * Amount;
        public IOrderGuest Guest { get; set; }
        public IProductSize Size { get; set; }
        public OrderItemCourse Course { get; set; }
    }

    public class Order : IOrder
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public int Number { get; set; }
        public OrderStatus Status { get; set; }
        public bool IsFastFoodOrder { get; set; } = true;
        public bool IsDelivery { get; set; }
        public List<OrderProductItem> ProductItems { get; } = new List<OrderProductItem>();
        public IEnumerable<IOrderItem> Items => ProductItems.ToList();
        public IEnumerable<ITable> Tables { get; } = new List<ITable>();
        public Dictionary<string, ExternalDataItem> ExternalData { get; } = new Dictionary<string, ExternalDataItem>();
    }

    public class OrderEditScreen : IOrderEditScreen
    {
        public IOrder Order { get; set; }
    }

    public class DeliveryOrderEditScreen : OrderEditScreen, IDeliveryOrderEditScreen
    {
    }

    public class OtherScreen : IScreen
    {
    }

    public class User : IUser, ICredentials
    {
        public string Name { get; set; }
        public string Pin { get; set; }
    }
}
