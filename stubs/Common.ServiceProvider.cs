// Stand-in for the host application's library torneTec.Common.ServiceProvider: the application-wide service provider.
using System.Collections.Generic;
using System.Linq;
using System;
using torneTec.Common.ServiceProviderInterfaces;

namespace torneTec.Common.ServiceProvider
{
    /// <summary>
    /// The application's service registry: one process-wide dictionary from service type to service.
    /// </summary>
    public partial class ServiceProvider
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public T GetService<T>() where T : class
        {
            lock (services)
            {
                return services.TryGetValue(typeof(T), out var service) ? service as T : null;
            }
        }

        public object GetService(Guid serviceId)
        {
            lock (services)
            {
                return services.Where(entry => entry.Key.GUID == serviceId).Select(entry => entry.Value).FirstOrDefault();
            }
        }

        public IEnumerable<ISpService> Services
        {
            get
            {
                lock (services)
                {
                    return services.Select(entry => (ISpService)new SpService(entry.Value)).ToList();
                }
            }
        }

        /// <summary>The host's part: registers a service under a type.</summary>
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

        private partial class SpService : ISpService
        {
            public SpService(object service)
            {
                Service = service;
            }

            public object Service { get; }
        }
    }
}
