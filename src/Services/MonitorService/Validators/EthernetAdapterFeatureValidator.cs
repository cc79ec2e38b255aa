/*
 * Works out which Ethernet frame type a monitor's or logger's bus setup supports and wraps it in
 * adapter capabilities that are cached per instance. The frame type is read from the user object's
 * parent bus configuration: only a simulator whose platform exposes exactly one selected Ethernet
 * interface with exactly one supported data link layer type yields a frame type; any other case
 * yields None. GetAdapterCapabilities builds the capabilities on first use or when forced, and
 * Dispose clears both references.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Validators;

using System;
using BusNavigator.BusNavigatorCommonTypes.Data;
using BusNavigator.BusNavigatorCommonTypes.Ethernet;
using torneTec.BusNavigatorBusNavigatorCommonTypes.Services.MonitorService.Validators;
using BusNavigator.Data.Model.Extensions;
using BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.InterfaceDefinitions.CDNGPlatformManagement.HardwareInterface;

/// <summary>
/// Ethernet adapter feature validator implementation
/// </summary>
internal class EthernetAdapterFeatureValidator : IEthernetAdapterFeatureValidator, IDisposable
{
    #region Private Members

    /// <summary>
    /// Set once by either constructor and used as the starting point for the parent lookup.
    /// </summary>
    private IUserObject userObject;
    /// <summary>
    /// Cache filled by GetAdapterCapabilities; null until its first call.
    /// </summary>
    private IEthernetAdapterCapabilities ethernetAdapterCapabilities;

    #endregion Private Members

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="monitor">Monitor</param>
    public EthernetAdapterFeatureValidator(IMonitor monitor)
    {
        this.userObject = monitor;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="logger">logger</param>
    public EthernetAdapterFeatureValidator(ILogging logger)
    {
        this.userObject = logger;
    }

    /// <summary>
    /// Gets the ethernet adapter capabilities
    /// </summary>
    /// <param name="forceUpdate">If true, the capabilities are retrieved from the bus navigator scripting layer again</param>
    /// <returns>Ethernet adapter capabilities</returns>
    public IEthernetAdapterCapabilities GetAdapterCapabilities(bool forceUpdate)
    {
        // A cached result is returned unchanged unless forceUpdate is true, so a changed bus
        // configuration is only seen after a forced update.
        if (this.ethernetAdapterCapabilities == null || forceUpdate)
        {
            this.ethernetAdapterCapabilities = new EthernetAdapterCapabilities(GetFrameTypes(this.userObject));
        }

        return this.ethernetAdapterCapabilities;
    }

    private static EthernetApiFrameType GetFrameTypes(IUserObject userObject)
    {
        // Every check below must pass to get a frame type; a missing parent or a non-simulator
        // system returns None.
        var busConfiguration = userObject.GetParent<torneTec.BusNavigator.Data.Model.Features.Interfaces.IBusConfiguration>();
        if (busConfiguration != null && busConfiguration.SystemType == Business.Enums.SystemType.Simulator)
        {
            var hwIfProvider = busConfiguration.Platform as IHardwareInterfaceProvider;
            // Exactly one selected interface is required; zero, several or a null list all return
            // None.
            if (hwIfProvider != null && hwIfProvider.SelectedInterfaces?.Count == 1)
            {
                var selectedInterface = hwIfProvider.SelectedInterfaces[0];
                if (selectedInterface != null && selectedInterface.Protocol == ProtocolType.Ethernet)
                {
                    if (selectedInterface is IEthernetHardwareInterface ethernetHardwareInterface)
                    {
                        // An InvalidOperationException while reading the supported types is
                        // treated as having none, and the method returns None.
                        try
                        {
                            // With exactly one data link layer type it maps directly, e.g. a
                            // single VLAN entry gives UnSwitchedEthernetVlan; two entries, or a
                            // type not listed, give None.
                            if (ethernetHardwareInterface.SupportedDataLinkLayerTypes?.Count == 1)
                            {
                                switch (ethernetHardwareInterface.SupportedDataLinkLayerTypes[0])
                                {
                                    case DataLinkLayerType.Ethernet:
                                        return EthernetApiFrameType.UnSwitchedEthernet;
                                    case DataLinkLayerType.Internal:
                                        return EthernetApiFrameType.SwitchedEthernet;
                                    case DataLinkLayerType.VLAN:
                                        return EthernetApiFrameType.UnSwitchedEthernetVlan;
                                }
                            }
                        }
                        catch (InvalidOperationException)
                        {
                            // no supported data link layer types.
                        }
                    }
                }
            }
        }

        return EthernetApiFrameType.None;
    }

    /// <summary>
    /// Releases all resources
    /// </summary>
    public void Dispose()
    {
        // Dispose only drops the two references.
        this.userObject = null;
        this.ethernetAdapterCapabilities = null;
    }

    #endregion Constructor
}
