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

    public enum PfmPlatformType
    {
        Unsupported,
        AutoBox,
        BusTools4dbcEsy,
        BusTools4ethernetEthEsy,
        BusTools4fiberopticLinEsy,
        DS1103,
        Ds1005Pci,
        Ds1006,
        Ds58XOE,
        ES3,
        Fiu,
        LabBox,
        MicroAutoBox,
        MicroAutoBox2,
        MicroAutoBox3,
        MicroLabBox,
        Minicar,
        PCBusInterface,
        PCBusInterface3,
        PaperR5PCI,
        PlugInUnit,
        RtiCan,
        Scalexio,
        SCALEXIO = Scalexio,
        ScalexioLabBox,
        ScalexioMioNano,
        ScalexioSimulator,
        ScalexioVirtualCockpit,
        ScalexioVirtualECU,
        ScalexioVirtualECUOnPC,
        Simulator,
        SimulatorPro,
        TORNETEC,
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
        NetConnection,
    }

    public partial interface IPlatformObject
    {
        string PoExperimentName { get; }
        PfmPlatformType ProvidedPlatformType { get; }
        object PoInternalInterfaces { get; }
    }

    public partial interface IPlatformGroup
    {
        IEnumerable<IPlatformObject> GetChildren();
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
