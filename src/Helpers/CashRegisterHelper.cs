/*
 * Returns the cash register of the host terminal's default point of sale. Throws
 * InvalidOperationException with a localized message when there is no default point of sale or it
 * has no cash register.
 */
using System;
using System.Linq;
using Brarovo.Front.Api.Data.Device;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Properties;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Helpers
{
    internal static partial class CashRegisterHelper
    {
        public static ICashRegisterInfo GetDefaultCashRegister()
        {
            var operationService = ServiceProvider.GetService<IOperationService>();
            var cashRegister = operationService.GetHostTerminalPointsOfSale()
                .FirstOrDefault(c => c.IsDefault)?.CashRegister;
            if (cashRegister == null)
                throw new InvalidOperationException(UiResources.Error_DefaultFiscalNotFound);
            return cashRegister;
        }
    }
}
