/*
 * Models a socket group from the variable description, with nested client and server sockets, the
 * IPDUs it carries and its network settings, each built lazily on first access. Nested sockets are
 * subgroups whose semantic is SocketClient or SocketServer; each is wrapped recursively in
 * FxSocket with this socket as parent and keyed by ID. PDUs come from UDP or TCP IPDU subgroups
 * and are wrapped as multiplexed or standard IPDUs according to entity type, keyed by name.
 * Settings are read from the static socket connection. Transport and port come from the local
 * address. IP data comes from the local endpoint for a server and the remote endpoint for a
 * client. Multicast or unicast addressing is derived from the resulting address.
 */
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    internal class FxSocket : FxObject, IFxSocket
    {
        #region Private fields
        private readonly IGroup blockGroup;
        private readonly Lazy<Dictionary<string, IFxSocket>> sockets;
        private readonly Lazy<Dictionary<string, IFxIPdu>> pdus;
        private readonly Lazy<IFxSocketSettings> socketSettings;
        #endregion

        #region Construction and Destruction
        /// <summary>
        /// The group name serves as both name and ID, so keys in a parent's Sockets dictionary are
        /// group names.
        /// </summary>
        internal FxSocket(IFxObject parent, IGroup blockGroup) : base(parent, blockGroup.Name, blockGroup.Name)
        {
            this.blockGroup = blockGroup;
            this.sockets = new Lazy<Dictionary<string, IFxSocket>>(PopulateSockets);
            this.pdus = new Lazy<Dictionary<string, IFxIPdu>>(PopulatePdus);
            // Defers building settings until SocketSettings is first read; it then runs once.
            this.socketSettings = new Lazy<IFxSocketSettings>((() =>
            {
                return this.PopulateSocketSettings();
            }));
        }

        #endregion

        private Dictionary<string, IFxSocket> PopulateSockets()
        {
            // A child socket builds its own children only when its Sockets property is read.
            // ToDictionary throws ArgumentException if two socket subgroups share a name.
            return blockGroup.SubGroups
                .Where((IGroup a) => (FxHelper.GetGroupSemantic(a) == GroupSemantic.SocketClient ? true : FxHelper.GetGroupSemantic(a) == GroupSemantic.SocketServer))
                .Select((Func<IGroup, FxSocket>)(subGroup =>
                {
                    return new FxSocket(this, subGroup);
                }))
                .ToDictionary(socket => socket.ID, socket => (IFxSocket)socket);
        }

        #region IFxSocket
        /// <inheritdoc />
        public Dictionary<string, IFxSocket> Sockets => sockets.Value;

        /// <inheritdoc />
        public SocketType SocketType
        {
            get
            {
                // Any semantic other than SocketClient, including a group that is not a socket,
                // reports Server.
                if (FxHelper.GetGroupSemantic(blockGroup) != GroupSemantic.SocketClient)
                {
                    return SocketType.Server;
                }
                return SocketType.Client;
            }
        }

        /// <inheritdoc />
        public Dictionary<string, IFxIPdu> Pdus => pdus.Value;

        /// <inheritdoc />
        public IFxSocketSettings SocketSettings => socketSettings.Value;

        #endregion IFxSocket
        private Dictionary<string, IFxIPdu> PopulatePdus()
        {
            Dictionary<string, IFxIPdu> result = new Dictionary<string, IFxIPdu>();
            // Only UDP and TCP IPDU subgroups are considered; other subgroups are ignored.
            foreach (IGroup group in blockGroup.SubGroups.Where(group => FxHelper.GetGroupSemantic(group) == GroupSemantic.UdpIpdu ||
                                                                         FxHelper.GetGroupSemantic(group) == GroupSemantic.TcpIpdu))
            {
                IFxIPdu iPdu = null;
                // The wrapper gets the IPDU from the group's socket-connection reference, cast to
                // the type that matches the entity type. Other entity types leave iPdu null, and
                // the group is skipped.
                switch (group.FormatSpecificData.BusData.BusData.EntityType)
                {
                    case EEntityType.EntityTypeBusMultiplexedIPdu:
                        var multiplexedIPdu = group.GetBusModelReferenceByType<IBusSocketConnectionIpduIdentifier>().IPDUTriggering.IPDU as IBusMultiplexedIPDU;
                        iPdu = new FxMultiplexedIPdu(this, group, multiplexedIPdu);
                        break;
                    case EEntityType.EntityTypeBusStandardIPdu:
                        var standardIPDU = group.GetBusModelReferenceByType<IBusSocketConnectionIpduIdentifier>().IPDUTriggering.IPDU as IBusStandardIPDU;
                        iPdu = new FxIPdu(this, group, standardIPDU);
                        break;
                }

                if (iPdu != null)
                {
                    // Dictionary.Add throws if two IPDUs share a name.
                    result.Add(iPdu.Name, iPdu);
                }
            }
            return result;
        }
            
        private IFxSocketSettings PopulateSocketSettings()
        {
            IBusStaticSocketConnection busStaticSocketConnection = blockGroup.GetBusModelReferenceByType<IBusStaticSocketConnection>();

            FxSocketSettings socketSettings = new FxSocketSettings();
            IBusTransportProtocolConfiguration transportConfig = busStaticSocketConnection.LocalAddress.TransportProtocolConfiguration;
            // Classification uses the local address only. A configuration that is neither UDP nor
            // TCP leaves the protocol null.
            if (transportConfig is IBusUdpTp)
            {
                socketSettings.TransportProtocolType = FxTransportProtocolType.UDP;
            }
            else if (transportConfig is IBusTcpTp)
            {
                socketSettings.TransportProtocolType = FxTransportProtocolType.TCP;
            }
            else
            {
                socketSettings.TransportProtocolType = null;
            }

            // The port fields are filled only for configurations of this type; otherwise they keep
            // their defaults.
            if (transportConfig is IBusTcpUdpConfiguration busTcpUdpConfiguration)
            {
                socketSettings.PortNumber = busTcpUdpConfiguration.TpPort.PortNumber;
                socketSettings.IsPortNumberDynamicallyAssigned = busTcpUdpConfiguration.TpPort.DynamicallyAssigned;
            }

            // Which endpoint is read depends on SocketType; see GetBusNetworkEndpointAddress.
            IBusNetworkEndpointAddress busNetworkEndpointAddress = GetBusNetworkEndpointAddress(busStaticSocketConnection);
            if (busNetworkEndpointAddress is IBusIpv4Configuration busIpv4Configuration)
            {
                socketSettings.IpAddress = busIpv4Configuration.Ipv4Address;
                // An absent IPv4 source stays null instead of being mapped.
                socketSettings.Ipv4AddressSource = busIpv4Configuration.Ipv4AddressSource.HasValue
                    ? busIpv4Configuration.Ipv4AddressSource.GetValueOrDefault().MapEnum<FxIpv4AddressSource>()
                    : (FxIpv4AddressSource?)null;
                socketSettings.NetworkMask = busIpv4Configuration.NetworkMask;
                socketSettings.DefaultGateway = busIpv4Configuration.DefaultGateway;
                socketSettings.AddressFamily = FxAddressFamily.IPv4;
            }

            // This check runs independently of the IPv4 one. An address matching both would end
            // with IPv6 values in the shared fields, such as IpAddress and DefaultGateway.
            if (busNetworkEndpointAddress is IBusIpv6Configuration busIpv6Configuration)
            {
                socketSettings.IpAddress = busIpv6Configuration.Ipv6Address;
                socketSettings.Ipv6AddressSource = busIpv6Configuration.Ipv6AddressSource.MapEnum<FxIpv6AddressSource>();
                socketSettings.IpAddressPrefixLength = busIpv6Configuration.IpAddressPrefixLength;
                socketSettings.DefaultGateway = busIpv6Configuration.DefaultRouter;
                socketSettings.AddressFamily = FxAddressFamily.IPv6;
            }

            // Computed from the final IpAddress; a null or unparsable address yields Unicast.
            socketSettings.AddressingType = GetAddressingType(socketSettings.IpAddress);
            return socketSettings;
        }

        private IBusNetworkEndpointAddress GetBusNetworkEndpointAddress(IBusStaticSocketConnection busStaticSocketConnection)
        {
            IBusNetworkEndpointAddress networkEndpointAddress = null;
            // SocketType returns only Server or Client, so one of the two cases always assigns.
            switch (SocketType)
            {
                case SocketType.Server:
                    // Only the first endpoint address is used, and an empty address collection
                    // throws here.
                    networkEndpointAddress = busStaticSocketConnection.LocalAddress.NetworkEndpoint.NetworkEndpointAddresses[0];
                    break;
                case SocketType.Client:
                    networkEndpointAddress = busStaticSocketConnection.RemoteAddress.NetworkEndpoint.NetworkEndpointAddresses[0];
                    break;
            }

            return networkEndpointAddress;
        }

        private static FxAddressingType GetAddressingType(string address)
        {
            if (IPAddress.TryParse(address, out IPAddress ipAddress))
            {
                switch (ipAddress.AddressFamily)
                {
                    case global::System.Net.Sockets.AddressFamily.InterNetwork:
                        if (IsIPv4MulticastIpAddress(ipAddress))
                        {
                            return FxAddressingType.Multicast;
                        }
                        break;
                    case global::System.Net.Sockets.AddressFamily.InterNetworkV6:
                        if (ipAddress.IsIPv6Multicast)
                        {
                            return FxAddressingType.Multicast;
                        }
                        break;
                }
            }

            return FxAddressingType.Unicast;
        }

        private static bool IsIPv4MulticastIpAddress(IPAddress address)
        {
            int firstByte = address.GetAddressBytes()[0];
            return firstByte >= 224 && firstByte <= 239;
        }
    }
}
