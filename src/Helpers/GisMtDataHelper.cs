/*
 * Looks up the GIS MT token and the cash register serial number, either for the host terminal's
 * default point of sale or for the point of sale that serves a product's cooking place type. Both
 * methods resolve their services on each call, find a cash register and read its SerialNumber.
 * They then look the token up in IConfigService.GisMtTokens by cash register Id. Each failure is
 * logged and reported as false instead of being thrown.
 */
using Brarovo.Front.Api.Data.Assortment;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Config;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;
using System;
using System.Linq;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    internal static partial class GisMtDataHelper
    {
        /// <summary>
        /// Получает GisMt-токен и номер кассы по умолчанию
        /// </summary>
        /// <param name="gisMtToken">GisMt-токен</param>
        /// <param name="cashRegisterNumber">Номер кассы в ГИС МТ</param>
        /// <returns></returns>
        public static bool TryGetDefaultGisMtData(out string gisMtToken, out string cashRegisterNumber)
        {
            gisMtToken = null;
            cashRegisterNumber = null;

            var configService = ServiceProvider.GetService<IConfigService>();
            var operationService = ServiceProvider.GetService<IOperationService>();
            var logger = ServiceProvider.GetService<ILog>();

            var pointOfSale = operationService.GetHostTerminalPointsOfSale().FirstOrDefault(c => c.IsDefault);
            if (pointOfSale == null)
            {
                logger.Error($"Cant't get GIS MT data. Host terminal point of sale is not found.");
                return false;
            }

            var cashRegister = pointOfSale?.CashRegister;
            if (cashRegister == null)
            {
                logger.Error($"Cant't get GIS MT data. Cash register for point of sale is not found. " +
                    $"PointOfSaleId: {pointOfSale.Id}, " +
                    $"PointOfSaleName: {pointOfSale.Name}");
                return false;
            }

            // cashRegisterNumber is set before the token lookup. When the token is missing, the
            // method returns false with this output already filled in.
            cashRegisterNumber = cashRegister.SerialNumber;

            if (!configService.GisMtTokens.TryGetValue(cashRegister.Id, out gisMtToken))
            {
                logger.Error($"Cant't get GIS MT data. Token for cash register is not found. " +
                    $"CashRegisterId: {cashRegister.Id}, " +
                    $"CashRegisterName: {cashRegister.Name}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Получает GisMt-токен и номер кассы для продукта
        /// </summary>
        /// <param name="productId">ID продукта</param>
        /// <param name="gisMtToken">GisMt-токен</param>
        /// <param name="cashRegisterNumber">Номер кассы в ГИС МТ</param>
        /// <returns></returns>
        public static bool TryGetGisMtDataForProduct(Guid productId, out string gisMtToken, out string cashRegisterNumber)
        {
            gisMtToken = null;
            cashRegisterNumber = null;

            var configService = ServiceProvider.GetService<IConfigService>();
            var operationService = ServiceProvider.GetService<IOperationService>();
            var logger = ServiceProvider.GetService<ILog>();

            var product = operationService.GetProductById(productId);
            // The point of sale is chosen by the product's cooking place type. When none is found,
            // pointOfSale is null, and the ?. below turns that into the missing-register failure.
            var pointOfSale = operationService.TryGetPointOfSaleByCookingPlaceType(product.CookingPlaceType);

            var cashRegister = pointOfSale?.CashRegister;
            if (cashRegister == null)
            {
                logger.Error($"Can't get cash register for product. " +
                    $"Product: {product.Name}");
                return false;
            }

            cashRegisterNumber = cashRegister.SerialNumber;

            // Tokens are stored per cash register Id, so products whose cooking place types map to
            // different registers get different tokens.
            if (!configService.GisMtTokens.TryGetValue(cashRegister.Id, out gisMtToken))
            {
                logger.Error($"Can't get GIS MT Token for cash register. " +
                    $"CashRegisterId: {cashRegister.Id}, " +
                    $"CashRegisterName: {cashRegister.Name}" +
                    $"Product: {product.Name}");
                return false;
            }

            return true;
        }
    }
}
