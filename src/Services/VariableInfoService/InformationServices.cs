/*
 * Defines the service discovery entry kinds and fixed string tokens for variable-description data.
 */
using System;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableInfoService
{
    /// <summary>
    /// Provides the service entry type
    /// </summary>
    public enum ServiceDiscoveryEntryType
    {
        /// <summary>
        /// Unknown is 0, so an unset field reads as Unknown; each other member names a pair of
        /// entry kinds sharing one value.
        /// </summary>
        Unknown = 0,
        SubscribeEventgroupAndStopSubscribeEventgroup = 1,
        SubscribeEventgroupAckAndSubscribeEventgroupNack = 2,
        FindService = 3,
        OfferServiceAndStopOfferService = 4
    }

    /// <summary>
    /// Internal - tokens for the variable description API.
    /// </summary>
    static class VarDescTokens
    {
        /// <summary>
        /// With no access modifier this top-level class is internal. Const values are copied into
        /// each using call site at compile time, so changing one means rebuilding that code.
        /// </summary>
        public const string VlanIdentifier = "VlanIdentifier";
        public const string ServerApplicationEndpoint = "ServerApplicationEndpoint";
        public const string ClientApplicationEndpoint = "ClientApplicationEndpoint";
        public const string HeaderId = "HeaderId";
        public const string NetworkEndpointAddress = "NetworkEndpointAddress";
        public const string Ethernet = "ethernet";
        public const string PortNumber =  "PortNumber";
        public const string DynamicallyAssigned = "DynamicallyAssigned";
        public const string Type = "Type";
        public const string TcpTp = "TcpTp";
        /// <summary>
        /// Token case differs, such as lowercase ethernet and none against uppercase TCP and UDP,
        /// which matters under the default ordinal string comparison.
        /// </summary>
        public const string TCP = "TCP";
        public const string UdpTp = "UdpTp";
        public const string Udp = "UDP";
        public const string IPv6 = "IPv6";
        public const string IPv4 = "IPv4";
        public const string None = "none";
        
    }
}
