// Stand-in for the host application's library torneTec.PlatformManagement, torneTec.PlatformObjects and torneTec.Common.PlatformServices: platform states and names.
namespace torneTec.Common.PlatformServices
{
    public partial interface IPlatformNameProvider
    {
        string GetPlatformDisplayName(string platformName);
    }
}

namespace torneTec.PlatformManagement.Automation
{
    public enum MeasurementState
    {
        Stopped,
        Running,
    }

    public enum PlatformCalibrationState
    {
        Offline,
        Online,
    }
}

namespace torneTec.PlatformObjects.Common
{
    public partial interface IBasePlatform
    {
        object GetPlatformState(torneTec.InterfaceDefinitions.PlatformManagement.PlatformStates state);
    }

    public partial interface IPlatformInformation
    {
        object GetPlatformInformation(torneTec.InterfaceDefinitions.PlatformManagement.PlatformInformation information);
    }
}
