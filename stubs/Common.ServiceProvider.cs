// Stand-in for the host application's library torneTec.Common.ServiceProvider: the host's service provider, a process-wide dictionary.
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.ServiceProviderInterfaces;

namespace torneTec.Common.ServiceProvider
{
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

        public IEnumerable<ISpService> Services
        {
            get
            {
                lock (services)
                {
                    return services.Select(s => (ISpService)new SpService(s.Key, s.Value)).ToList();
                }
            }
        }

        /// <summary>The host's part: registers a service (replacing an earlier one of that type).</summary>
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

        private sealed class SpService : ISpService
        {
            public SpService(Type serviceType, object service)
            {
                ServiceType = serviceType;
                Service = service;
            }

            public Type ServiceType { get; }

            public object Service { get; }
        }
    }
}
