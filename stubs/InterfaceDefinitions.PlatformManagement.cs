// Stand-in for the host application's library torneTec.InterfaceDefinitions.PlatformManagement: platform objects and access.
using System.Collections.Generic;
using System.Linq;
using System;

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    using System;
    using System.Collections.Generic;

    [System.Flags]
    public enum ExperimentPlatformAccessScope
    {
        Local = 1,
        Experiment = 2,
        AvailableSupported = 4,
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
        TORNETEC_PLATFORMTYPE_VEOS_LE = 61,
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
        SerialNumber,
        ECUID,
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

    public partial interface IExperimentPlatformAccess
    {
        event EventHandler<ExperimentPlatformAccessEventArgs> PlatformAdded;

        event EventHandler<ExperimentPlatformAccessEventArgs> PlatformRemoving;
    }

    public partial class ExperimentPlatformAccessEventArgs : EventArgs
    {
        public ExperimentPlatformAccessEventArgs(string platformName, ExperimentPlatformAccessScope scope)
        {
            PlatformName = platformName;
            Scope = scope;
        }

        public string PlatformName { get; }

        public ExperimentPlatformAccessScope Scope { get; }
    }

    /// <summary>
    /// The host's platform access: the host's part raises platform added/removing through the Raise methods.
    /// </summary>
    public partial class ExperimentPlatformAccess : IExperimentPlatformAccess
    {
        public event EventHandler<ExperimentPlatformAccessEventArgs> PlatformAdded;

        public event EventHandler<ExperimentPlatformAccessEventArgs> PlatformRemoving;

        /// <summary>The platforms of the experiment; the host's part fills it.</summary>
        public List<IPlatformObject> Platforms { get; } = new List<IPlatformObject>();

        public IEnumerable<IPlatformObject> GetPlatforms(ExperimentPlatformAccessScope scope)
        {
            return Platforms;
        }

        public IPlatformObject GetPlatform(string platformName)
        {
            return Platforms.FirstOrDefault(platform => platform.PoExperimentName == platformName);
        }

        public void RaisePlatformAdded(string platformName, ExperimentPlatformAccessScope scope)
        {
            PlatformAdded?.Invoke(this, new ExperimentPlatformAccessEventArgs(platformName, scope));
        }

        public void RaisePlatformRemoving(string platformName, ExperimentPlatformAccessScope scope)
        {
            PlatformRemoving?.Invoke(this, new ExperimentPlatformAccessEventArgs(platformName, scope));
        }
    }

    public partial interface IConnectionEvents
    {
        event EventHandler PlatformConnected;

        event EventHandler PlatformDisconnected;

        event EventHandler PlatformUnplugged;

        event EventHandler PlatformPlugged;
    }

    public partial interface ICalibrationEvents
    {
        event EventHandler PlatformOnlineCalibrationStarted;

        event EventHandler PlatformOnlineCalibrationStopped;
    }

    public partial interface IPlatformObject
    {
        string PoDisplayName { get; }
    }

    public partial interface IPlatformInformation
    {
        bool HasPlatformInformation(PlatformInformation information);
    }

    public partial interface IPlatformSyncGroupMember
    {
        bool SyncGroupMember { get; }

        bool SyncGroupMaster { get; }

        object getReferenceClock();
    }

    public partial interface IProcessingUnitOwningPlatform
    {
        IEnumerable<IProcessingUnit> ProcessingUnits { get; }
    }

    public partial interface IProcessingUnit
    {
        string IPAddress { get; }

        IRegisterInfo RegisterInfo { get; }

        IEnumerable<IApplicationPart> ApplicationParts { get; }
    }

    public partial interface IRegisterInfo
    {
        string PlatformType { get; }
    }

    public partial interface IApplicationPart
    {
        string Name { get; }
    }

    /// <summary>Raised by a platform that fails to go online.</summary>
    public partial class InterfaceException : System.Exception
    {
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Assignment
{
    public partial interface IPlatformAssignment2
    {
        object AssignedPlatform { get; }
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
