// Stand-in for the host application's library torneTec.Common.ServiceProvider: the application's service registry.
using System;
using System.Collections.Generic;

namespace torneTec.Common.ServiceProvider
{
    /// <summary>The application's service registry: one process-wide dictionary from service type to service.</summary>
    public partial class ServiceProvider
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public IEnumerable<torneTec.Common.ServiceProviderInterfaces.ISpService> Services
        {
            get
            {
                lock (services)
                {
                    var list = new List<torneTec.Common.ServiceProviderInterfaces.ISpService>();
                    foreach (var service in services.Values)
                    {
                        list.Add(new SpService(service));
                    }
                    return list;
                }
            }
        }

        public T GetService<T>() where T : class
        {
            lock (services)
            {
                return services.TryGetValue(typeof(T), out var service) ? service as T : null;
            }
        }

        public void AddService(Type serviceType, object service)
        {
            lock (services)
            {
                services[serviceType] = service;
            }
        }

        public bool RemoveService(Type serviceType)
        {
            lock (services)
            {
                return services.Remove(serviceType);
            }
        }

        private sealed class SpService : torneTec.Common.ServiceProviderInterfaces.ISpService
        {
            public SpService(object service)
            {
                Service = service;
            }

            public object Service { get; }
        }
    }
}
