// Stand-in for the host application's library torneTec.BusNavigator.DataFlow: frames, filters, sinks and time-stamp conversion of the data acquisition.
using System;
using torneTec.BusNavigator.DataFlow.Data.CAN;
using torneTec.BusNavigator.DataFlow.Data;

namespace torneTec.BusNavigator.DataFlow
{
    using System.Collections.Generic;
    using torneTec.BusNavigator.DataFlow.PlatformManagement;

    /// <summary>The frame filter the adapter hands to the data acquisition.</summary>
    public partial interface IFilterRules
    {
        Predicate<DeltaTimedFrame> FilterPredicate { get; }
    }

    public partial interface IDataSink<T>
    {
    }

    /// <summary>A monitor or logger client of the data acquisition.</summary>
    public partial interface IMonitoringClient
    {
        bool Equals(IMonitoringClient other);

        IDataSink<T> GetDatagramSink<T>();

        IDataSink<torneTec.BusNavigator.BusNavigatorCommonTypes.Flow.MonitoringEvent> GetEventSink();
    }

    /// <summary>A raw performance counter value.</summary>
    public partial struct IntegerTimeStamp
    {
        public IntegerTimeStamp(long value) { this.Value = value; }

        public long Value { get; }

        public static explicit operator long(IntegerTimeStamp timeStamp) { return timeStamp.Value; }
    }

    /// <summary>The host's data acquisition clock reference.</summary>
    public static partial class DataAquisition
    {
        public static Tuple<DateTime, IntegerTimeStamp> DatePerformanceCounterSynchronizationPoint { get; set; } = new Tuple<DateTime, IntegerTimeStamp>(new DateTime(2026, 1, 1), new IntegerTimeStamp(0));
    }

    /// <summary>
    /// The host's data acquisition: records the clients, filters and start/stop requests the adapter
    /// made, so a test can read them.
    /// </summary>
    public partial class DataAquisitionService
    {
        private static readonly DataAquisitionService instance = new DataAquisitionService();

        public static DataAquisitionService GetInstance() { return instance; }

        public Dictionary<IMonitoringClient, IFilterRules> StartedClients { get; } = new Dictionary<IMonitoringClient, IFilterRules>();

        public Dictionary<IMonitoringClient, string> CaptureFilters { get; } = new Dictionary<IMonitoringClient, string>();

        public Dictionary<IMonitoringClient, IPlatform> Clients { get; } = new Dictionary<IMonitoringClient, IPlatform>();

        public bool AddMonitoringClient(IPlatform platform, IMonitoringClient client, string uniquePlatformKey, object userObject)
        {
            this.Clients[client] = platform;
            return true;
        }

        public bool RemoveMonitoringClient(IMonitoringClient client)
        {
            return this.Clients.Remove(client);
        }

        public void StartMonitor(IMonitoringClient client, IFilterRules filter)
        {
            this.StartedClients[client] = filter;
        }

        public void StopMonitor(IMonitoringClient client)
        {
            this.StartedClients.Remove(client);
        }

        public void SetCaptureFilter(IMonitoringClient client, string expression)
        {
            this.CaptureFilters[client] = expression;
        }
    }
}

namespace torneTec.BusNavigator.DataFlow.BusInterface
{
    public partial interface IInterface
    {
    }

    public partial interface IHardwareTimeResolutionInterface : IInterface
    {
        double HardwareTimeResolution { get; }
    }
}

namespace torneTec.BusNavigator.DataFlow.Converter
{
    public static partial class CANFrameConverter
    {
        public static IdFormat GetIdFormatFromFlags(CanFlags flags)
        {
            var extended = (flags & CanFlags.Extended) != 0;
            if ((flags & CanFlags.Fd) != 0)
            {
                return extended ? IdFormat.ExtendedFd : IdFormat.StandardFd;
            }
            return extended ? IdFormat.Extended : IdFormat.Standard;
        }

