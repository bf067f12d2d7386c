// Stand-in for the host program's plug-in API (Brarovo.Front.Api): declarations only.
using Brarovo.Front.Api.Data.Assortment;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Editors.Stubs;

namespace Brarovo.Front.Api.Editors
{
    public interface IEditSession
    {
        bool HasChanges { get; }

        void AddOrderExternalData(string key, ExternalDataItem data, IOrder order);

        void DeleteOrderItem(IOrder order, IOrderProductItem item);

        IOrderProductItemStub AddOrderProductItem(decimal amount, IProduct product, IOrder order, IOrderGuest guest, IProductSize size, OrderItemCourse? course, decimal price);

        void ChangeOrderItemMarkingCode(string markingCode, IOrder order, IOrderProductItemStub item);
    }

    public interface ISubmitChangesResult
    {
        IOrderProductItem Get(IOrderProductItemStub stub);
    }
}

namespace Brarovo.Front.Api.Editors.Stubs
{
    public interface IOrderProductItemStub
    {
    }
}
