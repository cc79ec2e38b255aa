/*
 * Resolves a service through a new ServiceProvider on each call, first with its generic GetService
 * and, when that gives null, by scanning the registered Services for the first instance assignable
 * to T. The result is null if neither finds one.
 */
using System.Collections.Generic;
using torneTec.Common.ServiceProviderInterfaces;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper
{
    public class ServiceProviderHelper
    {
        public static T GetService<T>() where T : class
        {
            T service = new torneTec.Common.ServiceProvider.ServiceProvider().GetService<T>();
            if (service == null)
            {
                return GetServiceLegacy<T>();
            }
            return service;
        }

        internal static T GetServiceLegacy<T>() where T : class
        {
            T service = default(T);
            foreach (ISpService spService in (IEnumerable<ISpService>)new torneTec.Common.ServiceProvider.ServiceProvider().Services)
            {
                if (spService.Service is T)
                {
                    service = (T)spService.Service;
                    break;
                }
            }
            return service;
        }
    }
}
