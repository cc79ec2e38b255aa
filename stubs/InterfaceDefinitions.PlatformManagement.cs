// Stand-in for the host application's library torneTec.InterfaceDefinitions.PlatformManagement: platform objects and access.
using System.Collections.Generic;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    public enum ExperimentPlatformAccessScope
    {
        Local,
        Experiment,
        AvailableSupported,
    }

    /// <summary>
    /// Values follow the adapter's numeric casts (FeatureInfoService: 10 and 32 are the CAN and Ethernet PC bus
    /// interfaces, 19 the LIN one, 0/22/26/30/33/35 the platforms that create layouts per bus type).
    /// </summary>
    public enum PfmPlatformType
    {
        Unsupported = 40,
        AutoBox = 0,
        BusTools4dbcEsy = 41,
        BusTools4ethernetEthEsy = 42,
        BusTools4fiberopticLinEsy = 43,
        DS1103 = 44,
        Ds1005Pci = 45,
        Ds1006 = 46,
        Ds58XOE = 47,
        ES3 = 36,
        Fiu = 48,
        LabBox = 49,
        MicroAutoBox = 50,
        MicroAutoBox2 = 19,
        MicroAutoBox3 = 30,
        MicroLabBox = 35,
        Minicar = 26,
        PCBusInterface = 10,
        PCBusInterface3 = 32,
        PaperR5PCI = 11,
        PlugInUnit = 51,
        RtiCan = 52,
        Scalexio = 33,
        ScalexioLabBox = 53,
        ScalexioMioNano = 54,
        ScalexioSimulator = 55,
        ScalexioVirtualCockpit = 56,
        ScalexioVirtualECU = 57,
        ScalexioVirtualECUOnPC = 58,
        Simulator = 22,
        SimulatorPro = 59,
        TORNETEC = 60,
        SCALEXIO = Scalexio,
    }

    public partial interface IExperimentPlatformAccess
    {
        IPlatformObject GetPlatform(string platformName);

        IEnumerable<IPlatformObject> GetPlatforms(ExperimentPlatformAccessScope scope);
    }

    public enum PlatformInformation
    {
        InterfaceConnectionType,
        AssignedBoardName,
        NetworkAddress,
    }

    public enum PfmInterfaceConnectionType
    {
        Local,
        NetConnection,
    }

    public partial interface IPlatformObject
    {
        string PoExperimentName { get; }

        PfmPlatformType ProvidedPlatformType { get; }

        object PoInternalInterfaces { get; }
    }

    public partial interface IPlatformInformation
    {
        object GetPlatformInformation(PlatformInformation information);
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    public enum PfmConnectionState
    {
        Disconnected,
        Connected,
    }

    public enum PlatformStates
    {
        ConnectionState,
        CalibrationState,
        MeasurementState,
    }

    public partial interface IBasePlatform
    {
        object GetPlatformState(PlatformStates state);
    }
}
