using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.Data.Organization;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using System;
using System.Linq;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    internal static class CashRegisterHelper
    {
        /// <summary>
        /// Получить кассу по умолчанию.
        /// </summary>
        /// <returns>Касса по умолчанию.</returns>
        public static ICashRegisterInfo GetDefaultCashRegister()
        {
            var log = ServiceProvider.GetService<ILog>();
            var pointsOfSale = ServiceProvider.GetService<IOperationService>().GetHostTerminalPointsOfSale();
            // A point of sale marked default wins; without one, the first in the list is used,
            // with a warning.
            if (pointsOfSale.FirstOrDefault(c => c.IsDefault)?.CashRegister is ICashRegisterInfo cashRegister)
                return cashRegister;
            
            log.Warn($"Default cash register is not found. Points of sales count: {pointsOfSale.Count}");

            if (pointsOfSale.FirstOrDefault()?.CashRegister is ICashRegisterInfo cr)
                return cr;

            log.Error("Points of sales is not found.");
            // Reached only when no point of sale has a cash register.
            throw new InvalidOperationException(UiResources.Error_DefaultFiscalNotFound);
        }

        public static bool TryGetCashRegisterIdForProduct(Guid productId, out Guid cashRegisterId)
        {
            cashRegisterId = Guid.Empty;
            var operationService = ServiceProvider.GetService<IOperationService>();
            var log = ServiceProvider.GetService<ILog>();

            var product = operationService.GetProductById(productId);
            // The point of sale is chosen by the product's cooking place type; false means none or
            // none with a cash register.
            var pointOfSale = operationService.TryGetPointOfSaleByCookingPlaceType(product.CookingPlaceType);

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
