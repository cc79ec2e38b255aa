// Stand-in for the host application's library torneTec.BusNavigator.Data.Model: the bus data model's enums and interfaces.
using System.Collections.Generic;
using System;
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager.Ethernet;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.Ethernet;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.FlexRay;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.Lin;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.DataFlow.Data.CAN;
using torneTec.BusNavigator.DataFlow.Data;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.Services.ConfigurationService;
using torneTec.Common.VariableAccessLib;

namespace torneTec.BusNavigator.Data.Model.Base.Interfaces
{
    public partial interface IBnUniqueIdentifier
    {
        string UniqueObjectIdentifier { get; set; }
    }

    /// <summary>A node of the bus data model; the stand-in's parent walk follows Parent.</summary>
    public partial interface IBnObject
    {
        object Parent { get; }
    }

    public partial interface IBnNamedObject
    {
        string Name { get; }
    }

    public partial interface IBusConfigurationBase
    {
        string ID { get; }
    }

    public partial interface IBusConfigurationBase
    {
        bool Modified { get; set; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus
{
    public partial class AliasEthernetMessage
    {
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Enums
{
    /// <summary>The src spells the directions Rx/Tx and Receive/Transmit; they mean the same.</summary>
    public enum Direction
    {
        None,
        Rx,
        Tx,
        RxTx,
        DontCare,
        Send = Tx,
        Receive = Rx,
        Transmit = Tx,
        Unknown = None,
    }

    public enum ProtocolType
    {
        Can,
        Lin,
        FlexRay,
        Ethernet,
        Standard,
        SomeIp,
        Unknown,
        ProtocolPackageFlexRay,
        K2DPackageCAN,
        PDU,
        Asc,
        Csv,
        Undefined,
        CANFD,
        CAN = Can,
        ETHERNET = Ethernet,
    }

    [Flags]
    public enum MessageType
    {
        None = 0,
        Multiplexed = 1,
        Secured = 2,
        Dynamic = 4,
        Static = 8,
        Sub = 16,
        Container = 32,
        Monitored = 64,
        GTGeneralPurpose = 128,
        GTSync = 256,
        BusManager = 2048,
    }

    public enum MessageTypeBmCan
    {
        ErrorFrame = 512,
        OverLoadFrame = 1024,
    }

    public enum ParameterType
    {
        In,
        Out,
        InOut,
    }

    public enum ServiceInstanceType
    {
        Provided,
        Required,
    }

    public enum GlobalTimeDomainRole
    {
        Master,
        Slave,
    }

    public enum SocketType
    {
        Client,
        Server,
    }

    public enum MessageFormat
    {
        DontCare,
        Unknown,
        CAN_Standard,
        CAN_Extended,
        CAN_Standard_FD,
        CAN_Standard_FD_BRS,
        CAN_Extended_FD,
        CAN_Extended_FD_BRS,
        CAN11,
        CAN29,
        CanFd11,
        CanFd29,
        CanXlFd,
        CanXlFd_2,
    }

    public enum BusType
    {
        Undefined,
        Can,
        CanFd,
        FlexRay,
        Lin,
        Ethernet,
        EthernetSomeIp,
        CAN = Can,
        LIN = Lin,
        Eth = Ethernet,
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Interfaces
{
    public partial interface IController : IBnObject, IBnNamedObject
    {
        string Identifier { get; }

        ICommunicationMatrices CommunicationMatrices { get; }

        IMonitoringFilters Filters { get; }

        ILoggings Loggings { get; }

        IMonitors Monitors { get; }

        IReplays Replays { get; }
    }

    public partial interface IControllers : IBnObject, IEnumerable<IController>
    {
    }

    public partial interface ICommunicationMatrix : IBnObject, IBnNamedObject
    {
        bool Active { get; }

        IMessages BusMessages { get; }

        INetworkNodes NetworkNodes { get; }

        string SourceDBCFile { get; }
    }

    public partial interface ICommunicationMatrices : IBnObject, IEnumerable<ICommunicationMatrix>
    {
    }

    public partial interface INetworkNode : IBnObject, IBnNamedObject
    {
        IChannels Channels { get; }
    }

    public partial interface INetworkNodes : IBnObject, IEnumerable<INetworkNode>
    {
    }

    public partial interface IChannel : IBnObject, IBnNamedObject
    {
        string ID { get; }

        IMessages BusMessages { get; }

        IFrames Frames { get; }
    }

    public partial interface IChannels : IBnObject, IEnumerable<IChannel>
    {
    }

    public partial interface IMessage : IBnObject, IBnNamedObject
    {
        int ID { get; }

        bool Configured { get; }

        Direction Direction { get; }

        MessageType MessageType { get; }

        ProtocolType ProtocolType { get; }

        IPhysicalSignals PhysicalSignals { get; }

        IMessages SubPDUs { get; }
    }

    public partial interface IMessages : IBnObject, IEnumerable<IMessage>
    {
    }

    public partial interface IFrame : IBnObject, IBnNamedObject
    {
        int ID { get; }

        Direction Direction { get; }

        MessageFormat CanMessageFormat { get; }

        IMessages PDUs { get; }

        bool IsDynamic { get; }

        bool IsStatic { get; }
    }

    public partial interface IFrames : IBnObject, IEnumerable<IFrame>
    {
    }

    public partial interface IPdu : IBnObject, IBnNamedObject
    {
        IPhysicalSignals PhysicalSignals { get; }

        IMessages SubPDUs { get; }
    }

    public partial interface IPhysicalSignal : IBnObject, IBnNamedObject
    {
        IDecodingInfo DecodingInfo { get; }

        bool ModeDependent { get; }

        IRxVariableInfo RxVariableInfo { get; }
    }

    public partial interface IPhysicalSignals : IBnObject, IEnumerable<IPhysicalSignal>
    {
    }

    public partial interface IDecodingInfo
    {
        string Unit { get; }

        bool IsModeManager { get; }
    }

    public partial interface IRxVariableInfo
    {
        IVariable Constant { get; }
    }

    public partial interface IController : IBnObject
    {
        BusType BusType { get; }
    }

    public partial interface IGatewayController
    {
        IController Controller { get; }
    }

    public partial interface IGateway : torneTec.BusNavigator.Data.Model.Features.Interfaces.IBaseGateway
    {
        bool Enable { get; }

        IGatewayController GatewayController1 { get; }

        IGatewayController GatewayController2 { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager
{
    public partial interface IBmPhysicalSignal : torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject
    {
    }

    /// <summary>Marks a controller that belongs to a bus manager.</summary>
    public partial interface IBmIdentifier
    {
        string BmIdentifier { get; }
    }

    public partial interface IBmMessage : IMessage
    {
        IBmSignalGroups SignalGroups { get; }
    }

    public partial interface IBmFrame : IFrame
    {
    }

    public partial interface IBmGeneralPurposeMessage : IMessage
    {
        IBmGlobalTimeDomains GlobalTimeDomains { get; }
    }

    public partial interface IBmGlobalTimeDomains : IBnObject, IEnumerable<IBmGlobalTimeDomain>
    {
    }

    public partial interface IBmGlobalTimeDomain : IBnObject, IBnNamedObject
    {
        int? DomainId { get; }
    }

    public partial interface IBmSignalGroups : IBnObject, IEnumerable<IBmSignalGroup>
    {
    }

    public partial interface IBmSignalGroup : IBnObject, IBnNamedObject, IBmIdentifier
    {
        IPhysicalSignals PhysicalSignals { get; }
    }

    public partial interface IBmChannel : IBnObject, IBnNamedObject
    {
        string ID { get; }

        IMessages BusMessages { get; }

        IFrames Frames { get; }

        IBmEthernetServices EthernetServices { get; }

        IBmEthernetGlobalTimeDomains EthernetGlobalTimeDomains { get; }
    }

    public partial interface IBmFrameGateway : IBaseGateway, IBmIdentifier
    {
        IBmFrameGatewayFilters FrameGatewayFilters { get; }
    }

    public partial interface IBmFrameGateways : IBaseGateways
    {
    }

    public partial interface IBmPhysicalSignal : IPhysicalSignal
    {
    }

    public partial interface IBmFrameGatewayFilters : IBnObject, IEnumerable<IBmFrameGatewayFilter>
    {
    }

    public partial interface IBmFrameGatewayFilter : IBnObject, IBnNamedObject, IBmIdentifier
    {
    }

    public partial interface IBmCommunicationMatrix
    {
    }

    public partial interface IBmNetworkNode
    {
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager.Ethernet
{
    public partial interface IBmEthernetServices : IBnObject, IEnumerable<IBmEthernetService>
    {
    }

    public partial interface IBmEthernetService : IBnObject, IBnNamedObject, IBmIdentifier
    {
        ServiceInstanceType ServiceInstanceType { get; }

        IBmEthernetEventGroups EthernetEventGroups { get; }

        IBmEthernetMethods EthernetMethods { get; }
    }

    public partial interface IBmEthernetEventGroups : IBnObject, IEnumerable<IBmEthernetEventGroup>
    {
    }

    public partial interface IBmEthernetEventGroup : IBnObject, IBnNamedObject, IBmIdentifier
    {
        IBmEthernetEvents EthernetEvents { get; }
    }

    public partial interface IBmEthernetEvents : IBnObject, IEnumerable<IBmEthernetEvent>
    {
    }

    public partial interface IBmEthernetEvent : IBnObject, IBnNamedObject, IBmIdentifier
    {
        IBmEthernetParameters EthernetParameters { get; }
    }

    public partial interface IBmEthernetMethods : IBnObject, IEnumerable<IBmEthernetMethod>
    {
    }

    public partial interface IBmEthernetMethod : IBnObject, IBnNamedObject, IBmIdentifier
    {
        IBmEthernetParameters EthernetParameters { get; }
    }

    public partial interface IBmEthernetParameters : IBnObject, IEnumerable<IBmEthernetParameter>
    {
    }

    public partial interface IBmEthernetParameter : IBnObject, IBnNamedObject, IBmIdentifier
    {
        ParameterType ParameterType { get; }

        IBmEthernetParameters Parameters { get; }
    }

    public partial interface IBmEthernetGlobalTimeDomains : IBnObject, IEnumerable<IBmEthernetGlobalTimeDomain>
    {
    }

    public partial interface IBmEthernetGlobalTimeDomain : IBnObject, IBnNamedObject, IBmIdentifier
    {
        GlobalTimeDomainRole Role { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Interfaces.Can
{
    public partial interface ICanMessage
    {
        MessageFormat MessageFormat { get; }
    }

    public partial interface ICanPhysicalSignal
    {
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Interfaces.Ethernet
{
    public partial interface IEthernetMessage : torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject
    {
        string UniquePath { get; }
    }

    public partial interface IEthernetNetworkNode : IBnObject, IBnNamedObject
    {
        IChannels Channels { get; }
    }

    public partial interface IEthernetChannel : IBnObject, IBnNamedObject
    {
        IMessages BusMessages { get; }

        IFrames Frames { get; }

        ISockets Sockets { get; }
    }

    public partial interface IEthernetPhysicalSignal : IPhysicalSignal
    {
    }

    public partial interface ISockets : IBnObject, IEnumerable<ISocket>
    {
    }

    public partial interface ISocket : IBnObject, IBnNamedObject
    {
        SocketType SocketType { get; }

        IMessages BusMessages { get; }

        ISockets Sockets { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Interfaces.FlexRay
{
    public partial interface IFlexRayChannel : IBnObject, IBnNamedObject
    {
        string ID { get; }

        bool IsChannelA { get; }

        IFlexRayFrames Frames { get; }
    }

    public partial interface IFlexRayFrame : IBnObject, IBnNamedObject
    {
        Direction Direction { get; }

        bool IsMonitor { get; }

        bool IsStartUpSync { get; }

        bool IsSub { get; }

        bool IsSync { get; }

        IMessages PDUs { get; }

        IFlexRayFrameTiming Timing { get; }
    }

    public partial interface IFlexRayFrames : IBnObject, IEnumerable<IFlexRayFrame>
    {
    }

    public partial interface IFlexRayMessage : IBnObject, IBnNamedObject
    {
        Direction Direction { get; }

        IFlexRayFrameTiming AbsolutelyScheduledTiming { get; }

        IFlexRayFrameTiming FlexRayTiming { get; }

        bool IsStartUpSyncPdu { get; }

        bool IsSyncPdu { get; }

        IPhysicalSignals PhysicalSignals { get; }

        IMessages SubPDUs { get; }
    }

    public partial interface IFlexRayPhysicalSignal : IBnObject, IBnNamedObject
    {
        IPhysicalSignals SubSignals { get; }
    }

    public partial interface IFlexRayFrameTiming
    {
        string ID { get; }

        int SlotId { get; }

        int BaseCycle { get; }

        int CycleRepetition { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Interfaces.Lin
{
    public partial interface ILinMessage
    {
        LinFrameType FrameType { get; }
    }

    public enum LinFrameType
    {
        Unconditional,
        EventTriggered,
        Sporadic,
        Diagnostic,
        Master,
    }
}

namespace torneTec.BusNavigator.Data.Model.Configuration.Interfaces
{
    public partial interface IBusConfigurations
    {
        event torneTec.BusNavigator.Services.ConfigurationService.ConfigurationEventHandler ConfigurationAdded;

        event torneTec.BusNavigator.Services.ConfigurationService.ConfigurationEventHandler ConfigurationRemoved;

        void Add(Features.Interfaces.IBusConfiguration configuration);

        void Remove(Features.Interfaces.IBusConfiguration configuration);

        Features.Interfaces.IBusConfiguration Item(int index);

        int Count { get; }
    }

    public partial interface IBusNavigator
    {
        IBusConfigurations Configurations { get; }
    }

    public partial interface IProcessor : torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject
    {
        string PlatformName { get; }
    }

    public partial interface IHardware
    {
        BusType BusType { get; }

        IBlocksetVersion BlocksetVersion { get; }
    }

    public partial interface IBlocksetVersion
    {
        int MajorVersion { get; }

        int MinorVersion { get; }

        int SubMinorVersion { get; }
    }

    public partial interface IProcessor
    {
        IHardwares Hardwares { get; }
    }

    public partial interface IBusNavigator : IBnObject, IBnNamedObject
    {
    }

    public partial interface IBusConfigurations : System.Collections.IEnumerable
    {
    }

    public partial interface IProcessor : IBnObject, IBnNamedObject
    {
        string ID { get; }
    }

    public partial interface IProcessors : IBnObject, IEnumerable<IProcessor>
    {
    }

    public partial interface IHardware : IBnObject, IBnNamedObject
    {
        IControllers Controllers { get; }

        IMonitoringFilters Filters { get; }

        IMonitors Monitors { get; }

        ILoggings Loggings { get; }

        IBaseGateways Gateways { get; }
    }

    public partial interface IHardwares : IBnObject, IEnumerable<IHardware>
    {
    }

    public partial interface IProcessor : IBnObject
    {
        string PlatformDisplayName { get; }
    }

    public partial interface IProcessor
    {
        int ServiceId { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Extensions
{
    using torneTec.BusNavigator.Data.Model.Base.Interfaces;

    public static partial class BnObjectExtensions
    {
        /// <summary>
        /// The nearest object of type T, starting with the object itself and walking up its parents.
        /// </summary>
        public static T GetParent<T>(this IBnObject bnObject) where T : class
        {
            for (IBnObject current = bnObject; current != null; current = current.Parent as IBnObject)
            {
                if (current is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public static partial class BnObjectExtensions
    {
        public static bool IsBelowBusManagerController(this IBnObject obj)
        {
            return obj.GetParent<IBmIdentifier>() != null;
        }

        public static bool IsBelowFilterOfBusManagerController(this IBnObject obj)
        {
            return obj.GetParent<IMonitoringFilter>() is IBnObject filter && filter.IsBelowBusManagerController();
        }
    }

    public static partial class BnObjectExtensions
    {
        public static T GetFirstParent<T>(this IBnObject bnObject) where T : class
        {
            return bnObject.GetParent<T>();
        }

        /// <summary>True when a parent controller runs CAN FD.</summary>
        public static bool IsBelowCanFdController(this IBnObject bnObject)
        {
            return bnObject.GetParent<IController>()?.BusType == BusType.CanFd;
        }
    }
}

namespace torneTec.BusNavigator.Data.Model.Features.Interfaces
{
    using torneTec.BusNavigator.Data.Model.Base.Interfaces;
    using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
    using System.Collections.Generic;
    using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;

    public partial interface IBusConfiguration : IBnObject
    {
        torneTec.BusNavigator.Business.Enums.SystemType SystemType { get; }

        object Platform { get; }

        IProcessors Processors { get; }

        bool GetRTICANMMVersion(out int major, out int minor, out int patch, out int build);

        bool GetRTILINMMVersion(out int major, out int minor, out int patch, out int build);
    }

    public partial interface IVariable
    {
        string TrcPath { get; }

        string DeviceName { get; }

        string UniqueVariableName { get; }

        string RasterName { get; }
    }

    public partial interface ILoggerSupport
    {
    }

    public partial interface IMonitoringFilterSupport
    {
    }

    public partial interface IReplaySupport
    {
    }

    public partial interface IMonitoringFilter
    {
        ProtocolType ProtocolType { get; }
    }

    public partial interface IBusConfiguration : IBnObject, IBnNamedObject
    {
        IMonitoringFilters Filters { get; }

        ILoggings Loggings { get; }

        IMonitors Monitors { get; }
    }

    public partial interface IMonitoringFilter : IBnObject, IBnNamedObject
    {
        ILoggings Loggings { get; }

        IMonitors Monitors { get; }

        IReplays Replays { get; }
    }

    public partial interface IMonitoringFilters : IBnObject, IEnumerable<IMonitoringFilter>
    {
    }

    public partial interface IMonitors : IBnObject, IEnumerable<IMonitor>
    {
    }

    public partial interface IHostMonitoringOptions : IBnObject
    {
    }

    public partial interface ILoggings : IBnObject, IEnumerable<ILogging>
    {
    }

    public partial interface IReplays : IBnObject, IEnumerable<IReplay>
    {
    }

    public partial interface IBaseGateway : IBnObject, IBnNamedObject
    {
    }

    public partial interface IBaseGateways : IBnObject, IEnumerable<IBaseGateway>
    {
    }

    public partial interface IBusConfiguration : IBnObject
    {
        string PlatformName { get; }
    }

    public partial interface IHostMonitoringOptions
    {
        Dictionary<string, string> NameResolutionMap { get; }

        long RingBufferSize { get; }

        RingBufferMode RingBufferMode { get; }

        bool UseJ1939PGNResolving { get; }

        int UpdateRate { get; }
    }

    public partial interface IMonitorSupport
    {
        IMonitors Monitors { get; }
    }

    public partial interface IMonitors
    {
        bool Remove(IMonitor monitor);
    }

    public partial interface IEthernetFilterCondition
    {
        string Expression { get; }
    }

    public partial interface IMonitoringFilter
    {
        IEnumerable<IEthernetFilterCondition> EthernetFilterConditions { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.UserObjects
{
    public enum Feature
    {
        Monitoring,
        Logging,
        Replay,
        Filter,
        Layout,
    }

    public enum UserObjectOperation
    {
        Add,
        Edit,
        Delete,
        Start,
        Monitor,
    }
}

namespace torneTec.BusNavigator.Data.Model.UserObjects.Interfaces
{
    using System.Collections.Generic;

    public partial interface IGateways : IBaseGateways
    {
    }

    public partial interface IUserObject : IBnObject
    {
        ProtocolType ProtocolType { get; }
    }

    public partial interface IMonitor : IUserObject, IBnNamedObject
    {
        bool IsMonitoring { get; set; }

        IHostMonitoringOptions HostMonitoringOptions { get; }
    }

    public partial interface ILogging : IUserObject, IBnNamedObject
    {
        bool Enabled { get; }

        IHostLoggingOptions HostLoggingOptions { get; }

        bool IsLoggingRunning { get; set; }
    }

    public partial interface IHostLoggingOptions : IBnObject
    {
        bool ContinuousLogging { get; }

        double Duration { get; }

        bool OverwriteEnabled { get; }

        string LogFileFullPath { get; }

        TimeAxis TimeAxis { get; }

        bool EnableBusStatistics { get; }
    }

    public partial interface IReplay : IUserObject, IBnNamedObject
    {
        bool Active { get; }

        bool IsReplayRunning { get; }
    }

    public enum RingBufferMode
    {
        Cyclic,
    }

    /// <summary>The monitor window's own serialised settings.</summary>
    public partial interface IMonitorSetting
    {
    }

    public partial interface IMonitor
    {
        IMonitorSetting MonitorSetting { get; set; }
    }
}
