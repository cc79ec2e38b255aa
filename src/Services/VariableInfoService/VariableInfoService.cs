/*
 * Looks up bus navigator variables by their TRC path through VariableDescriptionHelper and reports
 * on the matching variable-description entry: its verbal-table value/name pairs, whether it has a
 * unit text, its element count and whether it is a measurement. For an Ethernet message it finds
 * the block group by the message's adjusted path. For SOME/IP method-out or event-out groups it
 * reads the header ID, then checks the parent and grandparent groups in that order. Each of those
 * groups that references a static socket connection fills the server or client endpoint and the
 * VLAN ID. The constructor registers the instance as IVariableInfoService with a new
 * BusNavigatorServiceProvider.
 */
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.VariableInfoService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.Ethernet;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.ControlDesk.BusDecoder.Formatter.FrameIdentifierBased.SomeIP.VariableFramework;
using IVariable = torneTec.BusNavigator.Data.Model.Features.Interfaces.IVariable;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableInfoService;

public class VariableInfoService : IVariableInfoService
{
    /// <inheritdoc />
    public VariableInfoService()
    {
        var serviceProvider = new BusNavigatorServiceProvider();
        serviceProvider.TryAddService(this, typeof(IVariableInfoService));
    }

    /// <inheritdoc />
    public List<KeyValuePair<double,string>> GetValueNamePairs(IVariable variable)
    {
        // The list is returned empty, never null, when the path does not resolve or when the
        // variable's scaling is not a verbal table.
        List<KeyValuePair<double, string>> valueNamePairs = new();
        var vdVariable_Variable = VariableDescriptionHelper.GetVariableByPath(variable.TrcPath);
        if (vdVariable_Variable?.Scaling is not IVDVerbalTableScaling vdVerbalTableScaling_tableObject)
        {
            return valueNamePairs;
        }

        var verbalTable = vdVerbalTableScaling_tableObject.Table;

        // Each table entry becomes a pair with InValue as the key and OutValue as the name, in
        // table order. Because the result is a list, entries with the same InValue are all kept.
        // Cast requires every table element to be an IVDVerbalTableEntry.
        valueNamePairs.AddRange(verbalTable.Cast<IVDVerbalTableEntry>().Select((entry) => new KeyValuePair<double, string>(entry.InValue, entry.OutValue)));
        return valueNamePairs;
    }

    /// <inheritdoc />
    public IVariableFrameworkAccess CreateVariableFrameworkAccess(IBnObject busNavigatorObject)
    {
        return VariableFrameworkAccess.Create(busNavigatorObject);
    }

