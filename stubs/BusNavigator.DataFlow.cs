// Stand-in for the host application's library torneTec.BusNavigator.DataFlow: frames, filters, sinks and time-stamp conversion of the data acquisition.
using System;
using torneTec.BusNavigator.DataFlow.Data;
using torneTec.BusNavigator.DataFlow.Data.CAN;

namespace torneTec.BusNavigator.DataFlow
{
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
}
