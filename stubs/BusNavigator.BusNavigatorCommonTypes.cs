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

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Services
{
    public partial interface IBusNavigatorFeatureAvailability
    {
        bool CheckFeaturePlatformLayout(object platformObject, torneTec.BusNavigator.Data.Model.Bus.Enums.BusType busType);
    }

    public partial interface IOperationRequestService
    {
        bool RequestOperation(torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject obj, torneTec.BusNavigator.Data.Model.UserObjects.Feature feature,
            torneTec.BusNavigator.Data.Model.Bus.Enums.BusType busType, torneTec.BusNavigator.Data.Model.UserObjects.UserObjectOperation userObjectOperation,
            bool suppressErrors = false);
    }
}
