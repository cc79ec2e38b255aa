// Stand-in for the host application's library torneTec.Common.VariableFramework: the variable-description model (groups, variables, scalings, bus-model references) and its identifiers.
using System.Collections.Generic;
using System.Linq;

namespace torneTec.Common.VariableFramework.VariableDescriptionModel
{
    public partial interface IVariableDescriptionContainerPart
    {
        IGroup RootGroup { get; }
        IContainerGlobalProperties GlobalProperties { get; }
        IVariableDescriptionContainer Container { get; }
    }

    public partial interface IVariableDescriptionContainer
    {
        IContainerFormatSpecificData FormatSpecificData { get; }
    }

    public partial interface IContainerFormatSpecificData
    {
        IContainerBusData BusData { get; }
    }

    public partial interface IContainerBusData
    {
        string VariableDescriptionFile { get; }
    }

    public partial interface IContainerGlobalProperties
    {
        ByteOrder ByteOrder { get; }
    }

    public partial interface IGroup
    {
        string Name { get; }
        IGroup ParentGroup { get; }
        IGroupCollection SubGroups { get; }
        IEnumerable<IVariable> Variables { get; }
        IGroupFormatSpecificData FormatSpecificData { get; }
    }

    /// <summary>The sub groups of a group, enumerable and looked up by name.</summary>
    public partial interface IGroupCollection : IEnumerable<IGroup>
    {
        bool TryGetValue(string name, out IGroup group);
    }

    public partial interface IGroupFormatSpecificData
    {
        IBusGroupData BusData { get; }
    }

    public partial interface IBusGroupData
    {
        GroupSemantic Semantic { get; }
        IBusData BusData { get; }
    }

    public partial interface IBusData
    {
        IList<IBusModelReference> BusModelReferences { get; }
        EEntityType EntityType { get; }
    }

    public partial interface IBusModelReference
    {
        IBusModelObject Reference { get; }
    }

    public partial interface IBusModelObject
    {
        string UniqueIdentifier { get; }
    }

    public partial interface IVariable
    {
        string Name { get; }
        IGroup ParentGroup { get; }
        VariableKind Kind { get; }
        IVariableDescriptionContainerPart ParentContainerPart { get; }
        IVariableFormatSpecificData FormatSpecificData { get; }
    }

    public partial interface IVariableFormatSpecificData
    {
        IVariableBusData BusData { get; }
    }

    public partial interface IVariableBusData
    {
        IBusData BusData { get; }
    }

    public partial interface IScalarVariable : IVariable
    {
        string Unit { get; }
        IScalarTypeInformation TypeInfo { get; }
        ByteOrder? ByteOrder { get; }
        IScaling Scaling { get; }
    }

    public partial interface IScalarTypeInformation
    {
        ulong? SizeInBytes { get; }
        NumberFormat NumberFormat { get; }
    }

    public partial struct LayoutStruct
    {
        public int? StartBitPosition { get; set; }
        public EEndianness? Endianness { get; set; }
    }

    public partial interface IScaling
    {
        string Name { get; }
        string Unit { get; }
    }

    public partial interface IPolynomialScaling : IScaling
    {
        IList<decimal> Numerator { get; }
        IList<decimal> Denominator { get; }
    }

    public partial interface IFormulaScaling : IScaling
    {
    }

    public partial interface IMultiScaling : IScaling
    {
        IEnumerable<IMultiScalingEntry> Table { get; }
    }

    public partial interface IMultiScalingEntry
    {
        ValueRange In { get; }
        IScaling Out { get; }
    }

    public partial class ValueRange
    {
        public decimal LowerBound { get; set; }
        public decimal UpperBound { get; set; }
    }

    public partial interface INumericTableScaling : IScaling
    {
        bool IsInterpolated { get; }
    }

    public partial class NumericTableScaling : INumericTableScaling
    {
        public string Name { get; set; }
        public string Unit { get; set; }
        public bool IsInterpolated { get; set; }
        public List<NumericTableEntry> Table { get; } = new List<NumericTableEntry>();
    }

    public partial class NumericTableEntry
    {
        public decimal In { get; set; }
        public decimal Out { get; set; }
    }

    public partial interface IVerbalTableScaling : IScaling
    {
        string DefaultValue { get; }
        IEnumerable<VerbalTableEntry> Table { get; }
    }

    public partial class VerbalTableEntry
    {
        public decimal In { get; set; }
        public string Out { get; set; }
    }

