/*
 * Turns bus-model objects into automation facade objects through visitor double dispatch. The
 * object being wrapped calls back into the matching Visit overload, which reads its bus type (and,
 * for messages, its direction) and builds the facade class for that combination. Where no facade
 * exists for the combination, the overload returns null. The access manager given to the
 * constructor is the only state, and every facade built here receives that same instance. Several
 * overloads reuse one mapping by casting to a more general interface or by calling the shared
 * CreateBnIpdu and CreateBnLpdu helpers.
 */
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.ToolAutomation.ControlDeskNG.Internal;
using IChannel = torneTec.BusNavigator.Data.Model.Bus.Interfaces.IChannel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
    // This class generates automation facade classes for BN business
    // domain objects. If an object queries a get access to an automation
    // facade object, this class calls its Visit method and generates a suitable
    // automation facade object.
    internal class AutomationFacadeGenerator : IBnVisitor<object>
    {
        #region Instance variables

        /// <summary>
        /// Shared by every facade this generator creates; it is set once in the constructor and
        /// never replaced.
        /// </summary>
        private readonly IBusAccessManager manager;

        #endregion

        #region Constructors / Destructor

        /// <summary>
        /// The manager is stored without a null check, so any null passed here reaches each facade
        /// constructor unchanged.
        /// </summary>
        public AutomationFacadeGenerator(IBusAccessManager manager)
        {
            this.manager = manager;
        }

        #endregion

        #region Visitor interface implementation
        /// <summary>
        /// Processors and other single-kind objects get one facade type with no bus-type check.
        /// </summary>
        public object Visit(IProcessor processor) => new BnBusPlatform(processor, manager);
        public object Visit(IHardware hardware)
        {
            // Hardware maps to a bus-system facade for all four bus types; any other BusType value
            // falls through to null.
            return hardware.BusType switch
            {
                BusType.CAN => new BnCANBusSystem(hardware, manager),
                BusType.Ethernet => new BnEthernetBusSystem(hardware, manager),
                BusType.FlexRay => new BnFlexRayBusSystem(hardware, manager),
                BusType.Lin => new BnLINBusSystem(hardware, manager),
                _ => null,
            };
        }
        public object Visit(IController controller)
        {
            // Same four-way split as hardware, but the bus type comes from GetBusType() instead of
            // a property.
            return controller.GetBusType() switch
            {
                BusType.CAN => new BnPhysicalCANBusAccess(controller, manager),
                BusType.Ethernet => new BnPhysicalEthernetBusAccess(controller, manager),
                BusType.FlexRay => new BnPhysicalFlexRayBusAccess(controller, manager),
                BusType.Lin => new BnPhysicalLINBusAccess(controller, manager),
                _ => null,
            };
        }

        public object Visit(IBusNavigator navigator) => new BnBusNavigator(navigator, manager);
        public object Visit(IBusConfiguration configuration) => new BnSystem(configuration, manager);
        public object Visit(IMonitoringFilter monitoringFilter)
        {
            // There is no FlexRay arm here, so a FlexRay monitoring filter yields null; monitors,
            // loggers and logger configurations below follow the same CAN, Ethernet and LIN
            // pattern.
            return monitoringFilter.GetBusType() switch
            {
                BusType.CAN => new BnCANFilter(monitoringFilter, manager),
                BusType.Ethernet => new BnEthernetFilter(monitoringFilter, manager),
                BusType.Lin => new BnLINFilter(monitoringFilter, manager),
                _ => null,
            };
        }
        public object Visit(IMonitor monitor)
        {
            return monitor.GetBusType() switch
            {
                BusType.CAN => new BnCANMonitor(monitor, manager),
                BusType.Ethernet => new BnEthernetMonitor(monitor, manager),
                BusType.Lin => new BnLINMonitor(monitor, manager),
                _ => null,
            };
        }
        public object Visit(ILogging logger)
        {
            return logger.GetBusType() switch
            {
                BusType.CAN => new BnCANLogger(logger, manager),
                BusType.Ethernet => new BnEthernetLogger(logger, manager),
                BusType.Lin => new BnLINLogger(logger, manager),
                _ => null,
            };
        }

        public object Visit(IHostLoggingOptions config)
        {
            return config.GetBusType() switch
            {
                BusType.CAN => new BnCANLoggerConfiguration(config, manager),
                BusType.Ethernet => new BnEthernetLoggerConfiguration(config, manager),
                BusType.Lin => new BnLINLoggerConfiguration(config, manager),
                _ => null,
            };
        }

        public object Visit(IReplay replay)
        {
            // Replay supports only CAN and Ethernet; for example, a LIN replay falls to the
            // default arm and returns null.
            return replay.GetBusType() switch
            {
                BusType.CAN => new BnCANReplay(replay, manager),
                BusType.Ethernet => new BnEthernetReplay(replay, manager),
                _ => null,
            };
        }

        public object Visit(ICommunicationMatrix communicationMatrix)
        {
            // Communication matrices and network nodes cover all four bus types, including
            // FlexRay.
            return communicationMatrix.GetBusType() switch
            {
                BusType.CAN => new BnCANCommunicationMatrix(communicationMatrix, manager),
                BusType.Ethernet => new BnEthernetCommunicationMatrix(communicationMatrix, manager),
                BusType.FlexRay => new BnFlexRayCommunicationMatrix(communicationMatrix, manager),
                BusType.Lin => new BnLINCommunicationMatrix(communicationMatrix, manager),
                _ => null,
            };
        }
        public object Visit(INetworkNode networkNode)
        {
            return networkNode.GetBusType() switch
            {
                BusType.CAN => new BnCANNetworkNode(networkNode, manager),
                BusType.Ethernet => new BnEthernetNetworkNode(networkNode, manager),
                BusType.FlexRay => new BnFlexRayNetworkNode(networkNode, manager),
                BusType.Lin => new BnLINNetworkNode(networkNode, manager),
                _ => null,
            };
        }
        public object Visit(IChannel communicationChannel)
        {
            // This general channel mapping has no FlexRay arm; FlexRay channels get a facade only
            // when they reach the dedicated IFlexRayChannel overload below.
            return communicationChannel.GetBusType() switch
            {
                BusType.CAN => new BnCANCommunicationChannel(communicationChannel, manager),
                BusType.Ethernet => new BnEthernetCommunicationChannel(communicationChannel, manager),
                BusType.Lin => new BnLINCommunicationChannel(communicationChannel, manager),
                _ => null,
            };
        }

        public object Visit(Data.Model.Bus.Interfaces.FlexRay.IFlexRayChannel communicationChannel)
        {
            // Builds the FlexRay channel facade without checking the bus type, because overload
            // resolution has already chosen this path.
            return new BnFlexRayCommunicationChannel(communicationChannel, manager);
        }
        /// <summary>
        /// The cast makes the call bind to the general INetworkNode overload and its bus-type
        /// switch; without it, the call would bind to this same overload and recurse without end.
        /// </summary>
        public object Visit(Data.Model.Bus.Interfaces.Ethernet.IEthernetNetworkNode networkNode) => Visit((INetworkNode)networkNode);
        /// <summary>
        /// Unlike the node overload above, Ethernet channels skip the bus-type switch and always
        /// get the Ethernet channel facade.
        /// </summary>
        public object Visit(Data.Model.Bus.Interfaces.Ethernet.IEthernetChannel communicationChannel) => new BnEthernetCommunicationChannel(communicationChannel, manager);

        public object Visit(Data.Model.Bus.Interfaces.Ethernet.ISocket socket)
        {
            return null;
        }

        /// <summary>
        /// Plain messages and bus-manager messages all go through CreateBnIpdu, so they share one
        /// bus-type and direction table.
        /// </summary>
        public object Visit(IMessage message) => CreateBnIpdu(message);

        /// <summary>
        /// Chooses the IPDU facade in two steps: the bus type first, then the direction within that
        /// bus. FlexRay messages are not handled here; they go through the IFlexRayMessage
        /// overload.
        /// </summary>
        private object CreateBnIpdu(IMessage message)
        {
            BusType bn_bustype = message.GetBusType();
            // Read up front so the nested switches below compare against a single captured value.
            Direction bn_messagedirection = message.Direction;

            switch (bn_bustype)
            {
                case BusType.CAN:
                    switch (bn_messagedirection)
                    {
                        // Direction.Unknown maps to the Rx facade, while both Rx and Tx map to the
                        // Tx facade. For example, a CAN message with Direction.Rx yields a
                        // BnCANTxIPDU.
                        case Direction.Unknown:
                            return new BnCANRxIPDU(message, manager);

                        case Direction.Rx:
                        case Direction.Tx:
                            return new BnCANTxIPDU(message, manager);
                    }
                    // Reached only when the direction is none of Unknown, Rx or Tx; the break then
                    // leads to the null return at the end.
                    break;

                case BusType.Lin:
                    switch (bn_messagedirection)
                    {
                        case Direction.Unknown:
                            return new BnLINRxIPDU(message, manager);

                        case Direction.Rx:
                        case Direction.Tx:
                            return new BnLINTxIPDU(message, manager);
                    }
                    break;

                // Ethernet uses the same Unknown-to-Rx and Rx/Tx-to-Tx mapping as CAN and LIN.
                case BusType.Ethernet:

                    switch (bn_messagedirection)
                    {
                        case Direction.Unknown:
                            return new BnEthernetRxIPDU(message, manager);
                        case Direction.Rx:
                        case Direction.Tx:
                            return new BnEthernetTxIPDU(message, manager);
                    }
                    break;
            }

            // Reached for FlexRay or any other bus type, and for unmatched directions.
            return null;
        }

        /// <summary>
        /// FlexRay frames get their LPDU facade directly; the shared CreateBnLpdu has no FlexRay
        /// case.
        /// </summary>
        public object Visit(Data.Model.Bus.Interfaces.FlexRay.IFlexRayFrame frame) => new BnFlexRayLPDU(frame, manager);

        public object Visit(IFrame frame) => CreateBnLpdu(frame);

        /// <summary>
        /// A bare PDU gets no facade, and neither do the physical-signal overloads below.
        /// </summary>
        public object Visit(IPdu canMessage) => null;

        public object Visit(Data.Model.Bus.Interfaces.FlexRay.IFlexRayMessage flexRayMessage)
        {
            // Direction is read through the IMessage view of the FlexRay message, and the same
            // mapping is applied: Unknown gives Rx, while Rx and Tx give Tx.
            switch ((flexRayMessage as IMessage).Direction)
            {
                case Direction.Unknown:
                    return new BnFlexRayRxIPDU(flexRayMessage, manager);

                case Direction.Rx:
                case Direction.Tx:
                    return new BnFlexRayTxIPDU(flexRayMessage, manager);
            }
            // Any other direction value leaves the switch and produces null.
            return null;
        }

        public object Visit(IPhysicalSignal p) => null;

        /// <summary>
        /// Every gateway is wrapped as a CAN gateway facade, regardless of its bus type.
        /// </summary>
        public object Visit(IBaseGateway gateway) => new BnCANGateway(gateway, manager);

        public object Visit(Data.Model.Bus.Interfaces.FlexRay.IFlexRayPhysicalSignal s)
        {
            return null;
        }

        /// <summary>
        /// Bus-manager messages and general-purpose messages are passed to CreateBnIpdu as
        /// IMessage, so they get exactly the same facades as plain messages.
        /// </summary>
        public object Visit(IBmMessage message) => CreateBnIpdu(message);

        public object Visit(IBmGeneralPurposeMessage generalPurposeMessage) => CreateBnIpdu(generalPurposeMessage);

        public object Visit(IBmGlobalTimeDomain globalTimeDomain) => null;

        public object Visit(IBmSignalGroup signalGroup) => null;

        /// <summary>
        /// Bus-manager frames share the frame mapping used by the IFrame overload.
        /// </summary>
        public object Visit(IBmFrame frame) => CreateBnLpdu(frame);

        /// <summary>
        /// Only CAN and LIN frames produce an LPDU facade here; Ethernet frames, and FlexRay frames
        /// that reach this helper, return null.
        /// </summary>
        private object CreateBnLpdu(IFrame frame)
        {
            BusType bn_bustype = frame.GetBusType();

            switch (bn_bustype)
            {
                case BusType.CAN:
                    return new BnCANLPDU(frame, manager);
                case BusType.Lin:
                    return new BnLINLPDU(frame, manager);
            }

            return null;
        }

        /// <summary>
        /// This overload and every one below it through the signal-group collection return null.
        /// They cover the collection containers and the host monitoring options, so callers must
        /// expect null for them.
        /// </summary>
        public object Visit(IBusConfigurations cs) => null;

        public object Visit(IProcessors ps) => null;

        public object Visit(IHardwares hs) => null;

        public object Visit(IControllers cs) => null;

        public object Visit(IMonitoringFilters fs) => null;

        public object Visit(IMonitors ms) => null;

        public object Visit(IHostMonitoringOptions o) => null;

        public object Visit(ILoggings ls) => null;

        public object Visit(IReplays rs) => null;

        public object Visit(ICommunicationMatrices ms) => null;

        public object Visit(INetworkNodes ns) => null;

        public object Visit(Data.Model.Bus.Interfaces.Ethernet.ISockets c) => null;

        public object Visit(IChannels cs) => null;

        public object Visit(IMessages ms) => null;

        public object Visit(Data.Model.Bus.Interfaces.FlexRay.IFlexRayFrames ms) => null;

        public object Visit(IFrames ms) => null;

        public object Visit(IPhysicalSignals ps) => null;

        public object Visit(IBaseGateways gs) => null;

        public object Visit(IBmGlobalTimeDomains globalTimeDomains) => null;

        public object Visit(IBmSignalGroups signalGroups) => null;

        /// <summary>
        /// Bus-manager channels are cast to IChannel so that they reuse its bus-type switch;
        /// without the cast, the call would bind back to this overload.
        /// </summary>
        public object Visit(IBmChannel channel) => Visit((IChannel)channel);

        /// <summary>
        /// This overload and every remaining one cover Ethernet services, event groups, events,
        /// methods, parameters, frame gateway filters and Ethernet global time domains, and all of
        /// them return null.
        /// </summary>
        public object Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetServices ethernetServices) => null;

        public object Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetService ethernetService)
        {
            return null;
        }

        public object Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetEventGroups ethernetEventGroups)
        {
            return null;
        }

        public object Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetEventGroup ethernetEventGroup)
        {
            return null;
        }

        public object Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetEvents ethernetEvents)
        {
            return null;
        }

        public object Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetEvent ethernetEvent)
        {
            return null;
        }

        public object Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetMethods ethernetMethods)
        {
            return null;
        }

        public object Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetMethod ethernetMethod)
        {
            return null;
        }

        public object Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetParameters ethernetParameters)
        {
            return null;
        }

        public object Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetParameter ethernetParameter)
        {
            return null;
        }

        public object Visit(IBmFrameGatewayFilters frameGatewayFilters)
        {
            return null;
        }

        public object Visit(IBmFrameGatewayFilter frameGatewayFilter)
        {
            return null;
        }

        public object Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetGlobalTimeDomains globalTimeDomains)
        {
            return null;
        }

        public object Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetGlobalTimeDomain globalTimeDomain)
        {
            return null;
        }


        #endregion
    }
}
