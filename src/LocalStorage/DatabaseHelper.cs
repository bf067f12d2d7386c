/*
 * Runs a database action or function, and on any exception logs it through the ILog service taken
 * from the service provider, then rethrows so the caller still sees the failure.
 */
using System;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage
{
    internal static class DatabaseHelper
    {
        public static void ExecuteDatabaseOperation(Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (Exception e)
            {
                Services.ServiceProvider.GetService<ILog>().Error("Database operation failed.", e);
                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        public static T ExecuteDatabaseOperation<T>(Func<T> func)
        {
            try
            {
                return func.Invoke();
            }
            catch (Exception e)
            {
                Services.ServiceProvider.GetService<ILog>().Error("Database operation failed.", e);
                throw;
            }
        }
    }
}
