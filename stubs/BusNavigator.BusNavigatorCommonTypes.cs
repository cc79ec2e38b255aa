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

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Helper
{
    /// <summary>
    /// One XmlSerializer per type, made on first request.
    /// </summary>
    public partial class XMLSerializerCache
    {
        private readonly Dictionary<Type, System.Xml.Serialization.XmlSerializer> serializers = new Dictionary<Type, System.Xml.Serialization.XmlSerializer>();

        public static XMLSerializerCache Instance { get; } = new XMLSerializerCache();

        public System.Xml.Serialization.XmlSerializer GetSerializer(Type type)
        {
            lock (serializers)
            {
                if (!serializers.TryGetValue(type, out var serializer))
                {
                    serializer = new System.Xml.Serialization.XmlSerializer(type);
                    serializers.Add(type, serializer);
                }
                return serializer;
            }
        }
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService
{
    public partial interface ILoggerMonitorReplayService
    {
        IMonitorAccessService MonitorAccessService { get; }
    }

    public partial interface IMonitorAccessService
    {
        void SaveWindowPositions();
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Data
{
    public enum BusType
    {
        Undefined,
        CAN,
        LIN,
        FlexRay,
    }
}
