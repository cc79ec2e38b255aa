// Stand-in for the host application's library torneTec.InterfaceDefinitions: platform objects and platform access.
using System.Collections.Generic;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    public enum PfmPlatformType
    {
        Unsupported,
        SimulatorPro,
        BusTools4dbcEsy,
        BusTools4fiberopticLinEsy,
        BusTools4ethernetEthEsy,
        Scalexio,
        ScalexioSimulator,
        ScalexioVirtualECU,
        ScalexioVirtualECUOnPC,
        ScalexioVirtualCockpit,
    }

    public enum PlatformStates
    {
        ConnectionState,
        CalibrationState,
        MeasurementState,
    }

    public enum PfmConnectionState
    {
        Disconnected,
        Connected,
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
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    public enum ExperimentPlatformAccessScope
    {
        Local,
        Experiment,
        AvailableSupported,
    }

    public partial interface IExperimentPlatformAccess
    {
        IEnumerable<torneTec.InterfaceDefinitions.PlatformManagement.IPlatformObject> GetPlatforms(ExperimentPlatformAccessScope scope);
        torneTec.InterfaceDefinitions.PlatformManagement.IPlatformObject GetPlatform(string platformName);
    }

    public partial interface ISimulationTimeGroupProvider
    {
        void GetSyncGroupByContainingPlatform(string platformName, out string syncGroupPlatformId);
    }
}
