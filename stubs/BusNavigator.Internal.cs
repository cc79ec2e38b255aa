// Stand-in for the host application's library torneTec.BusNavigator.Internal: the bus navigator's internal enums.
namespace torneTec.BusNavigator.Internal
{
    public enum SystemType
    {
        Undefined,
        Unknown = Undefined,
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
}
