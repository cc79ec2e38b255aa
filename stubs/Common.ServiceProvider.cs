// Stand-in for the host application's library torneTec.Common.ServiceProvider: the application-wide service provider.
using System;
using System.Collections.Generic;
using torneTec.Common.ServiceProviderInterfaces;

namespace torneTec.Common.ServiceProvider
{
    /// <summary>
    /// The application's service registry: one process-wide dictionary from service type to entry.
    /// </summary>
    public partial class ServiceProvider
    {
        private static readonly Dictionary<Type, ISpService> services = new Dictionary<Type, ISpService>();

        public IEnumerable<ISpService> Services
        {
            get
            {
                lock (services)
                {
                    return new List<ISpService>(services.Values);
                }
            }
        }

        public T GetService<T>() where T : class
        {
            lock (services)
            {
                return services.TryGetValue(typeof(T), out var entry) ? entry.Service as T : null;
            }
        }
    }
}
