// Stand-in for the host application's library torneTec.BusNavigator.BusConfigurationManager: the FlexRay variable-description info interfaces and their enums.
using System.Collections.Generic;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService
{
    public partial interface IFxObject
    {
        IFxObject Parent { get; }
        string Name { get; }
        string ID { get; }
        T GetParent<T>();
    }

    public partial interface IFxCluster : IFxObject
    {
        Dictionary<string, IFxNetworkNode> NetworkNodes { get; }
        string ProtocolVersion { get; }
        long? MaxFrameLength { get; }
        bool? IsHighLowBitOrder { get; }
        FxEBitCountingPolicy? BitCountingPolicy { get; }
        FxBusClusterTypeConstants ClusterType { get; }
        FxEProtocol? Protocol { get; }
        long? Speed { get; }
        long? CanFdBaudrate { get; }
    }

    public partial interface IFxNetworkNode : IFxObject
    {
        Dictionary<string, IFxController> Controllers { get; }
    }

    public partial interface IFxController : IFxObject
    {
        Dictionary<string, IFxChannel> Channels { get; }
    }

    public partial interface IFxFlexRayController : IFxController
    {
        int PKeySlotId { get; }
        bool PKeySlotUsedForStartup { get; }
        bool PKeySlotUsedForSync { get; }
    }

    public partial interface IFxChannel : IFxObject
    {
        Dictionary<string, IFxIPdu> Pdus { get; }
        Dictionary<string, IFxFrame> Frames { get; }
        Dictionary<string, IFxFrame> FramesRx { get; }
        Dictionary<string, IFxFrame> FramesTx { get; }
    }

    public partial interface IFxEthernetChannel : IFxChannel
    {
        uint? VlanIdentifier { get; }
        IFxDirectionGroup Receiving { get; }
        IFxDirectionGroup Sending { get; }
    }

    public partial interface IFxFlexRayChannel : IFxChannel
    {
        string ChannelName { get; }
    }

    public partial interface IFxDirectionGroup : IFxObject
    {
        Dictionary<string, IFxSocket> Sockets { get; }
        Direction Direction { get; }
    }

    public partial interface IFxSocket : IFxObject
    {
        Dictionary<string, IFxSocket> Sockets { get; }
        SocketType SocketType { get; }
        Dictionary<string, IFxIPdu> Pdus { get; }
        IFxSocketSettings SocketSettings { get; }
    }

    public partial interface IFxSocketSettings
    {
        FxAddressingType? AddressingType { get; }
        FxTransportProtocolType? TransportProtocolType { get; }
        uint? PortNumber { get; }
        bool? IsPortNumberDynamicallyAssigned { get; }
        string IpAddress { get; }
        FxIpv6AddressSource? Ipv6AddressSource { get; }
        FxIpv4AddressSource? Ipv4AddressSource { get; }
        string NetworkMask { get; }
        string DefaultGateway { get; }
        uint? IpAddressPrefixLength { get; }
        FxAddressFamily AddressFamily { get; }
    }

    public partial interface IFxFrame : IFxObject
    {
        bool GenericRawByteAccessAvailable { get; }
        Direction Direction { get; }
        FrameSchedule FrameSchedule { get; }
        long PayloadLength { get; }
        long Identifier { get; }
        IFxFrameTriggering Triggering { get; }
        Dictionary<string, IFxIPdu> IPdus { get; }
    }

    public partial interface IFxLinFrame : IFxFrame
    {
        FxELINFrameType FrameType { get; }
    }

    public partial interface IFxFrameTriggering : IFxObject
    {
        IBusFrameTriggering FrameTriggering { get; }
    }

    public partial interface IFxCanFrameTriggering : IFxFrameTriggering
    {
        bool ExtendedAddressing { get; }
        int LowerId { get; }
        int UpperId { get; }
        bool TxBitRateSwitch { get; }
        FxECanFrameTxBehavior CanFrameTxBehavior { get; }
    }

    public partial interface IFxLinFrameTriggering : IFxFrameTriggering
    {
        FxELINChecksumType ChecksumType { get; }
    }

    public partial interface IFxFlexRayFrameTriggering : IFxFrameTriggering
    {
        Dictionary<string, IFxTiming> AbsolutelyScheduledTimings { get; }
    }

    public partial interface IFxTiming : IFxObject
    {
        int BaseCycle { get; }
        int CycleRepetition { get; }
        int SlotID { get; }
        int CycleCounter { get; }
    }

    public partial interface IFxIPdu : IFxObject
    {
        string UniquePath { get; }
        Direction Direction { get; }
        long PayloadLength { get; }
        int StartBitPosition { get; }
        FxEEndianness Endianness { get; }
        FxBusMultiplexTypeConstants MultiplexType { get; }
        uint UpdateBitPosition { get; }
        Dictionary<string, IFxSignal> Signals { get; }
    }

    public partial interface IFxMultiplexedIPdu : IFxIPdu
    {
        Dictionary<string, IFxSwitchedIPdu> SubIPdus { get; }
    }

    public partial interface IFxSwitchedIPdu : IFxIPdu
    {
        long SwitchCode { get; }
    }

    public partial interface IFxSignal : IFxObject
    {
        string TrcPath { get; }
        IFxScaling Scaling { get; }
        int StartBitPosition { get; }
        long BitLength { get; }
        FxByteOrderConstants ByteOrder { get; }
        FxVariableDataType BaseDataType { get; }
        string Unit { get; }
    }

    public partial interface IFxScaling : IFxObject
    {
        ScalingType ConversionType { get; }
        string Unit { get; }
    }

    public partial interface IFxLinearScaling : IFxScaling
    {
        double Factor { get; }
        double Offset { get; }
    }

    public partial interface IFxMultiScaling : IFxScaling
    {
        List<IFxMultiScalingEntry> Scalings { get; }
    }

    public partial interface IFxMultiScalingEntry : IFxObject
    {
        double LowerLimit { get; }
        IFxScaling Scaling { get; }
        double UpperLimit { get; }
    }

    public partial interface IFxNumericTableScaling : IFxScaling
    {
        List<IFxNumericTableEntry> Table { get; }
    }

    public partial interface IFxNumericTableEntry : IFxObject
    {
        double InValue { get; }
        double OutValue { get; }
    }

    public partial interface IFxVerbalTableScaling : IFxScaling
    {
        string DefaultValue { get; }
        List<IFxVerbalTableEntry> Table { get; }
    }

    public partial interface IFxVerbalTableEntry : IFxObject
    {
        double InValue { get; }
        string OutValue { get; }
    }

    public partial interface IFxVerbalTableRangeScaling : IFxScaling
    {
        List<IFxVerbalTableRangeEntry> Table { get; }
    }

    public partial interface IFxVerbalTableRangeEntry : IFxObject
    {
        double MaxValue { get; }
        double MinValue { get; }
        string OutValue { get; }
    }

    public partial interface ISystem
    {
        string FileName { get; }
        Dictionary<string, IFxCluster> FxClusters { get; }
    }

    public partial interface IFlexRayVariableDescriptionInfo
    {
        ISystem System { get; }
    }

    public partial interface IFlexRayVariableDescriptionInfoService
    {
        IFlexRayVariableDescriptionInfo GetFlexRayVariableDescriptionInfo(IProcessor processor);
    }
}

