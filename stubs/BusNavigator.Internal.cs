// Stand-in for the host application's library torneTec.BusNavigator.Internal: system types and monitoring view settings.
namespace torneTec.BusNavigator.Internal
{
    public enum SystemType
    {
        Unknown,
        PRODDSK,
    }
}

namespace torneTec.BusNavigator.Internal.MonitoringViewSettings
{
    public enum VisualType
    {
        Dec,
        Hex,
    }
}
