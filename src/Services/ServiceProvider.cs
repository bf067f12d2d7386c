/*
 * Holds one process-wide ServiceContainer that a caller fills through InitServices and then
 * queries by type through GetService and GetServices. InitServices must run first, because both
 * lookups write a warning through Log when a type is missing, and Log stays null until then.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace Brarovo.Front.Api.OnlineMarkingVerificationPlugin.Services
{
    public static class ServiceProvider
    {
        private static readonly IServiceContainer Container = new ServiceContainer();
        private static ILog Log;
        
        public static void InitServices(Action<IServiceContainer> initServiceContainer)
        {
            initServiceContainer(Container);
            // The logger is resolved only after the callback has registered services, so a
            // registered ILog takes precedence and PluginContext.Log is the fallback.
            Log = Container.GetService(typeof(ILog)) as ILog ?? PluginContext.Log;
        }

        /// <summary>
        /// Возвращает экземпляр сервиса, соответствующий запрошенному типу <typeparamref name="T"/>
        /// </summary>
        /// <returns></returns>
        public static T GetService<T>()
            where T : class
        {
            var instance = Container.GetService(typeof(T));
            if (instance == null)
            {
                Log.Warn($"Service is not found for type: {typeof(T)}");
                return default(T);
            }

            return instance as T;
        }

        /// <summary>
        /// Возвращает лист экземпляров сервисов, соответствующий запрошенному типу <typeparamref name="T"/>
        /// </summary>
        /// <returns></returns>
        public static List<T> GetServices<T>()
            where T : class
        {
            // Lists are found only under the List<T> key itself; separate registrations of T are
            // not gathered, and a miss returns null rather than an empty list.
            var instance = Container.GetService(typeof(List<T>));
            if (instance == null)
            {
                Log.Warn($"Services is not found for type: {typeof(T)}");
                return null;
            }

            return instance as List<T>;
        }
    }
}
