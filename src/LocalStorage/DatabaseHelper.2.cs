using System;
using System.Web;
using Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.LocalStorage {
    /// <summary>
    /// Logs any database exception and then rethrows it unchanged, so callers still see the
    /// failure.
    /// </summary>
    internal static class DatabaseHelper {
        public static void ExecuteDatabaseOperation(Action action) {
            try {
                action();
            }
            catch (Exception e) {
                ILog log = ServiceProvider.GetService<ILog>();
                log.Error("Database operation failed.", e);

                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Same as the overload above, but it returns the function's result.
        /// </summary>
        public static T ExecuteDatabaseOperation<T>(Func<T> func) {
            try {
                return func();
            }
            catch (Exception e) {
                ILog log = ServiceProvider.GetService<ILog>();
                log.Error("Database operation failed.", e);

                throw;
            }
        }
    }
}
