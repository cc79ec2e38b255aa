using System.ComponentModel;

using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService
{
    /// <summary>
    /// Information class for SocketSettings
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FxSocketSettings : IFxSocketSettings
    {
        /// <inheritdoc />
        public FxAddressingType? AddressingType { get; set; }

        /// <inheritdoc />
        public FxTransportProtocolType? TransportProtocolType { get; set; }

        /// <inheritdoc />
        public uint? PortNumber { get; set; }

        /// <inheritdoc />
        public bool? IsPortNumberDynamicallyAssigned { get; set; }

        /// <inheritdoc />
        public string IpAddress { get; set; }

        /// <inheritdoc />
        public FxIpv6AddressSource? Ipv6AddressSource { get; set; }

        /// <inheritdoc />
        public FxIpv4AddressSource? Ipv4AddressSource { get; set; }

        /// <inheritdoc />
        public string NetworkMask { get; set; }

        /// <inheritdoc />
        public string DefaultGateway { get; set; }

        /// <inheritdoc />
        public uint? IpAddressPrefixLength { get; set; }

        /// <inheritdoc />
        public FxAddressFamily AddressFamily { get; set; }
    }
}
