// Stand-in for the host application's library torneTec.ToolAutomation.ControlDeskNG: the automation facades over the bus data model.
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;

namespace torneTec.ToolAutomation.ControlDeskNG
{
    public enum BusType
    {
        CAN,
        LIN,
        FLX,
        ETH,
    }

    public partial interface IBnBusNavigator
    {
    }
}

namespace torneTec.ToolAutomation.ControlDeskNG.Internal
{
    using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Internal;

    /// <summary>
    /// Base of the automation facades: holds the data-model object it wraps and the access manager.
    /// </summary>
    public abstract partial class BnFacade
    {
        protected BnFacade(object modelObject, IBusAccessManager manager)
        {
            ModelObject = modelObject;
            Manager = manager;
        }

        public object ModelObject { get; }

        public IBusAccessManager Manager { get; }
    }

    public partial class BnBusNavigator : BnFacade
    {
        public BnBusNavigator(IBusNavigator navigator, IBusAccessManager manager) : base(navigator, manager)
        {
        }
    }

    public partial class BnBusPlatform : BnFacade
    {
        public BnBusPlatform(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnCANBusSystem : BnFacade
    {
        public BnCANBusSystem(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnCANCommunicationChannel : BnFacade
    {
        public BnCANCommunicationChannel(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnCANCommunicationMatrix : BnFacade
    {
        public BnCANCommunicationMatrix(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnCANFilter : BnFacade
    {
        public BnCANFilter(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnCANGateway : BnFacade
    {
        public BnCANGateway(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnCANLPDU : BnFacade
    {
        public BnCANLPDU(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnCANLogger : BnFacade
    {
        public BnCANLogger(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnCANLoggerConfiguration : BnFacade
    {
        public BnCANLoggerConfiguration(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnCANMonitor : BnFacade
    {
        public BnCANMonitor(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnCANNetworkNode : BnFacade
    {
        public BnCANNetworkNode(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnCANReplay : BnFacade
    {
        public BnCANReplay(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnCANRxIPDU : BnFacade
    {
        public BnCANRxIPDU(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnCANTxIPDU : BnFacade
    {
        public BnCANTxIPDU(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnEthernetBusSystem : BnFacade
    {
        public BnEthernetBusSystem(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnEthernetCommunicationChannel : BnFacade
    {
        public BnEthernetCommunicationChannel(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnEthernetCommunicationMatrix : BnFacade
    {
        public BnEthernetCommunicationMatrix(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnEthernetFilter : BnFacade
    {
        public BnEthernetFilter(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnEthernetLogger : BnFacade
    {
        public BnEthernetLogger(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnEthernetLoggerConfiguration : BnFacade
    {
        public BnEthernetLoggerConfiguration(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnEthernetMonitor : BnFacade
    {
        public BnEthernetMonitor(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnEthernetNetworkNode : BnFacade
    {
        public BnEthernetNetworkNode(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnEthernetReplay : BnFacade
    {
        public BnEthernetReplay(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnEthernetRxIPDU : BnFacade
    {
        public BnEthernetRxIPDU(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnEthernetTxIPDU : BnFacade
    {
        public BnEthernetTxIPDU(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnFlexRayBusSystem : BnFacade
    {
        public BnFlexRayBusSystem(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnFlexRayCommunicationChannel : BnFacade
    {
        public BnFlexRayCommunicationChannel(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnFlexRayCommunicationMatrix : BnFacade
    {
        public BnFlexRayCommunicationMatrix(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnFlexRayLPDU : BnFacade
    {
        public BnFlexRayLPDU(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnFlexRayNetworkNode : BnFacade
    {
        public BnFlexRayNetworkNode(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnFlexRayRxIPDU : BnFacade
    {
        public BnFlexRayRxIPDU(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnFlexRayTxIPDU : BnFacade
    {
        public BnFlexRayTxIPDU(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnLINBusSystem : BnFacade
    {
        public BnLINBusSystem(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnLINCommunicationChannel : BnFacade
    {
        public BnLINCommunicationChannel(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnLINCommunicationMatrix : BnFacade
    {
        public BnLINCommunicationMatrix(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnLINFilter : BnFacade
    {
        public BnLINFilter(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnLINLPDU : BnFacade
    {
        public BnLINLPDU(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnLINLogger : BnFacade
    {
        public BnLINLogger(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnLINLoggerConfiguration : BnFacade
    {
        public BnLINLoggerConfiguration(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnLINMonitor : BnFacade
    {
        public BnLINMonitor(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnLINNetworkNode : BnFacade
    {
        public BnLINNetworkNode(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnLINRxIPDU : BnFacade
    {
        public BnLINRxIPDU(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnLINTxIPDU : BnFacade
    {
        public BnLINTxIPDU(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnPhysicalCANBusAccess : BnFacade
    {
        public BnPhysicalCANBusAccess(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnPhysicalEthernetBusAccess : BnFacade
    {
        public BnPhysicalEthernetBusAccess(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnPhysicalFlexRayBusAccess : BnFacade
    {
        public BnPhysicalFlexRayBusAccess(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnPhysicalLINBusAccess : BnFacade
    {
        public BnPhysicalLINBusAccess(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnSystem : BnFacade
    {
        public BnSystem(object modelObject, IBusAccessManager manager) : base(modelObject, manager)
        {
        }
    }

    public partial class BnBusNavigator : torneTec.ToolAutomation.ControlDeskNG.IBnBusNavigator
    {
        public BnBusNavigator(IBusNavigator navigator, IBusAccessManager manager, BnGeneralSettings generalSettings, BnLayoutGenerationSettings layoutGenerationSettings, BnCANSettings canSettings, BnLINSettings linSettings, BnEthernetSettings ethernetSettings)
            : base(navigator, manager)
        {
        }
    }
}
