// Stand-in for the host application's library torneTec.BusNavigator.Business: the business enums.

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

    public enum SystemType
    {
        Undefined,
        Platform,
        Device,
        Adapter,
        Simulator,
        DBC,
        LIN,
        Ethernet,
        Scalexio,
        SimulatorPro,
        MicroAutoBox,
        VEOS,
        VSM,
        VCOM,
        VESC,
        FlexRay,
        Autosar,
        Unknown = Undefined,
        CAN = DBC,
        LDF = LIN,
        SP = SimulatorPro,
        SyncAndPlay = SimulatorPro,
    }

    public enum TimeAxis
    {
        Relative,
        Absolut,
    }
}
