using System;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.ExternalDataJson;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.OrderCheckInfo
{
    /// <summary>
    /// An order item that was checked, with access to change or remove it.
    /// </summary>
    interface ICheckInfo
    {
        // Id оплатного или бонусного элемента в заказе, по которому проводилась проверка
        Guid OrderItemId { get; }

        // Наименование товара, полученное в результате проверки
        string Name { get; }

        // Наименование товара, которое отображается в карточке оплатного или бонусного товара в заказе
        string DisplayName { get; }

        // Код маркировки, полученный из сервиса проверки кодов маркировки
        string CommodityMark { get; }

        // Id кассы, на которой выполнялась проверка
        Guid CashRegisterId { get; }

        string GisMtToken { get; }

        string CashRegisterNumber { get; }

        // Цена товара, полученная в результате проверки
        int Price { get; }

        // Отображаемая цена товара, которая отображается в карточке оплатного или бонусного товара в заказе
        string DisplayPrice { get; }

        /// <summary>
        /// Takes a decimal even though Price is an int.
        /// </summary>
        void ChangePrice(decimal newPrice);

        void RemoveItemFromOrder();

        OnlineCodeCheckInfoJson CreateNewExternalData(string reqId, string reqTimestamp, string inst, string version);
    }
}
