// Stand-in for the host application's library torneTec.BusNavigator.Data.Model: the bus data model's enums and interfaces.
using System.Collections.Generic;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;

namespace torneTec.BusNavigator.Data.Model.Base.Interfaces
{
    public partial interface IBnUniqueIdentifier
    {
        string UniqueObjectIdentifier { get; set; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Enums
{
}

namespace torneTec.BusNavigator.Data.Model.Configuration.Interfaces
{
    public partial interface IBusConfigurations
    {
        event torneTec.BusNavigator.Services.ConfigurationService.ConfigurationEventHandler ConfigurationAdded;

        event torneTec.BusNavigator.Services.ConfigurationService.ConfigurationEventHandler ConfigurationRemoved;

        void Add(Features.Interfaces.IBusConfiguration configuration);

        void Remove(Features.Interfaces.IBusConfiguration configuration);

        Features.Interfaces.IBusConfiguration Item(int index);

        int Count { get; }
    }

    public partial interface IBusNavigator
    {
        IBusConfigurations Configurations { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Features.Interfaces
{
    public partial interface IBusConfiguration
    {
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Enums
{
    /// <summary>The src spells the directions Rx/Tx and Receive/Transmit; they mean the same.</summary>
    public enum Direction
    {
        None,
        Rx,
        Tx,
        RxTx,
        Receive = Rx,
        Transmit = Tx,
    }
}

namespace torneTec.BusNavigator.Data.Model.Configuration.Interfaces
{
    public partial interface IProcessor
    {
    }
}

namespace torneTec.BusNavigator.Data.Model.Base.Interfaces
{
    public partial interface IBnObject
    {
        IBnObject Parent { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Enums
{
    public enum BusType
    {
        Can,
        CAN = Can,
        CanFd,
        FlexRay,
        Lin,
        LIN = Lin,
        Ethernet,
        Eth = Ethernet,
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager
{
    public partial interface IBmPhysicalSignal : torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject
    {
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Interfaces.Ethernet
{
    public partial interface IEthernetMessage : torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject
    {
        string UniquePath { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Configuration.Interfaces
{
    public partial interface IProcessor : torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject
    {
        string PlatformName { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Extensions
{
    using torneTec.BusNavigator.Data.Model.Base.Interfaces;

    public static partial class BnObjectExtensions
    {
        /// <summary>
        /// The nearest object of type T, starting with the object itself and walking up its parents.
        /// </summary>
        public static T GetParent<T>(this IBnObject bnObject) where T : class
        {
            for (IBnObject current = bnObject; current != null; current = current.Parent)
            {
                if (current is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }
}

namespace torneTec.BusNavigator.Data.Model.Features.Interfaces
{
    using torneTec.BusNavigator.Data.Model.Base.Interfaces;
    using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;

    public partial interface IBusConfiguration : IBnObject
    {
        torneTec.BusNavigator.Business.Enums.SystemType SystemType { get; }

        object Platform { get; }

        IEnumerable<IProcessor> Processors { get; }

        bool GetRTICANMMVersion(out int major, out int minor, out int patch, out int build);

        bool GetRTILINMMVersion(out int major, out int minor, out int patch, out int build);
    }

    public partial interface IMonitoringConfigurationProvider
    {
        IBnObject GetBusObject();
    }

    public partial interface IVariable
    {
        string TrcPath { get; }

        string DeviceName { get; }

        string UniqueVariableName { get; }

        string RasterName { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Base.Interfaces
{
    public partial interface IBnObject
    {
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Enums
{
}

namespace torneTec.BusNavigator.Data.Model.Extensions
{
    public static partial class BnObjectExtensions
    {
    }
}

namespace torneTec.BusNavigator.Data.Model.Features.Interfaces
{
    public partial interface IBusConfiguration
    {
    }

    public partial interface IMonitoringConfigurationProvider
    {
    }
}

namespace torneTec.BusNavigator.Data.Model.Base.Interfaces
{
    public partial interface IBnObject
    {
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Enums
{
    public enum ProtocolType
    {
        Can,
        Lin,
        FlexRay,
        Ethernet,
        Standard,
        SomeIp,
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager
{
    public partial interface IBmIdentifier
    {
    }
}

namespace torneTec.BusNavigator.Data.Model.Configuration.Interfaces
{
    public partial interface IHardware
    {
        BusType BusType { get; }

        IBlocksetVersion BlocksetVersion { get; }
    }

    public partial interface IBlocksetVersion
    {
        int MajorVersion { get; }

        int MinorVersion { get; }

        int SubMinorVersion { get; }
    }

    public partial interface IProcessor
    {
        IEnumerable<IHardware> Hardwares { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Extensions
{
    public static partial class BnObjectExtensions
    {

        public static bool IsBelowBusManagerController(this IBnObject obj)
        {
            return obj.GetParent<IBmIdentifier>() != null;
        }

        public static bool IsBelowFilterOfBusManagerController(this IBnObject obj)
        {
            return obj.GetParent<IMonitoringFilter>() is IBnObject filter && filter.IsBelowBusManagerController();
        }

        /// <summary>
        /// The bus type of the hardware the object is or sits below.
        /// </summary>
        public static BusType GetBusType(this IBnObject obj)
        {
            return (obj as IHardware ?? obj.GetParent<IHardware>())?.BusType ?? default(BusType);
        }
    }
}

namespace torneTec.BusNavigator.Data.Model.Features.Interfaces
{
    public partial interface IBusConfiguration
    {

    }

    public partial interface ILoggerSupport
    {
    }

    public partial interface IMonitoringFilterSupport
    {
    }

    public partial interface IMonitorSupport
    {
    }

    public partial interface IReplaySupport
    {
    }
}

namespace torneTec.BusNavigator.Data.Model.UserObjects
{
    public enum Feature
    {
        Monitoring,
        Logging,
        Replay,
        Filter,
        Layout,
    }

    public enum UserObjectOperation
    {
        Add,
        Edit,
        Delete,
        Start,
        Monitor,
    }
}

namespace torneTec.BusNavigator.Data.Model.UserObjects.Interfaces
{
    public partial interface IMonitoringFilter
    {
        ProtocolType ProtocolType { get; }
    }
}
