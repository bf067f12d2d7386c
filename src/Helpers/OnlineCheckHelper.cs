/*
 * Finds the serial number of the cash register serving a product's cooking place and the GIS MT
 * token configured for that register. It logs an error and returns false when either one is
 * missing.
 */
using System;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    internal static class OnlineCheckHelper
    {
        public static bool TryGetDataForProduct(Guid productId, out string gisMtToken, out string cashRegisterNumber)
        {
            // Both outputs start null, so an early false return leaves them null. When only the
            // token lookup fails, cashRegisterNumber has already been set.
            gisMtToken = null;
            cashRegisterNumber = null;

            var configService = ServiceProvider.GetService<IConfigService>();
            var operationService = ServiceProvider.GetService<IOperationService>();
            var log = ServiceProvider.GetService<ILog>();

            var product = operationService.GetProductById(productId);
            var pointOfSale = operationService.TryGetPointOfSaleByCookingPlaceType(product.CookingPlaceType);
            if (pointOfSale?.CashRegister == null)
            {
                log.Error($"Can't get cash register for product. Product: {product.Name}");
                return false;
            }

            var cashRegister = pointOfSale.CashRegister;
            cashRegisterNumber = cashRegister.SerialNumber;
            
            // Tokens are keyed by the cash register Id, not by its serial number.
            if (!configService.GisMtTokens.TryGetValue(cashRegister.Id, out gisMtToken))
            {
                log.Error($"Can't get GIS MT Token for cash register. " +
                          $"CashRegisterId: {cashRegister.Id} " +
                          $"CashRegisterName: {cashRegister.Name}" +
                          $"Product: {product.Name}");
                return false;
            }

            return true;
        }
    }
}
