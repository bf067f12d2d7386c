/*
 * Resolves the token, serial number and id used for marking-system calls. The product variant
 * finds the point of sale that serves the product's cooking place type and delegates to the
 * register variant. The register variant looks the token up in configuration by register id and
 * falls back to any configured token.
 */
using System;
using System.Linq;
using Brarovo.Front.Api.Data.Assortment;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    internal static partial class GisMtDataHelper
    {
        public static bool TryGetGisMtData(ICashRegisterInfo cashRegister, out string gisMtToken, 
            out string cashRegisterNumber, out Guid cashRegisterId)
        {
            gisMtToken = null;
            cashRegisterNumber = null;
            cashRegisterId = Guid.Empty;
            
            var config = ServiceProvider.GetService<IConfigService>();
            var log = ServiceProvider.GetService<ILog>();

            // Number and id are filled before the token lookup, so the caller still receives them
            // when the method returns false.
            cashRegisterNumber = cashRegister.SerialNumber;
            cashRegisterId = cashRegister.Id;
            
            if (!config.GisMtTokens.TryGetValue(cashRegister.Id, out gisMtToken))
            {
                log.Info("Get GIS MT data. Token for cash register is not found. " +
                         $"CashRegisterId: {cashRegister.Id}, " +
                         $"CashRegisterName: {cashRegister.Name}");
            }

            // Reached both when the id has no entry and when its entry holds null. The first
            // configured value is then used, so with tokens for registers A and B only, register C
            // gets whichever value the dictionary enumerates first.
            if (gisMtToken == null)
            {
                gisMtToken = config.GisMtTokens.Values.FirstOrDefault();
            }
            
            if (gisMtToken == null)
            {
                log.Error("Cant't get GIS MT data. Token is not configured");
                return false;
            }

            return true;
        }
        
        public static bool TryGetGisMtDataForProduct(Guid productId, out string gisMtToken, out string cashRegisterNumber, out Guid cashRegisterId)
        {
            gisMtToken = null;
            cashRegisterNumber = null;
            cashRegisterId = Guid.Empty;

            var operationService = ServiceProvider.GetService<IOperationService>();
            var log = ServiceProvider.GetService<ILog>();
            var product = operationService.GetProductById(productId);
            var pointOfSale = operationService.TryGetPointOfSaleByCookingPlaceType(product.CookingPlaceType);

            // A missing point of sale, or one without a register, ends here with every output
            // still at its default.
            if (pointOfSale?.CashRegister == null)
            {
                log.Error($"Can't get cash register for product. Product: {product.Name}");
                return false; 
            }

            return TryGetGisMtData(pointOfSale.CashRegister, out gisMtToken, out cashRegisterNumber, out cashRegisterId);
        }
    }
}
