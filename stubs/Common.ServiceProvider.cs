// Stand-in for the host application's library torneTec.Common.ServiceProvider: the application-wide service provider.
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.ServiceProviderInterfaces;

namespace torneTec.Common.ServiceProvider
{
    /// <summary>
    /// The application's service registry: one process-wide dictionary from service type to service. The host
    /// registers its services with <see cref="AddService"/>.
    /// </summary>
    public partial class ServiceProvider
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public IEnumerable<ISpService> Services
        {
            get
            {
                lock (services)
                {
                    return services.Values.Select(service => (ISpService)new SpService(service)).ToList();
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
    }

    public partial class SpService : ISpService
    {
        public SpService(object service)
        {
            Service = service;
        }

        public object Service { get; }
    }
}
