// Stand-in for the host application's library torneTec.ControlDesk.BusDecoder: frame identifiers and SOME/IP name access.

namespace torneTec.ControlDesk.BusDecoder.BusModel.Interfaces
{
    public partial interface IFrameIdentifier
    {
    }
}

namespace torneTec.ControlDesk.BusDecoder.BusModel.Interfaces.Identifier.Ethernet
{
    using torneTec.ControlDesk.BusDecoder.BusModel.Interfaces.Identifier.Ethernet.SomeIp;
    using torneTec.ControlDesk.BusDecoder.Formatter.FrameIdentifierBased.SomeIP;

    public enum TransportLayer
    {
        Tcp,
        Udp,
    }

    public partial interface IEthernetFrameIdentifier : IFrameIdentifier
    {
        ISomeIpIdentifier SomeIpIdentifier { get; }

        ISomeIpSdIdentifier SomeIpSdIdentifier { get; }

        IpAddress SourceIpAddress { get; }

        IpAddress DestinationIpAddress { get; }

        TransportLayer TransportLayer { get; }

        int VirtualLanId { get; }
    }
}

namespace torneTec.ControlDesk.BusDecoder.BusModel.Interfaces.Identifier.Ethernet.SomeIp
{
    public enum MessageType
    {
        Request,
        RequestNoReturn,
        Notification,
    }

    public partial interface ISomeIpIdentifier
    {
        ushort ServiceId { get; }

        MessageType SomeIpMessageType { get; }
    }

    public partial interface ISomeIpSdIdentifier
    {
        ushort ServiceId { get; }

        byte ServiceDiscoveryMessageType { get; }

        uint InstanceId { get; }

        uint MajorVersion { get; }
    }
}

namespace torneTec.ControlDesk.BusDecoder.Formatter.FrameIdentifierBased.SomeIP
{
    /// <summary>
    /// An IP address as the decoder reports it; its text is the address.
    /// </summary>
    public partial class IpAddress
    {
        private readonly string address;

        public IpAddress(string address)
        {
            this.address = address;
        }

        public override string ToString()
        {
            return address;
        }
    }
}

namespace torneTec.ControlDesk.BusDecoder.Formatter.FrameIdentifierBased.SomeIP.VariableFramework
{
    using torneTec.ControlDesk.BusDecoder.BusModel.Interfaces;

    public partial interface IVariableFrameworkAccess
    {
        string GetServiceName<T>(T value, IFrameIdentifier frameIdentifier);

        string GetSomeIpServiceName(ushort serviceId, IFrameIdentifier frameIdentifier);

        string GetEventName(ushort eventId, IFrameIdentifier frameIdentifier);

        string GetMethodName(ushort methodId, IFrameIdentifier frameIdentifier);

        string GetEventGroupName(ushort eventGroupId, IFrameIdentifier frameIdentifier);
    }
}