    public partial interface IVerbalTableRangeScaling : IScaling
    {
        IEnumerable<VerbalTableRangeEntry> Table { get; }
    }

    public partial class VerbalTableRangeEntry
    {
        public ValueRange In { get; set; }
        public string Out { get; set; }
    }

    public partial interface IStatusStringScaling : IScaling
    {
    }

    public partial interface IStatusStringRangeScaling : IScaling
    {
    }

    public partial interface IBusCluster : IBusModelObject
    {
        string ProtocolVersion { get; }
        long? Baudrate { get; }
    }

    public partial interface IBusCANCluster : IBusCluster
    {
        long? CanFdBaudrate { get; }
    }

    public partial interface IBusLINCluster : IBusCluster
    {
    }

    public partial interface IBusFlexRayCluster : IBusCluster
    {
    }

    public partial interface IBusEthernetCluster : IBusCluster
    {
    }

    public partial interface IBusECU : IBusModelObject
    {
    }

    public partial interface IBusCommunicationController : IBusModelObject
    {
    }

    public partial interface IBusFlexRayCommunicationController : IBusCommunicationController
    {
        int? KeySlotId { get; }
        bool? KeySlotUsedForStartup { get; }
        bool? KeySlotUsedForSync { get; }
    }

    public partial interface IBusChannel : IBusModelObject
    {
    }

    public partial interface IBusCANChannel : IBusChannel
    {
    }

    public partial interface IBusLINChannel : IBusChannel
    {
    }

    public partial interface IBusFlexRayChannel : IBusChannel
    {
        string ShortName { get; }
    }

    public partial interface IBusEthernetChannel : IBusChannel
    {
        IBusVlan Vlan { get; }
    }

    public partial interface IBusVlan
    {
        uint? VlanIdentifier { get; }
    }

    public partial interface IBusFrameTriggering : IBusModelObject
    {
        long? Identifier { get; }
        IBusFrame Frame { get; }
    }

    public partial interface IBusFrame
    {
        string ShortName { get; }
        long? PayloadLength { get; }
    }

    public partial interface IBusUnconditionalFrame : IBusFrame
    {
    }

    public partial interface IBusEventTriggeredFrame : IBusFrame
    {
    }

    public partial interface IBusSporadicFrame : IBusFrame
    {
    }

    public partial interface IBusCANFrameTriggering : IBusFrameTriggering
    {
        bool? ExtendedAddressing { get; }
        int? LowerId { get; }
        int? UpperId { get; }
        bool TxBitRateSwitch { get; }
        ECanFrameTxBehavior? CanFrameBehavior { get; }
    }

    public partial interface IBusLINFrameTriggering : IBusFrameTriggering
    {
        ELINChecksumType? ChecksumType { get; }
    }

    public partial interface IBusFlexRayFrameTriggering : IBusFrameTriggering
    {
        IEnumerable<IBusAbsolutelyScheduledTiming> AbsolutelyScheduledTimings { get; }
    }

    public partial interface IBusAbsolutelyScheduledTiming : IBusModelObject
    {
        int? SlotId { get; }
        int? BaseCycle { get; }
        int? CycleRepetition { get; }
        int? CycleCounter { get; }
    }

    public partial interface IBusIPDU : IBusModelObject
    {
        long? Length { get; }
    }

    public partial interface IBusStandardIPDU : IBusIPDU
    {
    }

    public partial interface IBusMultiplexedIPDU : IBusIPDU
    {
    }

    public partial interface IBusIPDUInstance : IBusModelObject
    {
        IBusIPDU IPDU { get; }
        LayoutStruct? Layout { get; }
        uint? UpdateIndicationBitPosition { get; }
    }

    public partial interface IBusSwitchedIPDUInstance : IBusIPDUInstance
    {
        long? SwitchCode { get; }
    }

    public partial interface IBusStaticIPDUInstance : IBusIPDUInstance
    {
    }

    public partial interface IBusSignal
    {
    }

    public partial interface IBusISignal : IBusSignal
    {
        long? BitLength { get; }
    }

    public partial interface IBusSignalInstance
    {
        IBusSignal Signal { get; }
        LayoutStruct? Layout { get; }
    }

    public partial interface IBusMuxSwitch
    {
        long? BitLength { get; }
        LayoutStruct? Layout { get; }
    }

    public partial interface IBusSocketConnectionIpduIdentifier
    {
        IBusPduTriggering IPDUTriggering { get; }
    }

