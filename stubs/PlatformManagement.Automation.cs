// Stand-in for the host application's library torneTec.PlatformManagement.Automation: platform state enums.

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
