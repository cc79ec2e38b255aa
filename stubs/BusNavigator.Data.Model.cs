// Stand-in for the host application's library torneTec.BusNavigator.Data.Model: the bus data model's enums and interfaces.
using System.Collections.Generic;

namespace torneTec.BusNavigator.Data.Model.Base.Interfaces
{
    public partial interface IBnUniqueIdentifier
    {
        string UniqueObjectIdentifier { get; set; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Enums
{
    public enum ProtocolType
    {
        Standard,
        Can,
        SomeIp,
    }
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
