// Stand-in for the host application's library torneTec.BusNavigator.Business.Enums: business enums.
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
        VEOS,
        VSM,
        VCOM,
        VESC,
    }

    public enum DialogResultCode
    {
        None,
    }
}
