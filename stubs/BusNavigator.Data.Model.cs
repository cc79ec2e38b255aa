// Stand-in for the host application's library torneTec.BusNavigator.Data.Model: the bus data model's objects, enums and extension methods.
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.Internal;

namespace torneTec.BusNavigator.Data.Model.Base.Interfaces
{
    /// <summary>A node of the bus data model; the stand-in's parent walk follows Parent.</summary>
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
        Can = CAN,
        LIN,
        Lin = LIN,
        FlexRay,
        CanFd,
        Ethernet,
        Eth = Ethernet,
    }

    public enum Direction
    {
        Rx,
        Tx,
        DontCare,
    }

    public enum MessageFormat
    {
        DontCare,
        Unknown,
        CAN_Standard,
        CAN_Extended,
        CAN_Standard_FD,
        CAN_Standard_FD_BRS,
        CAN_Extended_FD,
        CAN_Extended_FD_BRS,
    }

    public enum ProtocolType
    {
        CAN,
        ProtocolPackageFlexRay,
        K2DPackageCAN,
        PDU,
        Ethernet,
        Asc,
        Csv,
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Interfaces
{
    public partial interface IController : IBnObject
    {
        BusType BusType { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager
{
    /// <summary>Marks a controller that belongs to a bus manager.</summary>
    public partial interface IBmIdentifier
    {
    }
}

namespace torneTec.BusNavigator.Data.Model.Configuration.Interfaces
{
    public partial interface IProcessor : IBnObject
    {
        string PlatformDisplayName { get; }

        string PlatformName { get; }
    }

    public partial interface IBusConfigurationInternal : IBnObject
    {
        string SystemName { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Extensions
{
    public static partial class BnObjectExtensions
    {
        /// <summary>The nearest parent of type T (the object itself not included), or null.</summary>
        public static T GetParent<T>(this IBnObject bnObject) where T : class
        {
            for (var parent = bnObject?.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public static T GetFirstParent<T>(this IBnObject bnObject) where T : class
        {
            return bnObject.GetParent<T>();
        }

        public static BusType GetBusType(this IController controller)
        {
            return controller.BusType;
        }

        /// <summary>True when a parent controller runs CAN FD.</summary>
        public static bool IsBelowCanFdController(this IBnObject bnObject)
        {
            return bnObject.GetParent<IController>()?.BusType == BusType.CanFd;
        }

        public static IBnObject GetBusObject(this IMonitoringConfigurationProvider provider)
        {
            return provider as IBnObject;
        }
    }
}

namespace torneTec.BusNavigator.Data.Model.Features.Interfaces
{
    public partial interface IBusConfiguration : IBnObject
    {
        string PlatformName { get; }

        SystemType SystemType { get; }

        object Platform { get; }

        bool GetRTICANMMVersion(out int major, out int minor, out int patch, out int build);

        bool GetRTILINMMVersion(out int major, out int minor, out int patch, out int build);
    }
}

namespace torneTec.BusNavigator.Data.Model.UserObjects.Interfaces
{
    public partial interface IUserObject : IBnObject
    {
        ProtocolType ProtocolType { get; }
    }

    public partial interface IMonitor : IUserObject
    {
    }

    public partial interface ILogging : IUserObject
    {
        string Name { get; }

        ILoggingOptions HostLoggingOptions { get; }

        bool IsLoggingRunning { get; set; }
    }

    public partial interface ILoggingOptions
    {
        bool ContinuousLogging { get; }

        double Duration { get; }

        bool OverwriteEnabled { get; }

        string LogFileFullPath { get; }

        TimeAxis TimeAxis { get; }

        bool EnableBusStatistics { get; }
    }

    public partial interface IReplay : IUserObject
    {
    }
}
