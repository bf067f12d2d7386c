namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Design;

    public static class ServiceProvider
    {
        private static readonly IServiceContainer Container = new ServiceContainer();
        private static ILog Log;

        /// <summary>
        /// Must run before any lookup, since the warning log is set only here and stays null until
        /// then.
        /// </summary>
        public static void InitServices(Action<IServiceContainer> initServiceContainer)
        {
            initServiceContainer(Container);

            var log = Container.GetService(typeof(ILog)) as ILog;

            // A logger registered by the initializer takes priority over the plugin log.
            Log = log ?? PluginContext.Log;
        }

        public static T GetService<T>() where T : class
        {
            var result = Container.GetService(typeof(T));
            if (result == null)
            {
                // A missing service is logged and returned as null instead of throwing, so callers
                // must expect null.
                Log.Warn($"Service is not found for type: {typeof(T)}");
                return null;
            }

            return result as T;
        }

        public static List<T> GetServices<T>() where T : class
        {
            // Collections are looked up under the concrete List type, so they must be registered
            // as List<T>.
            var result = Container.GetService(typeof(List<T>));
            if (result == null)
            {
                Log.Warn($"Services is not found for type: {typeof(T)}");
                return null;
            }

            return result as List<T>;
        }
    }
}