    public partial interface IBusPduTriggering
    {
        IBusIPDU IPDU { get; }
    }

    public partial interface IBusStaticSocketConnection
    {
        IBusApplicationEndpoint LocalAddress { get; }
        IBusApplicationEndpoint RemoteAddress { get; }
    }

    public partial interface IBusApplicationEndpoint
    {
        IBusTransportProtocolConfiguration TransportProtocolConfiguration { get; }
        IBusNetworkEndpoint NetworkEndpoint { get; }
    }

    public partial interface IBusNetworkEndpoint
    {
        IList<IBusNetworkEndpointAddress> NetworkEndpointAddresses { get; }
    }

    public partial interface IBusIpv4Configuration : IBusNetworkEndpointAddress
    {
        string Ipv4Address { get; }
        EIpv4AddressSource? Ipv4AddressSource { get; }
        string NetworkMask { get; }
        string DefaultGateway { get; }
    }

    public partial interface IBusIpv6Configuration : IBusNetworkEndpointAddress
    {
        string Ipv6Address { get; }
        EIpv6AddressSource Ipv6AddressSource { get; }
        uint? IpAddressPrefixLength { get; }
        string DefaultRouter { get; }
    }

    public partial interface IBusTransportProtocolConfiguration
    {
    }

    public partial interface IBusTcpUdpConfiguration
    {
        IBusTpPort TpPort { get; }
    }

    public partial interface IBusTpPort
    {
        uint? PortNumber { get; }
        bool? DynamicallyAssigned { get; }
    }

    /// <summary>The src spells the IPDU entity types four ways; each group of names means one kind.</summary>
    public enum EEntityType
    {
        Ipdu,
        MultiplexedIpdu,
        Bus_Switched_IPDU,
        Bus_Static_IPDU,
        BUSIPV4CONFIGURATION,
        BUSIPV6CONFIGURATION,
        ELEM_TYPE_IPDU = Ipdu,
        Bus_IPDU = Ipdu,
        EntityTypeBusStandardIPdu = Ipdu,
        ELEM_TYPE_IPDU_MUX = MultiplexedIpdu,
        Bus_Multiplexed_IPDU = MultiplexedIpdu,
        EntityTypeBusMultiplexedIPdu = MultiplexedIpdu,
    }

    public enum GroupSemantic
    {
        RxFrame,
        TxFrame,
        SenderFrame,
        ReceiverFrame,
        PduConfiguration,
        ESigConfiguration,
        Ipdu,
        Ipdus,
        Socket,
        SocketConfigurations,
        SocketClient,
        SocketServer,
        UdpIpdu,
        TcpIpdu,
        GROUPSEMANTIC_NONE,
        GROUPSEMANTIC_ETHERNET_SOMEIP_METHOD_OUT,
        GROUPSEMANTIC_ETHERNET_SOMEIP_EVENT_OUT,
        GROUPSEMANTIC_SOCKET_CONNECTION_SERVER,
        GROUPSEMANTIC_SOCKET_CONNECTION_CLIENT,
    }

    public enum VariableKind
    {
        Scalar,
    }

    public enum NumberFormat
    {
        SignedFixedPoint,
        UnsignedFixedPoint,
        FloatingPoint,
    }

    public enum ByteOrder
    {
        LittleEndian,
        BigEndian,
    }

    public enum EEndianness
    {
        LittleEndian,
        BigEndian,
        OpaqueLittleEndian,
    }

    public enum ELINChecksumType
    {
        Classic,
        Enhanced,
        Framework,
    }

    public enum ECanFrameTxBehavior
    {
        ECANFRAMETXBEHAVIOR_CAN_FD_FRAME,
    }

    public enum EIpv4AddressSource
    {
        Fixed,
        Dhcp,
        CONFIGURABLE,
    }

    public enum EIpv6AddressSource
    {
        Fixed,
        Dhcp,
        SELF_ASSIGNED,
    }

    public partial interface IReadOnlyOrderedCollection<T> : IEnumerable<T>
    {
    }

    public partial interface IVariableDescriptionContainerPart
    {
        IContainerPartFormatSpecificData FormatSpecificData { get; }
    }

    public partial interface IContainerPartFormatSpecificData
    {
        ISdfVariableDescriptionContainerPartData SdfData { get; }
    }

    public partial interface ISdfVariableDescriptionContainerPartData
    {
        IEnumerable<ISamplingPeriod> SamplingPeriods { get; }
    }

