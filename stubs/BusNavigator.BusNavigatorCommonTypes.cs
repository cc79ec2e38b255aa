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

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Data
{
    public enum BusType
    {
        Undefined,
        CAN,
        LIN,
        FlexRay,
        ETHERNET,
        Ethernet = ETHERNET,
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Ethernet
{
    [Flags]
    public enum EthernetApiFrameType
    {
        None = 0,
        UnSwitchedEthernet = 1,
        SwitchedEthernet = 2,
        UnSwitchedEthernetVlan = 4,
    }

    public partial interface IEthernetAdapterCapabilities
    {
        EthernetApiFrameType SupportedFrameTypes { get; }
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Extensions
{
    using torneTec.BusNavigator.Data.Model.Bus.Enums;

    public static partial class BusTypeExtensions
    {
        /// <summary>Bus type of a monitoring protocol (PDU is the LIN protocol).</summary>
        public static BusType ConvertToAutomationBusType(this ProtocolType protocolType)
        {
            switch (protocolType)
            {
                case ProtocolType.CAN:
                case ProtocolType.K2DPackageCAN:
                    return BusType.CAN;
                case ProtocolType.ProtocolPackageFlexRay:
                    return BusType.FlexRay;
                case ProtocolType.PDU:
                    return BusType.LIN;
                case ProtocolType.Ethernet:
                    return BusType.Ethernet;
            }
            throw new ArgumentOutOfRangeException(nameof(protocolType));
        }

        public static string GetDisplayString(this BusType busType)
        {
            return busType.ToString();
        }
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Flow
{
    public partial class MonitoringEvent
    {
    }

    public partial class CANDatagram
    {
    }

    public partial class LINDatagram
    {
    }

    public partial class ETHDatagram
    {
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Services
{
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService;
    using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
    using torneTec.BusNavigatorBusNavigatorCommonTypes.Services.MonitorService.Validators;

    public enum UserObject
    {
        Monitor,
        Logger,
        Replay,
    }

    public partial interface ILoggerMonitorReplayService
    {
        IMonitorAccessService MonitorAccessService { get; }

        ILoggerAccessService LoggerAccessService { get; }

        IReplayAccessService ReplayAccessService { get; }

        IContextValidatorFactory GetFeatureValidatorFactory();

        void UserObjectAdded(IUserObject userObject, UserObject type);

        void UserObjectRemoved(IUserObject userObject, UserObject type);
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService
{
    using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
    using torneTec.BusNavigator.Internal;

    public partial interface IMonitorAccessService
    {
        bool MonitorAdded(IMonitor monitor);

        bool MonitorRemoved(IMonitor monitor);
    }

    public partial interface ILoggerAccessService
    {
        bool LoggerAdded(ILogging logging);

        bool LoggerRemoved(ILogging logging);
    }

    public partial interface IReplayAccessService
    {
        bool ReplayAdded(IReplay replay);

        bool ReplayRemoved(IReplay replay);
    }

    public partial interface ITimeSynchronizationProvider
    {
        void AdviseTimeSynchronization(IMonitoringConfigurationProvider monitoringConfigurationProvider);

        void UnadviseTimeSynchronization(IMonitoringConfigurationProvider monitoringConfigurationProvider);

        bool EnableTimeSyncMonitoring { get; set; }
    }
}