        public static BitRateSwitch GetBrsFromFlags(CanFlags flags)
        {
            return (flags & CanFlags.Brs) != 0 ? BitRateSwitch.On : BitRateSwitch.Off;
        }
    }
}

namespace torneTec.BusNavigator.DataFlow.Data
{
    using torneTec.BusNavigator.DataFlow.Data.Common;
    using torneTec.BusNavigator.DataFlow.Data.LIN;

    /// <summary>A received frame with its time delta.</summary>
    public partial class DeltaTimedFrame
    {
        public Frame Frame { get; set; }
    }

    public partial class Frame
    {
        public MetaFrame MetaFrame { get; set; }
    }

    public partial class MetaFrame
    {
        public MetaFrameType FrameType { get; set; }

        public BusType BusType { get; set; }

        public long ControllerId { get; set; }

        public Direction Direction { get; set; }

        public RawFrame RawFrame { get; set; }
    }

    public partial class RawFrame
    {
        public FrameHeader Header { get; set; }
    }

    public partial class FrameHeader
    {
        public CanHeader CanHeader { get; set; }

        public LinHeader LinHeader { get; set; }
    }
}

namespace torneTec.BusNavigator.DataFlow.Data.CAN
{
    public partial struct CanHeader
    {
        public uint Id { get; set; }

        public CanFlags Flags { get; set; }
    }

    [Flags]
    public enum CanFlags
    {
        None = 0,
        Extended = 1,
        Fd = 2,
        Brs = 4,
    }

    public enum IdFormat
    {
        Standard,
        Extended,
        StandardFd,
        ExtendedFd,
    }

    public enum BitRateSwitch
    {
        Off,
        On,
    }
}

namespace torneTec.BusNavigator.DataFlow.Data.Common
{
    public enum BusType
    {
        Can,
        CanFd,
        Lin,
        Ethernet,
        CAN = Can,
        LIN = Lin,
        ETH = Ethernet,
    }

    public enum Direction
    {
        Rx,
        Tx,
    }

    public enum MetaFrameType
    {
        CanLin,
        Event,
    }

    /// <summary>
    /// How the data acquisition reaches a platform. src/ sets Device/Platform/BusManager (Platform.cs)
    /// and reads the same kinds as SimulatorLocal (bus interface APIs), FormiloRemote (bus manager
    /// APIs), HardwareIO (DTA capture variables), torneTec and Real (a real-time platform with enable
    /// and time-stamp variables): one value per kind.
    /// </summary>
    public enum PlatformType
    {
        Device,
        Platform,
        BusManager,
        SimulatorLocal = Device,
        HardwareIO = Platform,
        torneTec = Platform,
        Real = Platform,
        FormiloRemote = BusManager,
    }
}

namespace torneTec.BusNavigator.DataFlow.Data.LIN
{
    public partial struct LinHeader
    {
        public uint Id { get; set; }

        public LinFrameType LinFrameType { get; set; }

        public EventId EventId { get; set; }

        public LinFrameStatus FrameStatus { get; set; }
    }

    public enum LinFrameType
    {
        Frame,
        ControllerStatus,
    }

    public enum EventId
    {
        None,
        OverrunError,
        BufferState,
        SleepAckTimeout,
        WakeupAckTimeout,
        WakeupRequest,
    }

    public enum LinFrameStatus
    {
        Ok,
        Busload,
        Error,
        Warning,
        Lifecycle,
    }
}

namespace torneTec.BusNavigator.DataFlow.PlatformManagement
{
    using System.Collections.Generic;
    using torneTec.BusNavigator.DataFlow.Data.Common;

    public partial interface IConnectionIdentifier
    {
    }

    public partial interface IConnectionIdentifierExtended : IConnectionIdentifier
    {
        string InterfaceName { get; }

        string ChannelIdentifier { get; }
    }

    /// <summary>What the adapter hands data acquisition to reach a bus: the identifier and its parameters.</summary>
    public partial class ConnectionIdentifier
    {
        public ConnectionIdentifier(IConnectionIdentifier identifier, ConnectionIdentifierParams parameters)
        {
            this.Identifier = identifier;
            this.Parameters = parameters;
        }

