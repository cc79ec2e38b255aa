// Stand-in for the host application's library torneTec.BusNavigator.Business.Enums: the business layer's enums.

namespace torneTec.BusNavigator.Business.Enums
{
}

namespace torneTec.BusNavigator.Business.Enums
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
        MicroAutoBox,
    }
}

namespace torneTec.BusNavigator.Business.Enums
{
    public enum DialogResultCode
    {
        None,
        OK,
        Yes,
        No,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Help,
    }
}
