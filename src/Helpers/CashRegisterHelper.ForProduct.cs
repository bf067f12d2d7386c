/*
 * Looks up the cash register of the point of sale that serves a product's cooking place type, with
 * the operation service and log taken from ServiceProvider on each call. Failure comes back as
 * false plus a logged error naming the product; success puts the register's Id in the out
 * parameter.
 */
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using System;
using System.Linq;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    internal static partial class CashRegisterHelper
    {
        public static bool TryGetCashRegisterIdForProduct(Guid productId, out Guid cashRegisterId)
        {
            // Set before any lookup so the out parameter holds Guid.Empty whenever false is
            // returned.
            cashRegisterId = Guid.Empty;
            var operationService = ServiceProvider.GetService<IOperationService>();
            var log = ServiceProvider.GetService<ILog>();

            var product = operationService.GetProductById(productId);
            // The point of sale is chosen by the product's cooking place type; false means none or
            // none with a cash register.
            var pointOfSale = operationService.TryGetPointOfSaleByCookingPlaceType(product.CookingPlaceType);

            // The null-conditional sends both a missing point of sale and one without a cash
            // register down this branch.
            if (pointOfSale?.CashRegister == null)
            {
                log.Error("Can't get cash register for product. Product: " + product.Name);
                return false;
            }

            cashRegisterId = pointOfSale.CashRegister.Id;
            return true;
        }
    }
}
