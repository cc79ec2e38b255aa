// Stand-in for the host application's library torneTec.InterfaceDefinitions: platform management and hardware interface definitions.
using System.Collections.Generic;

namespace torneTec.InterfaceDefinitions.CDNGPlatformManagement.HardwareInterface
{
    public enum ProtocolType
    {
        Can,
        Lin,
        Ethernet,
    }

    public enum DataLinkLayerType
    {
        Ethernet,
        Internal,
        VLAN,
    }

    public partial interface IHardwareInterface
    {
        ProtocolType Protocol { get; }
    }

    public partial interface IEthernetHardwareInterface : IHardwareInterface
    {
        IList<DataLinkLayerType> SupportedDataLinkLayerTypes { get; }
    }

    public partial interface IHardwareInterfaceProvider
    {
        IList<IHardwareInterface> SelectedInterfaces { get; }
    }
}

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

    public enum ExperimentPlatformAccessScope
    {
        AvailableSupported,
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
        Local,
        NetConnection,
    }

    public partial interface IPlatformObject
    {
        PfmPlatformType ProvidedPlatformType { get; }

        string PoExperimentName { get; }

        object PoInternalInterfaces { get; }
    }

    public partial interface IExperimentPlatformAccess
    {
        IEnumerable<IPlatformObject> GetPlatforms(ExperimentPlatformAccessScope scope);

        IPlatformObject GetPlatform(string platformName);
    }

    public partial interface IPlatformInformation
    {
        object GetPlatformInformation(PlatformInformation information);
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    public partial interface IBasePlatform
    {
        object GetPlatformState(PlatformStates state);
    }

    public partial interface ISimulationTimeGroupProvider
    {
        void GetSyncGroupByContainingPlatform(string platformName, out string syncGroupPlatformId);
    }
}
