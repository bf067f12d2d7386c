/*
 * Extension method that authenticates through an operation service with a fixed pin and returns
 * the credentials; on authentication failure it logs a warning and rethrows.
 */
using Brarovo.Front.Api.Data.Security;
using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Extensions
{
    static class OperationServiceExtensions
    {
        private const string Pin = "<plugin-user-pin>";

        public static ICredentials GetDefaultCredentials(this IOperationService operationService)
        {
            if (operationService == null) throw new ArgumentNullException(nameof(operationService));

            try
            {
                return operationService.AuthenticateByPin(Pin);
            }
            catch (Exceptions.AuthenticationException)
            {
                PluginContext.Log.Warn("Cannot authenticate. Check pin for plugin user.");
                // Rethrows the original exception so callers still see the failure.
                throw;
            }
        }
    }
}