    /// <inheritdoc />
    public bool HasTrcUnit(IVariable variable)
    {
        IVDVariable vdVariable_Variable = VariableDescriptionHelper.GetVariableByPath(variable.TrcPath);
        if (vdVariable_Variable?.DisplayInfo != null)
        {
            // UnitSafe is read as dynamic, so the string cast below is bound at run time.
            dynamic unit = vdVariable_Variable.DisplayInfo.UnitSafe;

            if (unit != null)
            {
                // A unit such as "V" gives true, while a null or empty unit gives false.
                return !string.IsNullOrEmpty((string)unit);
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the number of elements. A value block counts its scalars, a measurement array counts
    /// its measurements, and a scalar or measurement counts as 1. An unresolved path, any other
    /// type, or an object that does not implement the interface matching its Type gives 0.
    /// </summary>
    public int GetSizeOfArrayVariable(IVariable variable)
    {
        var vdVariable_Variable = VariableDescriptionHelper.GetVariableByPath(variable.TrcPath);
        if (vdVariable_Variable != null)
        {
            // Both the Type constant and the runtime interface must agree; on a mismatch the case
            // breaks out and the method falls through to return 0.
            switch (vdVariable_Variable.Type)
            {
                case VDVariableTypeConstants.enumVDValueBlock:
                    if (vdVariable_Variable is IVDValueBlock vdValueBlock)
                    {
                        return vdValueBlock.Scalars.Count;
                    }

                    break;
                case VDVariableTypeConstants.enumVDMeasurementArray:
                    if (vdVariable_Variable is IVDMeasurementArray vdMeasurementArray)
                    {
                        return vdMeasurementArray.Measurements.Count;
                    }

                    break;
                case VDVariableTypeConstants.enumVDScalar:
                    if (vdVariable_Variable is IVDScalar)
                    {
                        return 1;
                    }

                    break;
                case VDVariableTypeConstants.enumVDMeasurement:
                    if (vdVariable_Variable is IVDMeasurement)
                    {
                        return 1;
                    }
                    break;
            }
        }

        return 0;
    }

    /// <inheritdoc />
    public bool IsMeasurement(IVariable variable)
    {
        IVDVariable vdVariable_Variable = VariableDescriptionHelper.GetVariableByPath(variable.TrcPath);
        // For an unresolved path, the null-conditional compares null with the enum value and gives
        // false.
        return vdVariable_Variable?.Type == VDVariableTypeConstants.enumVDMeasurement;
    }

    public IEthernetSocketConnectionDetails GetEthernetSocketConnectionDetails(IEthernetMessage ethernetMessage)
    {
        return GetEthernetSocketConnectionDetailsVf(ethernetMessage);
    }


    /// <summary>
    /// Retrieves socket connection details for a given Ethernet message's group semantic.
    /// </summary>
    /// <remarks>
    /// This method locates the block group associated with the specified Ethernet message and,
    /// for SOME/IP method or event output groups, determines the socket connection details.
    /// 
    /// **Key Processing Steps:**
    /// 
    /// **Group location:** The method locates the block group using the adjusted TRC path of the Ethernet message.
    /// 
    /// **Header ID extraction:** Retrieves the Header ID from the block group's bus model reference.
    /// 
    /// **Hierarchical navigation:** Evaluates the bus data of the parent and the grandparent group
    /// for static socket connections.
    /// 
    /// **Semantic-based assignment:** Based on the group semantic (Client or Server), populates either
    /// Server or Client details with network member information.
    /// 
    /// **VLAN configuration:** Extracts the VLAN identifier if a VLAN configuration is present.
    /// </remarks>
    /// <param name="ethernetMessage">The Ethernet message for which to retrieve connection details.</param>
    /// <returns>An <see cref="IEthernetSocketConnectionDetails"/> object containing the server/client details, VLAN ID, and header ID.</returns>
    private IEthernetSocketConnectionDetails GetEthernetSocketConnectionDetailsVf(IEthernetMessage ethernetMessage)
    {
        // This object is returned even when no group is found or the semantic does not match, and
        // its fields are then left at their defaults.
        var ethernetSocketConnectionDetails = new EthernetSocketConnectionDetails();

        // The message's UniquePath is adjusted before lookup, because the block group is found by
        // TRC path rather than by the raw unique path.
        if (VariableDescriptionHelperVf.TryGetBlockGroupByPath(ConfigurationHelper.AdjustTRCPath(ethernetMessage.UniquePath,ethernetMessage), out IGroup blockGroup))
        {
            if (blockGroup.FormatSpecificData?.BusData?.Semantic == GroupSemantic.GROUPSEMANTIC_ETHERNET_SOMEIP_METHOD_OUT
                || blockGroup.FormatSpecificData?.BusData?.Semantic == GroupSemantic.GROUPSEMANTIC_ETHERNET_SOMEIP_EVENT_OUT)
            {
                // Single requires exactly one bus model reference on the group. HeaderId becomes
                // its decimal text, or "none" when the identifier has no value.
                var busModelReference = blockGroup.FormatSpecificData?.BusData.BusData.BusModelReferences.Single();

                if (busModelReference.Reference is IBusSocketConnectionIpduIdentifier busSocketConnection)
                {
                    ethernetSocketConnectionDetails.HeaderId = busSocketConnection.HeaderId.HasValue ? busSocketConnection.HeaderId.Value.ToString() : "none";
                }

                // Level 4 is the parent group and level 5 the grandparent. Both are processed in
                // turn, so a VLAN ID found at level 5 overwrites one found at level 4, while
                // Server and Client are filled by whichever level carries that semantic.
                var busGroupData_Level4 = blockGroup.ParentGroup.FormatSpecificData.BusData;

                DetermineVlanIdAndDetermineSocket(busGroupData_Level4, ref ethernetSocketConnectionDetails);

                var busGroupData_Level5 = blockGroup.ParentGroup.ParentGroup.FormatSpecificData.BusData;

                DetermineVlanIdAndDetermineSocket(busGroupData_Level5, ref ethernetSocketConnectionDetails);
            }
        }

        return ethernetSocketConnectionDetails;
    }


    /// <summary>
    /// Only a static socket connection reference is used. A server semantic reads LocalAddress and
    /// also sets TransportLayer; a client semantic reads RemoteAddress and leaves TransportLayer
    /// untouched. Any other semantic sets just the VLAN ID.
    /// </summary>
    private void DetermineVlanIdAndDetermineSocket(IBusGroupData busGroupData, ref EthernetSocketConnectionDetails ethernetSocketConnectionDetails)
    {
        if (busGroupData.BusData.BusModelReferences.Single().Reference is IBusStaticSocketConnection busStaticSocketConnection)
        {
            switch (busGroupData.Semantic)
            {
                case GroupSemantic.GROUPSEMANTIC_SOCKET_CONNECTION_SERVER:
                    DetermineNetworkNodeMemberInformation(busGroupData.Semantic, busStaticSocketConnection.LocalAddress, ref ethernetSocketConnectionDetails);
                    ethernetSocketConnectionDetails.TransportLayer = DetermineTransportLayer(busStaticSocketConnection.LocalAddress);
                    break;
                case GroupSemantic.GROUPSEMANTIC_SOCKET_CONNECTION_CLIENT:
                    DetermineNetworkNodeMemberInformation(busGroupData.Semantic, busStaticSocketConnection.RemoteAddress, ref ethernetSocketConnectionDetails);
                    break;
            }

            // VLAN Id
            var vlan = busStaticSocketConnection.EthernetChannel.Vlan;
            // For example, a VLAN identifier of 5 gives "5"; a missing VLAN or identifier gives
            // "none".
            var vLanIdentifier = vlan != null && vlan.VlanIdentifier.HasValue
                ? vlan.VlanIdentifier.ToString()
                : "none";
            ethernetSocketConnectionDetails.VLanId = vLanIdentifier;
        }
    }

    private void DetermineNetworkNodeMemberInformation(GroupSemantic socketSemantic, IBusApplicationEndpoint busApplicationEndpoint, ref EthernetSocketConnectionDetails details)
    {
        NetworkMember networkMember = new();
        // Single requires the endpoint to have exactly one address. An address that is neither
        // IPv4 nor IPv6 leaves IpAddress and IpVersion unset, but the port is still filled.
        var busNetworkEndpointAddress = busApplicationEndpoint.NetworkEndpoint.NetworkEndpointAddresses.Single();

        switch (busNetworkEndpointAddress)
        {
            case IBusIpv4Configuration ipv4:
                networkMember.IpAddress = ipv4.Ipv4Address;
                networkMember.IpVersion="IPv4";
                break;
            case IBusIpv6Configuration ipv6:
                networkMember.IpAddress = ipv6.Ipv6Address;
                networkMember.IpVersion="IPv6";
                break;

        }
        networkMember.Port = DetermineNetworkNodePort(busApplicationEndpoint);

        // The semantic decides which slot receives the member; any semantic other than server or
        // client discards it.
        switch (socketSemantic)
        {
            case GroupSemantic.GROUPSEMANTIC_SOCKET_CONNECTION_SERVER:
                details.Server = networkMember;
                break;
            case GroupSemantic.GROUPSEMANTIC_SOCKET_CONNECTION_CLIENT:
                details.Client = networkMember;
                break;
        }
    }


    /// <summary>
    /// A TCP or UDP port such as 30490 becomes "30490". A TCP or UDP configuration without a port
    /// number gives null, while any other transport protocol gives "none".
    /// </summary>
    private string DetermineNetworkNodePort(IBusApplicationEndpoint busApplicationEndpoint)
    {
        switch (busApplicationEndpoint.TransportProtocolConfiguration)
        {
            case IBusTcpTp busTcpTp:
                var portNumber1 = busTcpTp.TpPort.PortNumber;
                return portNumber1 == null ? null : portNumber1.ToString();
            case IBusUdpTp busUdpTp:
                var portNumber2 = busUdpTp.TpPort.PortNumber;
                return portNumber2 == null ? null : portNumber2.ToString();
            default:
                return "none";
        }
    }

    /// <summary>
    /// Maps the endpoint's transport protocol to "TCP", "UDP" or "none". It is called only for
    /// server-side local addresses.
    /// </summary>
    private string DetermineTransportLayer(IBusApplicationEndpoint busApplicationEndpoint)
    {
        switch (busApplicationEndpoint.TransportProtocolConfiguration)
        {
            case IBusTcpTp busTcpTp:
                return "TCP";
            case IBusUdpTp busUdpTp:
                return "UDP";
            default:
                return "none";
        }
    }
}
