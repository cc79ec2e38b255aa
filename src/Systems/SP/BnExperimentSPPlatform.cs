namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.SP;

using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;

/// <summary>
/// This platform follows online calibration start and stop rather than the connection events.
/// </summary>
public class BnExperimentSPPlatform : BnPlatformBase, IInternalExperimentPlatform
{
    /// <summary>
    /// Constructor with initial member variables.
    /// </summary>
    /// <param name="experiment">The experiment this platform belongs to.</param>
    /// <param name="platformName">The name of the platform.</param>
    /// <param name="systemType">The type of the system.</param>
    public BnExperimentSPPlatform(BnExperiment experiment, string platformName, torneTec.BusNavigator.Business.Enums.SystemType systemType)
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

        // Handlers are attached before base.Connect runs, so any state change raised during it is
        // already seen.
        base.Connect();
    }

    /// <summary>
    /// Disconnects to the platform and unregisters to the relevant events.
    /// </summary>
    public override void Disconnect()
    {
        ((ICalibrationEvents)PlatformManagementHelper.GetPlatformByName(this.Name)).PlatformOnlineCalibrationStarted -= OnPlatformWentOnline;
        ((ICalibrationEvents)PlatformManagementHelper.GetPlatformByName(this.Name)).PlatformOnlineCalibrationStopped -= OnPlatformWentOffline;

        // The platform is looked up again by name, so it must still be registered when Disconnect
        // is called.
        base.Disconnect();
    }
}