        public IConnectionIdentifier Identifier { get; }

        public ConnectionIdentifierParams Parameters { get; }
    }

    public partial class ConnectionIdentifierParams
    {
        public ConnectionIdentifierParams(Func<int> updateRate) { this.UpdateRate = updateRate; }

        public Func<int> UpdateRate { get; }
    }

    public partial class CANAPIConnectionIdentifier : IConnectionIdentifierExtended
    {
        public CANAPIConnectionIdentifier(string vendorName, string interfaceName, string channelIdentifier, string interfaceSerialNumber, bool isCanFd)
        {
            this.VendorName = vendorName;
            this.InterfaceName = interfaceName;
            this.ChannelIdentifier = channelIdentifier;
            this.InterfaceSerialNumber = interfaceSerialNumber;
        }

        public string VendorName { get; }

        public string InterfaceName { get; }

        public string ChannelIdentifier { get; }

        public string InterfaceSerialNumber { get; }

        public string IpAddress { get; set; }
    }

    public partial class LINAPIConnectionIdentifier : IConnectionIdentifierExtended
    {
        public LINAPIConnectionIdentifier(string interfaceSerialNumber, string channelIdentifier, string vendorName, string interfaceName)
        {
            this.InterfaceSerialNumber = interfaceSerialNumber;
            this.ChannelIdentifier = channelIdentifier;
            this.VendorName = vendorName;
            this.InterfaceName = interfaceName;
        }

        public string VendorName { get; }

        public string InterfaceName { get; }

        public string ChannelIdentifier { get; }

        public string InterfaceSerialNumber { get; }

        public string IpAddress { get; set; }
    }

    public partial class ETHAPIConnectionIdentifier : IConnectionIdentifierExtended
    {
        public ETHAPIConnectionIdentifier(string serialNumber, string channelIdentifier, string vendorName, string interfaceName)
        {
            this.SerialNumber = serialNumber;
            this.ChannelIdentifier = channelIdentifier;
            this.VendorName = vendorName;
            this.InterfaceName = interfaceName;
        }

        public string SerialNumber { get; }

        public string VendorName { get; }

        public string InterfaceName { get; }

        public string ChannelIdentifier { get; }
    }

    public partial class DTAConnectionIdentifier : IConnectionIdentifier
    {
        public DTAConnectionIdentifier(PlatformInfo platformInfo, string storageFolder, int taskId, double offset, List<CaptureVariablesUnit> units, BusType busType, Func<bool> timeSyncEnabled)
        {
            this.Info = platformInfo;
            this.TaskId = taskId;
            this.Offset = offset;
            this.BusType = busType;
            this.TimeSyncEnabled = timeSyncEnabled;
        }

        public PlatformInfo Info { get; }

        public int TaskId { get; }

        public double Offset { get; }

        public BusType BusType { get; }

        /// <summary>The adapter's time synchronisation switch; data acquisition asks it when it uses the identifier.</summary>
        public Func<bool> TimeSyncEnabled { get; }

        public enum PlatformType
        {
            SCALEXIO,
            VEOS,
        }

        public partial class CaptureVariable
        {
            public CaptureVariable(object address, object offset, object dataType, string path)
            {
                this.Address = address;
                this.Offset = offset;
                this.DataType = dataType;
                this.Path = path;
            }

            public object Address { get; }

            public object Offset { get; }

            public object DataType { get; }

            public string Path { get; }
        }

        public partial class CaptureVariablesUnit
        {
            public CaptureVariablesUnit(CaptureVariable id, CaptureVariable service, IEnumerable<CaptureVariable> data, ProcessorInfo processorInfo, CaptureVariable timeStamp)
            {
                this.Id = id;
                this.Service = service;
                this.Data = data;
                this.ProcessorInfo = processorInfo;
            }

            public CaptureVariable Id { get; }

            public CaptureVariable Service { get; }

            public IEnumerable<CaptureVariable> Data { get; }