    public partial interface ISamplingPeriod
    {
        double Period { get; }
    }

    public partial interface IBusSocketConnectionIpduIdentifier
    {
        uint? HeaderId { get; }
    }

    public partial interface IBusEthernetCluster
    {
        IEnumerable<IBusChannel> Channels { get; }
    }

    public partial interface IBusEthernetChannel : IBusChannel
    {
        IEnumerable<IBusStaticSocketConnection> StaticSocketConnections { get; }
    }

    public partial interface IBusStaticSocketConnection
    {
        IBusEthernetChannel EthernetChannel { get; }
    }

    public partial interface IBusApplicationEndpoint
    {
        IEnumerable<IBusServiceInstance> LocalServiceInstances { get; }

        IEnumerable<IBusServiceInstance> RemoteServiceInstances { get; }
    }

    public partial interface IBusNetworkEndpointAddress
    {
        EEntityType EType { get; }
    }

    public partial interface IBusIpv4Configuration : IBusNetworkEndpointAddress
    {
        bool? IsAnyIpv4Address { get; }
    }

    public partial interface IBusIpv6Configuration : IBusNetworkEndpointAddress
    {
        bool? IsAnyIpv6Address { get; }
    }

    public partial interface IBusTcpTp : IBusTransportProtocolConfiguration
    {
        IBusTpPort TpPort { get; }
    }

    public partial interface IBusUdpTp : IBusTransportProtocolConfiguration
    {
        IBusTpPort TpPort { get; }
    }

    public partial interface IBusServiceInstance
    {
        uint? MajorVersion { get; }
    }

    public partial interface IBusSomeipServiceInterface
    {
        uint? ServiceInterfaceId { get; }
    }

    public partial interface IBusRequiredSomeipServiceInstance : IBusServiceInstance
    {
        IBusSomeipServiceInterface SomeipServiceInterface { get; }

        string ShortName { get; }

        uint? ServiceInstanceId { get; }
    }

    public partial interface IBusProvidedSomeipServiceInstance : IBusServiceInstance
    {
        IBusSomeipServiceInterface SomeipServiceInterface { get; }

        string ShortName { get; }

        uint? ServiceInstanceId { get; }

        IReadOnlyOrderedCollection<IBusProvidedSomeipEventGroup> ProvidedEventGroups { get; }

        IReadOnlyOrderedCollection<IBusSomeipMethod> SomeipMethods { get; }
    }

    public partial interface IBusProvidedSomeipEventGroup
    {
        uint EventGroupId { get; }

        string ShortName { get; }

        IEnumerable<IBusSomeipEvent> Events { get; }
    }

    public partial interface IBusSomeipEvent
    {
        uint EventId { get; }

        string ShortName { get; }
    }

    public partial interface IBusSomeipMethod
    {
        uint MethodId { get; }

        IBusMethod Method { get; }
    }

    public partial interface IBusMethod
    {
        string ShortName { get; }
    }

    public partial interface IVariableDescriptionContainer
    {
        IEnumerable<IVariableDescriptionContainerPart> VariableDescriptions { get; }
    }

    public partial interface IVariableDescriptionContainerPart
    {
        string Name { get; }
    }

    public partial interface IGroup
    {
        IVariableDescriptionContainerPart ParentContainerPart { get; }
    }

    public partial interface IGroupCollection
    {
        bool Contains(string name);
    }

    public partial interface ISdfVariableDescriptionContainerPartData
    {
        string CanFileName { get; }

        string LinFileName { get; }

        string FlexRayFileName { get; }

        string AutosarFileName { get; }
    }
}

namespace torneTec.Common.VariableFramework.VariableDescriptionModel.Identifier
{
    /// <summary>A variable's identifier: the names from the root group down to the variable.</summary>
    public partial class VariableIdentifier
    {
        public VariableIdentifier(IEnumerable<string> names)
        {
            Names = names.ToList();
        }

        public IList<string> Names { get; }
    }

    public partial class IdentifierFactory
    {
        public VariableIdentifier FromVariable(IVariable variable)
        {
            var names = new List<string> { variable.Name };
            for (var group = variable.ParentGroup; group != null; group = group.ParentGroup)
            {
                names.Insert(0, group.Name);
            }
            return new VariableIdentifier(names);
        }
    }

    public partial class IdentifierFormatter
    {
        public string ToVariablePath(VariableIdentifier identifier) => string.Join("/", identifier.Names);
    }
}
