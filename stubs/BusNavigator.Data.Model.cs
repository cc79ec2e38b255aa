// Stand-in for the host application's library torneTec.BusNavigator.Data.Model: the bus data model's interfaces, enums and extensions.
using System.Collections.Generic;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;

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
        Undefined,
        Can,
        CAN = Can,
        CanFd,
        FlexRay,
        Lin,
        LIN = Lin,
        Ethernet,
        Eth = Ethernet,
        EthernetSomeIp,
    }

    public enum Direction
    {
        Send,
        Receive,
    }

    [System.Flags]
    public enum MessageType
    {
        None = 0,
        BusManager = 1,
    }

    public enum ProtocolType
    {
        Undefined,
        CAN,
        K2DPackageCAN,
        ProtocolPackageFlexRay,
        PDU,
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Interfaces
{
    public partial interface IController : IBnObject
    {
    }

    public partial interface IGatewayController
    {
        IController Controller { get; }
    }

    public partial interface IGateway
    {
        IGatewayController GatewayController1 { get; }

        IGatewayController GatewayController2 { get; }
    }

    public partial interface IMessage
    {
        MessageType MessageType { get; }

        bool Configured { get; }

        Direction Direction { get; }
    }

    public partial interface IMessages : IEnumerable<IMessage>
    {
    }

    public partial interface ICommunicationMatrix
    {
        IMessages BusMessages { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager
{
    public partial interface IBmMessage
    {
    }

    public partial interface IBmCommunicationMatrix
    {
    }

    public partial interface IBmFrameGateway
    {
    }

    public partial interface IBmFrameGatewayFilter
    {
    }

    public partial interface IBmNetworkNode
    {
    }

    public partial interface IBmPhysicalSignal
    {
    }

    public partial interface IBmSignalGroup
    {
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager.Ethernet
{
    public partial interface IBmEthernetService
    {
    }

    public partial interface IBmEthernetEvent
    {
    }

    public partial interface IBmEthernetMethod
    {
    }

    public partial interface IBmEthernetParameter
    {
    }

    public partial interface IBmEthernetGlobalTimeDomain
    {
    }
}

namespace torneTec.BusNavigator.Data.Model.Configuration.Interfaces
{
    public partial interface IProcessor
    {
    }

    public partial interface IHardware
    {
        torneTec.BusNavigator.Data.Model.Bus.Enums.BusType BusType { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Features.Interfaces
{
    public partial interface IBusConfiguration
    {
        object Platform { get; }

        torneTec.BusNavigator.Business.Enums.SystemType SystemType { get; }
    }

    public partial interface IBusNavigatorFeatureAvailability
    {
        bool CheckFeaturePlatformLayout(object platformObject, torneTec.BusNavigator.Data.Model.Bus.Enums.BusType busType);
    }
}

namespace torneTec.BusNavigator.Data.Model.Extensions
{
    public static partial class BnObjectExtensions
    {
        /// <summary>The nearest object of type T up the parent chain, the object itself included.</summary>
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
