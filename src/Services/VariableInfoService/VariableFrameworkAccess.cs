/*
 * Resolves SOME/IP numeric IDs seen in monitored Ethernet frames (service, event, method and event
 * group IDs) to the short names of configured service instances, events, methods and event groups,
 * and returns "---" when nothing matches. Create builds an instance from the variable description
 * of a processor found above a configuration object. Each lookup then reads the Ethernet cluster
 * from that description, picks the channel that fits the frame's VLAN and walks that channel's
 * static socket connections. A socket connection is kept only if both a per-message-type address
 * predicate and the transport protocol match the frame; its local or remote service instances are
 * then searched, and the first non-null name wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Extensions;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.MonitoringControl.Control.DecodingControl.Decoder.SignalDecoder;
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.ControlDesk.BusDecoder.BusModel.Interfaces.Identifier.Ethernet.SomeIp;
using torneTec.ControlDesk.BusDecoder.Formatter.FrameIdentifierBased.SomeIP;

using IEthernetFrameIdentifier = torneTec.ControlDesk.BusDecoder.BusModel.Interfaces.Identifier.Ethernet.IEthernetFrameIdentifier;
using IFrameIdentifier = torneTec.ControlDesk.BusDecoder.BusModel.Interfaces.IFrameIdentifier;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableInfoService;

/// <summary>
/// Holds only the description container it was built with, and every lookup recomputes cluster and
/// channel from it on each call. A null container leaves no cluster, so lookups that get that far
/// return the placeholder.
/// </summary>
public class VariableFrameworkAccess : IVariableFrameworkAccessDescriptionPart
{
    /// <summary>
    /// Placeholder returned by the public lookups when no configured name is found.
    /// </summary>
    private const string EmptyName = "---";

    public IVariableDescriptionContainerPart? DescriptionContainerPart { get; }

    /// <summary>
    /// Prefers the nearest processor ancestor of the given object, and otherwise takes the first
    /// processor of the ancestor bus configuration. The processor's platform name selects a legacy
    /// variable description, which is converted to the modern container. When no processor or no
    /// legacy description is found, the instance is still created, with a null container.
    /// </summary>
    public static IVariableFrameworkAccessDescriptionPart Create(torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject busNavigatorObject)
    {
        IVariableDescriptionContainerPart? variableDescriptionContainerPart = null;
        IProcessor? processor = busNavigatorObject.GetParent<IProcessor>();

        if (processor == null)
        {
            IBusConfiguration? busConfiguration = busNavigatorObject.GetParent<IBusConfiguration>();
            processor = busConfiguration?.Processors?.FirstOrDefault();
        }

        if (processor != null)
        {
            torneTec.Common.BasicVarDesc.IVDVariableDescription? legacyVariableDescription = VariableDescriptionHelperVf.GetLegacyVariableDescriptionForPlatformId(processor.PlatformName);

            if (legacyVariableDescription != null)
            {
                variableDescriptionContainerPart = VariableDescriptionHelperVf.GetModernForLegacy(legacyVariableDescription);
            }
        }

        return new VariableFrameworkAccess(variableDescriptionContainerPart);
    }

    /// <summary>
    /// The container may be null; GetCluster then yields null and lookups end with the placeholder.
    /// </summary>
    public VariableFrameworkAccess(IVariableDescriptionContainerPart? variableDescriptionContainerPart)
    {
        this.DescriptionContainerPart = variableDescriptionContainerPart;
    }

    /// <inheritdoc />
    public string GetServiceName<T>(T value, IFrameIdentifier frameIdentifier)
    {
        var ethernetFrameIdentifier = frameIdentifier as IEthernetFrameIdentifier;
        // Unknown is kept for non-Ethernet frames, and UseLocalServices maps Unknown to local
        // services.
        var eventType = ServiceDiscoveryEntryType.Unknown;

        if (ethernetFrameIdentifier != null)
        {
            // The discovery message type sets the entry type here, and below it also picks which
            // address predicate identifies the socket.
            eventType = this.GetEventType(ethernetFrameIdentifier.SomeIpSdIdentifier.ServiceDiscoveryMessageType);
        }

        // For a non-Ethernet frame the cast gives null, the predicate is null and the private
        // overload returns the placeholder.
        var funcToCall = this.GetFuncForSocketIdentification(frameIdentifier as IEthernetFrameIdentifier);

        // Passing isSD as true makes the discovery entry's instance ID and major version filter
        // the candidate instances.
        return this.GetServiceName<T>(value, ethernetFrameIdentifier, UseLocalServices(eventType), funcToCall, true);
    }

    /// <inheritdoc />
    public string GetSomeIpServiceName(ushort serviceId, IFrameIdentifier frameIdentifier)
    {
        var ethernetFrameIdentifier = frameIdentifier as IEthernetFrameIdentifier;
        Func<IBusStaticSocketConnection, IEthernetFrameIdentifier, bool>? funcToCall = null;

        if (ethernetFrameIdentifier != null)
        {
            // Without an Ethernet frame the predicate stays null and the lookup ends with the
            // placeholder.
            funcToCall = this.GetFuncForSocketIdentification(ethernetFrameIdentifier.SomeIpIdentifier.SomeIpMessageType);
        }

        // Searches local instances with no discovery filter, so any instance whose interface ID
        // equals serviceId matches.
        return this.GetServiceName<ushort>(serviceId, ethernetFrameIdentifier, true, funcToCall, false);
    }

    /// <summary>
    /// Events are always matched on the frame's source address, whatever the message type. The
    /// service ID comes from the frame's SOME/IP header, not from the caller.
    /// </summary>
    public string GetEventName(ushort eventId, IFrameIdentifier frameIdentifier)
    {
        var result = EmptyName;

        if (frameIdentifier is IEthernetFrameIdentifier ethernetFrameIdentifier
            && ethernetFrameIdentifier.SomeIpIdentifier is not null)
        {
            result = this.GetEventOrMethodName(eventId,
                              ethernetFrameIdentifier.SomeIpIdentifier.ServiceId,
                              frameIdentifier,
                              this.LocalAddressMatchesSource,
                              this.GetEventName);
        }

        return result;
    }

    /// <summary>
    /// Unlike events, methods use the message-type predicate: requests match the socket whose local
    /// address is the frame's destination, and other messages match on the source.
    /// </summary>
    public string GetMethodName(ushort methodId, IFrameIdentifier frameIdentifier)
    {
        var result = EmptyName;

        if (frameIdentifier is IEthernetFrameIdentifier ethernetFrameIdentifier
            && ethernetFrameIdentifier.SomeIpIdentifier is not null)
        {
            Func<IBusStaticSocketConnection, IEthernetFrameIdentifier, bool>? funcForSocketIdentification =
                this.GetFuncForSocketIdentification(ethernetFrameIdentifier.SomeIpIdentifier.SomeIpMessageType);

            result = this.GetEventOrMethodName(methodId,
                                               ethernetFrameIdentifier.SomeIpIdentifier.ServiceId,
                                               frameIdentifier,
                                               funcForSocketIdentification,
                                               this.GetMethodName);
        }

        return result;
    }

    /// <summary>
    /// Event groups are named from service discovery entries. The discovery entry type picks the
    /// predicate, and the service ID is read from the discovery identifier.
    /// </summary>
    public string GetEventGroupName(ushort eventGroupId, IFrameIdentifier frameIdentifier)
    {
        var result = EmptyName;

        if (frameIdentifier is IEthernetFrameIdentifier ethernetFrameIdentifier
            && ethernetFrameIdentifier.SomeIpSdIdentifier is not null)
        {
            // For entry types other than the four mapped ones, the predicate is null and the
            // result stays the placeholder.
            Func<IBusStaticSocketConnection, IEthernetFrameIdentifier, bool>? funcForSocketIdentification =
                this.GetFuncForSocketIdentification(ethernetFrameIdentifier);

            result = this.GetEventOrMethodName(eventGroupId,
                                               ethernetFrameIdentifier.SomeIpSdIdentifier!.ServiceId,
                                               frameIdentifier,
                                               funcForSocketIdentification,
                                               GetEventGroupName);
        }

        return result;
    }

    /// <summary>
    /// Shared search for events, methods and event groups. Only local service instances of the
    /// socket's local address are searched. funcToGetName gets the service ID and the requested ID
    /// and returns null for no match, so the first instance in channel and socket order that yields
    /// a name wins. A null predicate accepts no socket, which gives the placeholder.
    /// </summary>
    private string GetEventOrMethodName(ushort eventOrMethodId,
                                        ushort serviceId,
                                        IFrameIdentifier frameIdentifier,
                                        Func<IBusStaticSocketConnection,
                                            IEthernetFrameIdentifier, bool>? funcForSocketIdentification,
                                        Func<uint, uint, IBusServiceInstance, string?> funcToGetName)
    {
        // The cluster is read anew on each call; with no description it is null and no channel is
        // found.
        IBusEthernetCluster? busEthernetCluster = this.GetCluster();

        if (frameIdentifier is IEthernetFrameIdentifier ethernetFrameIdentifier
            && ethernetFrameIdentifier.SomeIpIdentifier is not null)
        {
            IBusEthernetChannel? channel = this.GetMatchingChannel(busEthernetCluster, ethernetFrameIdentifier);

            if (channel is not null)
            {
                foreach (IBusStaticSocketConnection? socketConnection in channel.StaticSocketConnections)
                {
                    // The predicate runs first; the transport check then requires the socket's
                    // protocol configuration to be TCP or UDP, matching the frame.
                    if (funcForSocketIdentification?.Invoke(socketConnection, ethernetFrameIdentifier) == true
                        && this.TransportLayerMatches(socketConnection.LocalAddress, ethernetFrameIdentifier))
                    {
                        foreach (IBusServiceInstance serviceInstance in this.GetServiceCollection(socketConnection, true))
                        {
                            string? name = funcToGetName(serviceId, eventOrMethodId, serviceInstance);

                            if (name is not null)
                            {
                                return name;
                            }
                        }
                    }
                }
            }
        }

        return EmptyName;
    }

    /// <summary>
    /// Converts the identifier to ushort, then walks the sockets as GetEventOrMethodName does. It
    /// searches local or remote instances as useLocal says, and when isSD is set, the discovery
    /// entry's instance ID and major version narrow the match.
    /// </summary>
    private string GetServiceName<T>(T value,
                                     IEthernetFrameIdentifier? ethernetFrameIdentifier,
                                     bool useLocal,
                                     Func<IBusStaticSocketConnection, IEthernetFrameIdentifier, bool>? funcToCall,
                                     bool isSD)
    {
        IBusEthernetCluster? busEthernetCluster = this.GetCluster();
        // For example, an int 70000 overflows ushort, so ConvertValue returns null and this method
        // returns the placeholder.
        var valueToResolve = this.ConvertValue(value);

        if (ethernetFrameIdentifier != null && valueToResolve.HasValue)
        {
            IBusEthernetChannel? channel = this.GetMatchingChannel(busEthernetCluster, ethernetFrameIdentifier);

            if (channel is not null)
            {
                foreach (IBusStaticSocketConnection? socketConnection2 in channel.StaticSocketConnections)
                {
                    if (funcToCall?.Invoke(socketConnection2, ethernetFrameIdentifier) is true && this.TransportLayerMatches(socketConnection2.LocalAddress, ethernetFrameIdentifier))
                    {
                        foreach (IBusServiceInstance serviceInstance in this.GetServiceCollection(socketConnection2, useLocal))
                        {
                            string? temp = this.GetServiceName(valueToResolve.Value, serviceInstance, isSD ? ethernetFrameIdentifier.SomeIpSdIdentifier : null);

                            if (temp is not null)
                            {
                                return temp;
                            }
                        }
                    }
                }
            }
        }

        return EmptyName;
    }

    /// <summary>
    /// Names a required or provided service instance whose interface ID equals the ID sought; any
    /// other instance kind yields null. An instance without an instance ID counts as ID 0.
    /// </summary>
    private string? GetServiceName(uint serviceIdToResolve, IBusServiceInstance remoteOrLocalServiceInstance, ISomeIpSdIdentifier? someIpSdIdentifier)
    {
        string? result = null;
        IBusSomeipServiceInterface? serviceInterface = null;
        var serviceInstanceName = string.Empty;
        uint serviceInstanceId = 0;

        if (remoteOrLocalServiceInstance is IBusRequiredSomeipServiceInstance requiredServiceInstance)
        {
            serviceInterface = requiredServiceInstance.SomeipServiceInterface;
            serviceInstanceName = requiredServiceInstance.ShortName;

            if (requiredServiceInstance.ServiceInstanceId.HasValue)
            {
                serviceInstanceId = requiredServiceInstance.ServiceInstanceId.Value;
            }
        }
        else if (remoteOrLocalServiceInstance is IBusProvidedSomeipServiceInstance providedServiceInstance)
        {
            serviceInterface = providedServiceInstance.SomeipServiceInterface;
            serviceInstanceName = providedServiceInstance.ShortName;

            if (providedServiceInstance.ServiceInstanceId.HasValue)
            {
                serviceInstanceId = providedServiceInstance.ServiceInstanceId.Value;
            }
        }

        // An instance with an empty short name or without an interface is never named.
        if (!string.IsNullOrEmpty(serviceInstanceName) && serviceInterface is not null)
        {
            if (serviceInterface.ServiceInterfaceId.HasValue)
            {
                uint serviceId = serviceInterface.ServiceInterfaceId.Value;
                uint? majorVersion = remoteOrLocalServiceInstance.MajorVersion;
                // Without a discovery identifier, both filters pass. With one, instance ID 0xFFFF
                // and major version 0xFF are treated as matching any instance or version;
                // otherwise the values must be equal. For example, an entry with instance 3 and
                // version 1 matches an instance with ID 3 and MajorVersion 1, but not one whose
                // MajorVersion is unset.
                var serviceInstanceMatches =
                    someIpSdIdentifier is null ||
                    serviceInstanceId == someIpSdIdentifier.InstanceId ||
                    someIpSdIdentifier.InstanceId == 0xFFFF;
                var majorVersionMatches =
                    someIpSdIdentifier is null ||
                    someIpSdIdentifier.MajorVersion == 0xFF ||
                    (majorVersion.HasValue &&
                    someIpSdIdentifier.MajorVersion == majorVersion.Value);

                if (serviceIdToResolve.Equals(serviceId) && serviceInstanceMatches && majorVersionMatches)
                {
                    result = serviceInstanceName;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Only provided instances are searched, and a serviceIdToResolve of 0xFFFF skips the interface
    /// ID check. Event groups are scanned in stored order and the first event with the ID ends the
    /// search, so an event listed in several groups is named from the first one.
    /// </summary>
    private string? GetEventName(uint serviceIdToResolve, uint eventId, IBusServiceInstance remoteOrLocalServiceInstance)
    {
        string? result = null;
        IBusSomeipServiceInterface? serviceInterface = null;
        IReadOnlyOrderedCollection<IBusProvidedSomeipEventGroup>? providedEventGroups = null;

        if (remoteOrLocalServiceInstance is IBusProvidedSomeipServiceInstance providedSomeipServiceInstance)
        {
            serviceInterface = providedSomeipServiceInstance.SomeipServiceInterface;
            providedEventGroups = providedSomeipServiceInstance.ProvidedEventGroups;
        }

        if (serviceInterface is not null)
        {
            if (serviceInterface.ServiceInterfaceId.HasValue && providedEventGroups is not null)
            {
                uint serviceId = serviceInterface.ServiceInterfaceId.Value;

                if (serviceIdToResolve.Equals(serviceId) || serviceIdToResolve == 0xFFFF)
                {
                    foreach (IBusProvidedSomeipEventGroup? eventGroup in providedEventGroups)
                    {
                        IBusSomeipEvent? busSomeipEvent = eventGroup.Events.FirstOrDefault(eventCandidate => eventCandidate.EventId == eventId);

                        if (busSomeipEvent is not null)
                        {
                            result = busSomeipEvent.ShortName;
                            break;
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Uses the same gating as GetEventName, but compares the ID with the provided event groups
    /// themselves; the first equal group supplies the name.
    /// </summary>
    private string? GetEventGroupName(uint serviceIdToResolve, uint eventGroupId, IBusServiceInstance remoteOrLocalServiceInstance)
    {
        string? result = null;
        IBusSomeipServiceInterface? serviceInterface = null;
        IReadOnlyOrderedCollection<IBusProvidedSomeipEventGroup>? providedEventGroups = null;

        if (remoteOrLocalServiceInstance is IBusProvidedSomeipServiceInstance providedSomeipServiceInstance)
        {
            serviceInterface = providedSomeipServiceInstance.SomeipServiceInterface;
            providedEventGroups = providedSomeipServiceInstance.ProvidedEventGroups;
        }

        if (serviceInterface is not null)
        {
            if (serviceInterface.ServiceInterfaceId.HasValue && providedEventGroups is not null)
            {
                uint serviceId = serviceInterface.ServiceInterfaceId.Value;

                if (serviceIdToResolve.Equals(serviceId) || serviceIdToResolve == 0xFFFF)
                {
                    var providedEventGroup = providedEventGroups.FirstOrDefault(eventGroupCandidate => eventGroupCandidate.EventGroupId == eventGroupId);

                    if (providedEventGroup is not null)
                    {
                        result = providedEventGroup.ShortName;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Uses the same gating and takes the first method entry with the ID. If that entry has no
    /// Method, the result is null even when a later entry has the same ID.
    /// </summary>
    private string? GetMethodName(uint serviceIdToResolve, uint methodId, IBusServiceInstance remoteOrLocalServiceInstance)
    {
        string? result = null;
        IBusSomeipServiceInterface? serviceInterface = null;
        IReadOnlyOrderedCollection<IBusSomeipMethod>? someIpMethods = null;

        if (remoteOrLocalServiceInstance is IBusProvidedSomeipServiceInstance providedSomeipServiceInstance)
        {
            serviceInterface = providedSomeipServiceInstance.SomeipServiceInterface;
            someIpMethods = providedSomeipServiceInstance.SomeipMethods;

        }

        if (serviceInterface is not null)
        {
            if (serviceInterface.ServiceInterfaceId.HasValue && someIpMethods is not null)
            {
                uint serviceId = serviceInterface.ServiceInterfaceId.Value;

                if (serviceIdToResolve.Equals(serviceId) || serviceIdToResolve == 0xFFFF)
                {
                    var someIpMethod = someIpMethods.FirstOrDefault(methodCandidate => methodCandidate.MethodId == methodId);

                    if (someIpMethod is not null && someIpMethod.Method is not null)
                    {
                        result = someIpMethod.Method.ShortName;
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Any configuration other than TCP or UDP, including a null one, gives false.
    /// </summary>
    private bool TransportLayerMatches(IBusApplicationEndpoint busApplicationEndpoint, IEthernetFrameIdentifier ethernetFrameIdentifier)
    {
        var result = false;
        IBusTransportProtocolConfiguration transportProtocolConfiguration = busApplicationEndpoint.TransportProtocolConfiguration;

        if (transportProtocolConfiguration is IBusTcpTp)
        {
            result = ethernetFrameIdentifier.TransportLayer == torneTec.ControlDesk.BusDecoder.BusModel.Interfaces.Identifier.Ethernet.TransportLayer.Tcp;
        }
        else if (transportProtocolConfiguration is IBusUdpTp)
        {
            result = ethernetFrameIdentifier.TransportLayer == torneTec.ControlDesk.BusDecoder.BusModel.Interfaces.Identifier.Ethernet.TransportLayer.Udp;
        }

        return result;
    }

    private bool LocalAddressMatchesSource(IBusStaticSocketConnection socketConnection, IEthernetFrameIdentifier ethernetFrameIdentifier)
    {
        return this.GetIpAddress(socketConnection.LocalAddress).Equals(ConvertIpAddress(ethernetFrameIdentifier.SourceIpAddress));
    }

    /// <summary>
    /// Same comparison as LocalAddressMatchesSource, but against the frame's destination; used for
    /// requests and for subscribe entries.
    /// </summary>
    private bool LocalAddressMatchesDestination(IBusStaticSocketConnection socketConnection, IEthernetFrameIdentifier ethernetFrameIdentifier)
    {
        return this.GetIpAddress(socketConnection.LocalAddress).Equals(ConvertIpAddress(ethernetFrameIdentifier.DestinationIpAddress));
    }

    /// <summary>
    /// Reads only the first network endpoint address, and its EType decides which configuration
    /// type it is cast to. Other entity types, or no addresses at all, give IPAddress.None.
    /// </summary>
    private IPAddress GetIpAddress(IBusApplicationEndpoint endpoint)
    {
        IPAddress result = IPAddress.None;

        if (endpoint?.NetworkEndpoint?.NetworkEndpointAddresses?.Count > 0)
        {
            IBusNetworkEndpointAddress networkEndpointAddress = endpoint.NetworkEndpoint.NetworkEndpointAddresses[0];
            EEntityType entityType = networkEndpointAddress.EType;

            switch (entityType)
            {
                case EEntityType.BUSIPV4CONFIGURATION:
                    result = GetIpAddress((IBusIpv4Configuration)networkEndpointAddress);
                    break;
                case EEntityType.BUSIPV6CONFIGURATION:
                    result = GetIpAddress((IBusIpv6Configuration)networkEndpointAddress);
                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// An IPv4 address is used only when its source is CONFIGURABLE and it is not flagged as an
    /// any-address. The string is then parsed with IPAddress.Parse, which throws on text it cannot
    /// read.
    /// </summary>
    private static IPAddress GetIpAddress(IBusIpv4Configuration networkEndpointAddress)
    {
        var ipAddress = networkEndpointAddress.Ipv4Address;

        if (!IsUnknownIp(networkEndpointAddress.Ipv4AddressSource, networkEndpointAddress.IsAnyIpv4Address))
        {
            return IPAddress.Parse(ipAddress);
        }

        return IPAddress.None;
    }

    /// <summary>
    /// IPv6 differs from IPv4 only in the accepted source: just SELF_ASSIGNED counts as a known
    /// address.
    /// </summary>
    private static IPAddress GetIpAddress(IBusIpv6Configuration networkEndpointAddress)
    {
        var ipAddress = networkEndpointAddress.Ipv6Address;

        if (!IsUnknownIp(networkEndpointAddress.Ipv6AddressSource, networkEndpointAddress.IsAnyIpv6Address))
        {
            return IPAddress.Parse(ipAddress);
        }

        return IPAddress.None;
    }

    /// <summary>
    /// True when the address is flagged as an any-address, has no source, or has a source other
    /// than the accepted one; callers then fall back to IPAddress.None.
    /// </summary>
    private static bool IsUnknownIp(EIpv4AddressSource? ipvAddressSource, bool? isAnyIp)
    {
        return IsAnyIp(isAnyIp) || ipvAddressSource is null || ipvAddressSource.Value is not EIpv4AddressSource.CONFIGURABLE;
    }

    private static bool IsUnknownIp(EIpv6AddressSource? ipvAddressSource, bool? isAnyIp)
    {
        return IsAnyIp(isAnyIp) || ipvAddressSource is null || ipvAddressSource.Value is not EIpv6AddressSource.SELF_ASSIGNED;
    }

    /// <summary>
    /// A missing any-address flag is taken as false.
    /// </summary>
    private static bool IsAnyIp(bool? isAnyIp)
    {
        return isAnyIp ?? false;
    }

    /// <summary>
    /// Round-trips the frame's own address type through its string form into System.Net.IPAddress
    /// so it can be compared with the configured address.
    /// </summary>
    private IPAddress ConvertIpAddress(IpAddress address)
    {
        return IPAddress.Parse(address.ToString());
    }

    /// <summary>
    /// Convert.ToUInt16 takes the object overload here. A null value gives 0, a double 3.7 rounds
    /// to 4, 70000 or -1 throw OverflowException, a non-numeric string throws FormatException, and
    /// a type without IConvertible throws InvalidCastException; the caught exceptions leave the
    /// result null.
    /// </summary>
    private ushort? ConvertValue<T>(T value)
    {
        ushort? convertedValue = null;

        try
        {
            convertedValue = Convert.ToUInt16(value);
        }
        catch (FormatException)
        {
        }
        catch (InvalidCastException)
        {
        }
        catch (OverflowException)
        {
        }

        return convertedValue;
    }

    /// <summary>
    /// Returns the local or remote service instances of the socket's local address, or null when
    /// the socket has no local address.
    /// </summary>
    private IEnumerable<IBusServiceInstance>? GetServiceCollection(IBusStaticSocketConnection socketConnection, bool useLocalServices)
    {
        IEnumerable<IBusServiceInstance>? serviceInstances;

        if (useLocalServices)
        {
            serviceInstances = socketConnection.LocalAddress?.LocalServiceInstances;
        }
        else
        {
            serviceInstances = socketConnection.LocalAddress?.RemoteServiceInstances;
        }

        return serviceInstances;
    }

    /// <summary>
    /// Offer/stop-offer and subscribe-ack/nack entries search local instances, while
    /// subscribe/stop-subscribe and find entries search remote ones. Unknown keeps the default of
    /// local.
    /// </summary>
    private bool UseLocalServices(ServiceDiscoveryEntryType eventType)
    {
        bool localServices = true;

        if (eventType == ServiceDiscoveryEntryType.SubscribeEventgroupAckAndSubscribeEventgroupNack
            || eventType == ServiceDiscoveryEntryType.OfferServiceAndStopOfferService)
        {
            localServices = true;
        }
        else if (eventType == ServiceDiscoveryEntryType.SubscribeEventgroupAndStopSubscribeEventgroup
                  || eventType == ServiceDiscoveryEntryType.FindService)
        {
            localServices = false;
        }

        return localServices;
    }

    /// <summary>
    /// Maps the discovery message type byte to an entry type: 0x00 find, 0x01 offer, 0x06
    /// subscribe, 0x07 subscribe ack. Any other byte becomes Unknown, which leaves the discovery
    /// predicate null.
    /// </summary>
    private ServiceDiscoveryEntryType GetEventType(byte messageType)
    {
        ServiceDiscoveryEntryType eventType;

        switch (messageType)
        {
            case 0x00:
                eventType = ServiceDiscoveryEntryType.FindService;
                break;
            case 0x01:
                eventType = ServiceDiscoveryEntryType.OfferServiceAndStopOfferService;
                break;
            case 0x06:
                eventType = ServiceDiscoveryEntryType.SubscribeEventgroupAndStopSubscribeEventgroup;
                break;
            case 0x07:
                eventType = ServiceDiscoveryEntryType.SubscribeEventgroupAckAndSubscribeEventgroupNack;
                break;
            default:
                eventType = ServiceDiscoveryEntryType.Unknown;
                break;
        }

        return eventType;
    }

    private Func<IBusStaticSocketConnection, IEthernetFrameIdentifier, bool>? GetFuncForSocketIdentification(MessageType messageType)
    {
        // Requests, with or without a response, are matched on the destination address, every
        // other message type on the source address.
        return messageType == MessageType.Request || messageType == MessageType.RequestNoReturn
                   ? this.LocalAddressMatchesDestination
                   : this.LocalAddressMatchesSource;
    }

    /// <summary>
    /// This function is used to compare "local endpoints" and the description of the frame identifier. For some service discovery messages some
    /// comparisons have to be different.
    /// </summary>
    /// <param name="ethernetFrameIdentifier">Frame identifier the monitored data was observed with.</param>
    /// <returns><code>Func</code> to call for comparing.</returns>
    private Func<IBusStaticSocketConnection, IEthernetFrameIdentifier, bool>? GetFuncForSocketIdentification(IEthernetFrameIdentifier ethernetFrameIdentifier)
    {
        ServiceDiscoveryEntryType eventType = ServiceDiscoveryEntryType.Unknown;
        Func<IBusStaticSocketConnection, IEthernetFrameIdentifier, bool>? funcToCall = null;

        // A null identifier yields a null predicate.
        if (ethernetFrameIdentifier is not null)
        {
            eventType = this.GetEventType(ethernetFrameIdentifier.SomeIpSdIdentifier.ServiceDiscoveryMessageType);

            // Unknown entry types match no case and leave the predicate null, so event group and
            // discovery service lookups return the placeholder for them.
            switch (eventType)
            {
                case ServiceDiscoveryEntryType.SubscribeEventgroupAndStopSubscribeEventgroup:
                    funcToCall = this.LocalAddressMatchesDestination;
                    break;
                case ServiceDiscoveryEntryType.SubscribeEventgroupAckAndSubscribeEventgroupNack:
                case ServiceDiscoveryEntryType.OfferServiceAndStopOfferService:
                    funcToCall = this.LocalAddressMatchesSource;
                    break;
                case ServiceDiscoveryEntryType.FindService:
                    // Find entries accept every socket connection, leaving only the transport
                    // check to filter.
                    funcToCall = (x, y) => true;
                    break;
            }
        }

        return funcToCall;
    }

    /// <summary>
    /// Returns the first channel in cluster order that is an Ethernet channel and either has no
    /// VLAN identifier or one equal to the frame's VLAN ID cast to ushort. A channel without a VLAN
    /// accepts any frame, so channel order decides. For example, with channels [untagged, VLAN 5],
    /// a frame on VLAN 5 gets the untagged channel.
    /// </summary>
    private IBusEthernetChannel? GetMatchingChannel(IBusEthernetCluster? cluster, IEthernetFrameIdentifier ethernetFrameIdentifier)
    {
        return cluster?.Channels?.FirstOrDefault(channel =>
        {
            if (channel is IBusEthernetChannel busEthernetChannel)
            {
                if (busEthernetChannel.Vlan?.VlanIdentifier is not null)
                {
                    return busEthernetChannel.Vlan?.VlanIdentifier == (ushort)ethernetFrameIdentifier.VirtualLanId;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }) as IBusEthernetChannel;
    }

    /// <summary>
    /// Takes the first bus model reference of the description's root group. The result is null when
    /// there is no description, no inner bus data, or the reference is not an Ethernet cluster.
    /// </summary>
    private IBusEthernetCluster? GetCluster()
    {
        return (this.DescriptionContainerPart?.RootGroup.FormatSpecificData.BusData.BusData?.BusModelReferences[0].Reference) as IBusEthernetCluster;
    }
}