namespace torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums
{
    /// <summary>The src spells the cluster types three ways (plain, adv*, fxClusterType_*); they name the same kinds.</summary>
    public enum FxBusClusterTypeConstants
    {
        CAN,
        LIN,
        Flexray,
        Ethernet,
        Flexray3,
        advCan = CAN,
        advLin = LIN,
        advFlexRay = Flexray,
        fxClusterType_CAN = CAN,
        fxClusterType_LIN = LIN,
        fxClusterType_Flexray = Flexray,
        fxClusterType_Flexray3 = Flexray3,
    }

    public enum FxEBitCountingPolicy
    {
        LSBZeroBased,
        MSBOneBased,
    }

    public enum FxEProtocol
    {
    }

    public enum FxEEndianness
    {
        fxEndianness_Intel,
        fxEndianness_Motorola,
        fxEndianness_FullValue,
    }

    public enum FxBusMultiplexTypeConstants
    {
        fxBusMultiplexType_Standard,
        fxBusMultiplexType_MultiplexedIPdu,
        fxBusMultiplexType_Switched,
        fxBusMultiplexType_Static,
    }

    public enum FxByteOrderConstants
    {
        Unknown,
        BigEndian,
        LittleEndian,
    }

    public enum FxVariableDataType
    {
        ByteArray,
        Int8,
        Int16,
        Int32,
        Int64,
        UInt8,
        UInt16,
        UInt32,
        UInt64,
        Float,
        Double,
    }

    public enum FxELINFrameType
    {
        fxELINFrameType_Unconditional,
        fxELINFrameType_EventTriggered,
        fxELINFrameType_Sporadic,
        fxELINFrameType_Diagnostic,
    }

    public enum FxELINChecksumType
    {
        fxELINChecksumType_Classic,
        fxELINChecksumType_Enhanced,
        fxELINChecksumType_Framework,
    }

    public enum FxECanFrameTxBehavior
    {
        ECANFRAMETXBEHAVIOR_CLASSIC_CAN_FRAME,
        ECANFRAMETXBEHAVIOR_CAN_FD_FRAME,
    }

    public enum ScalingType
    {
        Linear,
        Rational,
        Formula,
        Multi,
        Interpolating,
        NonInterpolating,
        VerbalTable,
        VerbalRangeTable,
        StatusString,
        StatusStringRange,
    }

    public enum SocketType
    {
        Server,
        Client,
    }

    public enum FxAddressingType
    {
        Unicast,
        Multicast,
    }

    public enum FxTransportProtocolType
    {
        UDP,
        TCP,
    }

    public enum FxIpv4AddressSource
    {
        Fixed,
        Dhcp,
    }

    public enum FxIpv6AddressSource
    {
        Fixed,
        Dhcp,
    }

    public enum FxAddressFamily
    {
        IPv4,
        IPv6,
    }

    public enum FrameSchedule
    {
        TimeTriggered,
    }
}
