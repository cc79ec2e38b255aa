namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.LDF;

using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;

/// <summary>
/// The LDF platform follows connect and disconnect events, unlike SP and Scalexio, which follow
/// calibration state.
/// </summary>
public class BnExperimentLDFPlatform : BnPlatformBase, IInternalExperimentPlatform
{
    /// <summary>
    /// Constructor with initial member variables.
    /// </summary>
    /// <param name="experiment">The experiment this platform belongs to.</param>
    /// <param name="platformName">The name of the platform.</param>
    /// <param name="systemType">The type of the system.</param>
    public BnExperimentLDFPlatform(BnExperiment experiment, string platformName, torneTec.BusNavigator.Business.Enums.SystemType systemType)
        : base(experiment, platformName, systemType, null)
    {
    }

    /// <summary>
    /// Connects to the platform and registers to the ConnectionEvents.
    /// </summary>
    public override void Connect()
    {
        ((IConnectionEvents)PlatformManagementHelper.GetPlatformByName(this.Name)).PlatformConnected += OnPlatformConnected;
        ((IConnectionEvents)PlatformManagementHelper.GetPlatformByName(this.Name)).PlatformDisconnected += OnPlatformDisconnected;

        // Handlers are attached before base.Connect runs.
        base.Connect();
    }

    /// <summary>
    /// Disconnects to the platform and unregisters to the ConnectionEvents.
    /// </summary>
    public override void Disconnect()
    {
        ((IConnectionEvents)PlatformManagementHelper.GetPlatformByName(this.Name)).PlatformConnected -= OnPlatformConnected;
        ((IConnectionEvents)PlatformManagementHelper.GetPlatformByName(this.Name)).PlatformDisconnected -= OnPlatformDisconnected;

        // The removal needs the same platform instance that the handlers were attached to.
        base.Disconnect();
    }
}
