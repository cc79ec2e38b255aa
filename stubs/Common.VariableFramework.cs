// Stand-in for the host application's library torneTec.Common.VariableFramework: the variable description model.
using System.Collections.Generic;

namespace torneTec.Common.VariableFramework.VariableDescriptionModel
{
    public enum GroupSemantic
    {
        GROUPSEMANTIC_NONE,
        GROUPSEMANTIC_ETHERNET_SOMEIP_METHOD_OUT,
        GROUPSEMANTIC_ETHERNET_SOMEIP_EVENT_OUT,
        GROUPSEMANTIC_SOCKET_CONNECTION_SERVER,
        GROUPSEMANTIC_SOCKET_CONNECTION_CLIENT,
    }

    public enum EEntityType
    {
        BUSIPV4CONFIGURATION,
        BUSIPV6CONFIGURATION,
    }

    public enum EIpv4AddressSource
    {
        CONFIGURABLE,
    }

    public enum EIpv6AddressSource
    {
        SELF_ASSIGNED,
    }

    public partial interface IReadOnlyOrderedCollection<T> : IEnumerable<T>
    {
    }

    public partial interface IVariableDescriptionContainerPart
    {
        IGroup RootGroup { get; }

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

    public partial interface IGroup
    {
        IDictionary<string, IGroup> SubGroups { get; }

        IGroupFormatSpecificData FormatSpecificData { get; }

        IGroup ParentGroup { get; }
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
    }

    public partial interface IBusModelReference
    {
        object Reference { get; }
    }

    public partial interface IBusSocketConnectionIpduIdentifier
    {
        uint? HeaderId { get; }
    }

    public partial interface IBusEthernetCluster
    {
        IEnumerable<IBusChannel> Channels { get; }
    }

    public partial interface IBusChannel
    {
    }

    public partial interface IBusEthernetChannel : IBusChannel
    {
        IBusVlan Vlan { get; }

        IEnumerable<IBusStaticSocketConnection> StaticSocketConnections { get; }
    }

    public partial interface IBusVlan
    {
        ushort? VlanIdentifier { get; }
    }

    public partial interface IBusStaticSocketConnection
    {
        IBusApplicationEndpoint LocalAddress { get; }

        IBusApplicationEndpoint RemoteAddress { get; }

        IBusEthernetChannel EthernetChannel { get; }
    }

    public partial interface IBusApplicationEndpoint
    {
        IBusNetworkEndpoint NetworkEndpoint { get; }

        IBusTransportProtocolConfiguration TransportProtocolConfiguration { get; }

        IEnumerable<IBusServiceInstance> LocalServiceInstances { get; }

        IEnumerable<IBusServiceInstance> RemoteServiceInstances { get; }
    }

    public partial interface IBusNetworkEndpoint
    {
        IList<IBusNetworkEndpointAddress> NetworkEndpointAddresses { get; }
    }

    public partial interface IBusNetworkEndpointAddress
    {
        EEntityType EType { get; }
    }

    public partial interface IBusIpv4Configuration : IBusNetworkEndpointAddress
    {
        string Ipv4Address { get; }

        EIpv4AddressSource? Ipv4AddressSource { get; }

        bool? IsAnyIpv4Address { get; }
    }

    public partial interface IBusIpv6Configuration : IBusNetworkEndpointAddress
    {
        string Ipv6Address { get; }

        EIpv6AddressSource? Ipv6AddressSource { get; }

        bool? IsAnyIpv6Address { get; }
    }

    public partial interface IBusTransportProtocolConfiguration
    {
    }

    public partial interface IBusTpPort
    {
        ulong? PortNumber { get; }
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
}
