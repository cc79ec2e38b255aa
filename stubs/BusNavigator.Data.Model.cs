// Stand-in for the host application's library torneTec.BusNavigator.Data.Model: the bus configuration object model.
using System.Collections.Generic;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;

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
        CAN,
        LIN,
        FlexRay,
        Eth,
        CanFd,
        Can = CAN,
        Ethernet = Eth,
    }

    public enum ProtocolType
    {
        Can,
        Lin,
        FlexRay,
        Ethernet,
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
        /// <summary>
        /// The nearest ancestor of <paramref name="obj"/> that is a <typeparamref name="T"/>, or null.
        /// </summary>
        public static T GetParent<T>(this IBnObject obj) where T : class
        {
            for (IBnObject parent = obj?.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is T found)
                {
                    return found;
                }
            }
            return null;
        }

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
        object Platform { get; }

        IEnumerable<IProcessor> Processors { get; }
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