            public ProcessorInfo ProcessorInfo { get; }
        }

        public partial class PlatformInfo
        {
            public PlatformInfo(PlatformType platformType, bool isEcuSyncGroupMember, string ecuId, bool hardwareTimeAvailable)
            {
                this.Type = platformType;
            }

            public PlatformType Type { get; }
        }
    }

    public partial class ControllerInfo
    {
        public ControllerInfo(int controllerId, string controllerEnablePath, DTAConnectionIdentifier.CaptureVariable timeCapture)
        {
            this.ControllerId = controllerId;
            this.ControllerEnablePath = controllerEnablePath;
        }

        public int ControllerId { get; }

        public string ControllerEnablePath { get; }
    }

    public partial class ProcessorInfo
    {
        public ProcessorInfo(int processorIndex, string applicationName, IEnumerable<ControllerInfo> controllerInfos, DTAConnectionIdentifier.CaptureVariable currentTime, DTAConnectionIdentifier.CaptureVariable sumOfResetTime, bool isMaster, double factor)
        {
            this.ControllerInfos = controllerInfos;
            this.IsMaster = isMaster;
            this.Factor = factor;
        }

        public IEnumerable<ControllerInfo> ControllerInfos { get; }

        public bool IsMaster { get; }

        public double Factor { get; }
    }

    public partial interface IDataAquisitionSupport
    {
        ConnectionIdentifier ConnectionIdentifer { get; }

        long MeasurementStartHostTime { get; }

        long MeasurementStartTargetTime { get; }

        string PlatformDisplayName { get; }

        PlatformType PlatformType { get; }

        ISynchronizationSupport SyncSupport { get; }
    }

    public partial interface ISynchronizationSupport
    {
        torneTec.BusNavigator.DataFlow.Synchronization.IExternalSynchronizationFacade GetSynchronizationClock(int serviceId, string controllerPath, torneTec.BusNavigator.DataFlow.BusInterface.IInterface myInterface);

        int AdviseForEarlySynchronization();

        int UnadviseForEarlySynchronization();

        bool SynchronizationSupported { get; }

        void Unadvise();
    }

    public partial interface IPlatform
    {
        BusType BusType { get; }

        event EventHandler PlatformConnected;

        event EventHandler PlatformDisconnected;

        event EventHandler PlatformUnplugged;

        event EventHandler PlatformPlugged;

        event EventHandler PlatformOnlineCalibrationStarted;

        event EventHandler PlatformOnlineCalibrationStopped;

        event EventHandler ToolMeasurementStarted;

        event EventHandler ToolMeasurementStoped;

        IDataAquisitionSupport DataAquisitionSupport { get; }

        PlatformType PlatformType { get; }
    }
}

namespace torneTec.BusNavigator.DataFlow.Synchronization
{
    public partial interface ITimeStampConverterConfiguration
    {
        bool TimeStampConverterAssuresMonotony { get; }

        string TimeStampConverterDebugOutputName { get; }

        bool TimeStampConverterDetectsSimStateChange { get; }

        double TimeStampConverterSamplingPeriodForRounding { get; }
    }

    public partial interface ITimeStampConverter
    {
        void AdviseToTimeStampConverter(ITimeStampConverterConfiguration configuration, ref uint cookie);

        int ConvertTargetTimeStampsWithoutOffset(ref long[] timestamps, int count, uint cookie);

        void UnadviseFromTimeStampConverter(uint cookie);
    }

    public partial interface IReferenceClock
    {
        double TargetFrequency { get; }
    }

    public partial interface IExternalSynchronizationFacade : IDisposable
    {
        int ConvertTargetTimeStamps(ref long[] timestamps, int count);

        void Unadvise();
    }

    public partial interface ITimeStampConverter
    {
        int AdviseForEarlySynchronization();

        int UnadviseForEarlySynchronization();
    }

    public partial interface IReferenceClock
    {
        long MeasurementOffsetPCTime { get; }

        long MeasurementOffsetTargetTime { get; }

        double MicroTickMeaning { get; }
    }
}
