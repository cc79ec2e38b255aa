// Stand-in for the host application's library torneTec.InterfaceDefinitions.PlatformManagement: platform objects and types.

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    /// <summary>
    /// Values follow the adapter's numeric casts (FeatureInfoService: 10 and 32 are the CAN and Ethernet PC bus
    /// interfaces, 19 the LIN one, 0/22/26/30/33/35 the platforms that create layouts per bus type).
    /// </summary>
    public enum PfmPlatformType
    {
        AutoBox = 0,
        PCBusInterface = 10,
        PaperR5PCI = 11,
        MicroAutoBox2 = 19,
        Simulator = 22,
        Minicar = 26,
        MicroAutoBox3 = 30,
        PCBusInterface3 = 32,
        SCALEXIO = 33,
        MicroLabBox = 35,
        ES3 = 36,
    }

    public partial interface IPlatformObject
    {
        PfmPlatformType ProvidedPlatformType { get; }
    }
}
