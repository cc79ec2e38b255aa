// Stand-in for the host application's library torneTec.BusNavigator.BusNavigatorCommonTypes: the bus navigator's common types and service provider.
using System;
using System.Collections.Generic;

namespace torneTec.BusNavigator.BusNavigatorCommonTypes
{
    /// <summary>
    /// The bus navigator's service registry: one process-wide dictionary from service type to service.
    /// </summary>
    public partial class BusNavigatorServiceProvider
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public static T GetService<T>() where T : class
        {
            lock (services)
            {
                return services.TryGetValue(typeof(T), out var service) ? service as T : null;
            }
        }

        public bool TryAddService(object service, Type serviceType)
        {
            lock (services)
            {
                if (services.ContainsKey(serviceType))
                {
                    return false;
                }
                services.Add(serviceType, service);
                return true;
            }
        }

        public bool TryRemoveService(Type serviceType)
        {
            lock (services)
            {
                return services.Remove(serviceType);
            }
        }
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Extensions
{
    public static partial class EnumExtensions
    {
        /// <summary>Maps an enum value to the member of the same name in another enum.</summary>
        public static T MapEnum<T>(this Enum value) where T : struct => (T)Enum.Parse(typeof(T), value.ToString());
    }
}
