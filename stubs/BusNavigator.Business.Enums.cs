// Stand-in for the host application's library torneTec.BusNavigator.Business.Enums: the bus navigator's business enums.
namespace torneTec.BusNavigator.Business.Enums
{
    public enum SystemType
    {
        Undefined,
        Unknown = Undefined,
        Platform,
        Device,
        Adapter,
        Simulator,
        DBC,
        CAN = DBC,
        LIN,
        LDF = LIN,
        Ethernet,
        Scalexio,
        SimulatorPro,
        SP = SimulatorPro,
        SyncAndPlay = SimulatorPro,
    }

    public enum TimeAxis
    {
        Relative,
        Absolut,
    }
}

namespace torneTec.BusNavigator.Business.Enums
{
    public enum DialogResultCode
    {
        Ok,
    }
}
