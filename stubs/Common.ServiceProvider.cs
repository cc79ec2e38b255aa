// Stand-in for the host application's library torneTec.Common.ServiceProvider: the process-wide service provider.
using System;
using System.Collections.Generic;
using torneTec.Common.ServiceProviderInterfaces;

namespace torneTec.Common.ServiceProvider
{
    /// <summary>
    /// The host's service provider: one process-wide dictionary from service type to service.
    /// </summary>
    public partial class ServiceProvider
    {
        private static readonly Dictionary<Type, ISpService> registered = new Dictionary<Type, ISpService>();

        public T GetService<T>() where T : class
        {
            lock (registered)
            {
                return registered.TryGetValue(typeof(T), out var entry) ? entry.Service as T : null;
            }
        }

        public IEnumerable<ISpService> Services
        {
            get
            {
                lock (registered)
                {
                    return new List<ISpService>(registered.Values);
                }
            }
        }
    }
}
