namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.Scalexio;

using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;

/// <summary>
/// Like the SP platform, this one reacts to online calibration start and stop, not to connection
/// events.
/// </summary>
public class BnExperimentScalexioPlatform : BnPlatformBase, IInternalExperimentPlatform
{
    /// <summary>
    /// Constructor with initial member variables.
    /// </summary>
    /// <param name="experiment">The experiment this platform belongs to.</param>
    /// <param name="platformName">The name of the platform.</param>
    /// <param name="systemType">The type of the system.</param>
    public BnExperimentScalexioPlatform(BnExperiment experiment, string platformName, torneTec.BusNavigator.Business.Enums.SystemType systemType)
        : base(experiment, platformName, systemType, null)
    {
    }

    /// <summary>
    /// Connects to the platform and registers to the relevant events.
    /// </summary>
    public override void Connect()
    {
        ((ICalibrationEvents)PlatformManagementHelper.GetPlatformByName(this.Name)).PlatformOnlineCalibrationStarted += OnPlatformWentOnline;
        ((ICalibrationEvents)PlatformManagementHelper.GetPlatformByName(this.Name)).PlatformOnlineCalibrationStopped += OnPlatformWentOffline;

        // Handlers are attached before base.Connect runs, so any event raised during it is
        // handled.
        base.Connect();
    }

    /// <summary>
    /// Disconnects to the platform and unregisters to the relevant events.
    /// </summary>
    public override void Disconnect()
    {
        ((ICalibrationEvents)PlatformManagementHelper.GetPlatformByName(this.Name)).PlatformOnlineCalibrationStarted -= OnPlatformWentOnline;
        ((ICalibrationEvents)PlatformManagementHelper.GetPlatformByName(this.Name)).PlatformOnlineCalibrationStopped -= OnPlatformWentOffline;

        // Each Disconnect must pair with an earlier Connect, or the removal has nothing to undo.
        base.Disconnect();
    }
}
