/*
 * Sorts bus model objects into the ObjectType categories of the accessor layer by visitor double
 * dispatch: the object's own type picks the matching Visit overload, and that overload returns a
 * category. Most overloads return a fixed value. The overloads for messages, message collections,
 * gateways and gateway collections check the runtime type or the parent chain instead. Many
 * interfaces share one category: Ethernet, FlexRay and BM channels all give Channel, for example.
 * No overload reads its int argument or changes a field, so one instance gives the same answer for
 * the same object every time.
 */
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.Data.Model;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager.Ethernet;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.Can;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.Ethernet;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.FlexRay;
using torneTec.BusNavigator.Data.Model.Configuration;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
    /// <summary>
    /// Implements the visitor with ObjectType as the result and an int argument that each overload
    /// here accepts and then ignores, whether it is called version or parameters.
    /// </summary>
    class EnumGenerator : IBnVisitor<torneTec.BusNavigator.Accessor.ObjectType, int>
    {
        private IBusAccessManagerInternal manager;

        public EnumGenerator(IBusAccessManagerInternal manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// The root navigator object has no category of its own, so it reports Unknown.
        /// </summary>
        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBusNavigator n, int version)
        {
            return ObjectType.Unknown;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBusConfiguration c, int version)
        {
            return ObjectType.BusConfiguration;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBusConfigurations cs, int version)
        {
            return ObjectType.BusConfigurations;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IProcessor p, int version)
        {
            return ObjectType.Processor;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IProcessors ps, int version)
        {
            return ObjectType.Processors;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IHardware h, int version)
        {
            return ObjectType.Hardware;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IHardwares hs, int version)
        {
            return ObjectType.Hardwares;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IController c, int version)
        {
            return ObjectType.Controller;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IControllers cs, int version)
        {
            return ObjectType.Controllers;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IMonitoringFilter f, int version)
        {
            return ObjectType.MonitoringFilter;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IMonitoringFilters fs, int version)
        {
            return ObjectType.MonitoringFilters;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IMonitor m, int version)
        {
            return ObjectType.Monitor;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IMonitors ms, int version)
        {
            return ObjectType.Monitors;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IHostMonitoringOptions o, int version)
        {
            return ObjectType.HostMonitoringOptions;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(ILogging l, int version)
        {
            return ObjectType.Logging;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(ILoggings ls, int version)
        {
            return ObjectType.Loggings;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IHostLoggingOptions o, int version)
        {
            return ObjectType.HostLoggingOptions;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IReplay r, int version)
        {
            return ObjectType.Replay;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IReplays rs, int version)
        {
            return ObjectType.Replays;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(ICommunicationMatrix m, int version)
        {
            return ObjectType.CommunicationMatrix;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(ICommunicationMatrices ms, int version)
        {
            return ObjectType.CommunicationMatrices;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(INetworkNode n, int version)
        {
            return ObjectType.NetworkNode;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(INetworkNodes ns, int version)
        {
            return ObjectType.NetworkNodes;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IChannel channel, int version)
        {
            return ObjectType.Channel;
        }

        /// <summary>
        /// An Ethernet node gets the same NetworkNode category as a plain INetworkNode, so callers
        /// cannot tell the bus kind from the result.
        /// </summary>
        public torneTec.BusNavigator.Accessor.ObjectType Visit(IEthernetNetworkNode cs, int parameters = 0)
        {
            return ObjectType.NetworkNode;
        }

        /// <summary>
        /// Ethernet channels join the shared Channel category, as the FlexRay and BM channel
        /// overloads below also do.
        /// </summary>
        public torneTec.BusNavigator.Accessor.ObjectType Visit(IEthernetChannel channel, int parameters = 0)
        {
            return ObjectType.Channel;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(ISockets sockets, int parameters = 0)
        {
            return ObjectType.Sockets;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(ISocket socket, int parameters = 0)
        {
            return ObjectType.Socket;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IFlexRayChannel c, int version)
        {
            return ObjectType.Channel;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IChannels channels, int version)
        {
            return ObjectType.Channels;
        }

        /// <summary>
        /// Picks a category from the protocol first and the parent second. For example, an Ethernet
        /// message whose parent is an AliasEthernetMessage gives AliasEthernetMessage. A
        /// CAN-protocol message whose parent is a channel gives Frame. The message must implement
        /// IBnObject, because otherwise the cast yields null and reading Parent throws
        /// NullReferenceException.
        /// </summary>
        public torneTec.BusNavigator.Accessor.ObjectType Visit(IMessage m, int version)
        {
            if (m.ProtocolType == ProtocolType.ETHERNET)
            {
                // An Ethernet message counts as an alias when it is an AliasEthernetMessage itself
                // or sits directly under one; every other Ethernet message is an EthernetMessage.
                if ((m is AliasEthernetMessage) || ((m as IBnObject).Parent is AliasEthernetMessage))
                {
                    return ObjectType.AliasEthernetMessage;
                }
                else
                {
                    return ObjectType.EthernetMessage;
                }
            }
            // A non-Ethernet message nested inside a frame, a FlexRay message or a CAN message is
            // part of that container, so it is reported as FrameMessage. A null parent fails every
            // is test and falls through to the final return.
            if (((m as IBnObject).Parent as IBnObject) is IFlexRayFrame
               || ((m as IBnObject).Parent as IBnObject) is IFlexRayMessage
               || ((m as IBnObject).Parent as IBnObject) is IFrame
               || ((m as IBnObject).Parent as IBnObject) is ICanMessage)
                return ObjectType.FrameMessage;

            // A message whose parent is a communication matrix or a channel is the top-level unit
            // on the bus, so it is classified as Frame rather than FrameMessage.
            if (((m as IBnObject).Parent as IBnObject) is ICommunicationMatrix
                ||
                ((m as IBnObject).Parent as IBnObject) is IChannel
                )
                return ObjectType.Frame;

            // Any other parent, null included, falls back to FrameMessage.
            return ObjectType.FrameMessage;
        }

        /// <summary>
        /// Every BM message maps to FrameMessage with no parent check, unlike the IMessage
        /// overload.
        /// </summary>
        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmMessage message, int version)
        {
            return ObjectType.FrameMessage;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmGeneralPurposeMessage generalPurposeMessage, int parameters)
        {
            return ObjectType.BmGeneralPurposeMessage;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmGlobalTimeDomains globalTimeDomains, int version)
        {
            return ObjectType.BmGlobalTimeDomains;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmGlobalTimeDomain globalTimeDomain, int version)
        {
            return ObjectType.BmGlobalTimeDomain;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmSignalGroups signalGroups, int version)
        {
            return ObjectType.BmSignalGroups;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmSignalGroup signalGroup, int version)
        {
            return ObjectType.BmSignalGroup;
        }

        /// <summary>
        /// A message collection is classified by where it hangs. If it is inside a frame-like
        /// object, it holds IOReferences; otherwise it holds MessageReferences. Like the IMessage
        /// overload, it needs the collection to implement IBnObject.
        /// </summary>
        public torneTec.BusNavigator.Accessor.ObjectType Visit(IMessages messages, int version)
        {
            // A parent that is a FlexRay frame, a FlexRay message or a generic frame gives
            // IOReferences directly.
            if ((messages as IBnObject).Parent is IFlexRayFrame
               || (messages as IBnObject).Parent is IFlexRayMessage
               || (messages as IBnObject).Parent is IFrame
               )
            {
                return ObjectType.IOReferences;
            }

            // Under a BM message, the grandparent decides. For example, messages under a BmMessage
            // that is itself under an IBmChannel give IOReferences, while a BmMessage under any
            // other parent gives MessageReferences. The && stops the evaluation when the parent is
            // not an IBmMessage, so a null parent never reaches the grandparent lookup.
            if ((messages as IBnObject).Parent is IBmMessage
                &&
                (((messages as IBnObject).Parent as IBnObject).Parent is IBmMessage
                || ((messages as IBnObject).Parent as IBnObject).Parent is IFrame
                || ((messages as IBnObject).Parent as IBnObject).Parent is IBmChannel)
                )
            {
                return ObjectType.IOReferences;
            }
            return ObjectType.MessageReferences;
        }

        /// <summary>
        /// FlexRay, generic and BM frames all share the Frame category, which the IMessage overload
        /// also returns for top-level messages.
        /// </summary>
        public torneTec.BusNavigator.Accessor.ObjectType Visit(IFlexRayFrame m, int version)
        {
            return ObjectType.Frame;
        }

        /// <summary>
        /// FlexRay frame collections share the Frames category with IFrames.
        /// </summary>
        public torneTec.BusNavigator.Accessor.ObjectType Visit(IFlexRayFrames flexRayFrames, int version)
        {
            return ObjectType.Frames;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IFrame m, int version)
        {
            return ObjectType.Frame;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmFrame m, int version)
        {
            return ObjectType.Frame;
        }

        #region IBnVisitor<ObjectType,int> Members


        /// <summary>
        /// A PDU is reported as FrameMessage, the same category as a message nested inside a frame.
        /// </summary>
        public torneTec.BusNavigator.Accessor.ObjectType Visit(IPdu m, int version)
        {
            return ObjectType.FrameMessage;
        }

        #endregion

        #region IBnVisitor<ObjectType,int> Members


        public torneTec.BusNavigator.Accessor.ObjectType Visit(IFrames ms, int version)
        {
            return ObjectType.Frames;
        }

        #endregion

        #region IBnVisitor<ObjectType,int> Members


        /// <summary>
        /// FlexRay messages are always FrameMessage here, even though the IMessage overload treats
        /// a FlexRay message as a container for its own children.
        /// </summary>
        public torneTec.BusNavigator.Accessor.ObjectType Visit(IFlexRayMessage m, int version)
        {
            return ObjectType.FrameMessage;
        }

        #endregion

        #region IBnVisitor<ObjectType,int> Members


        public torneTec.BusNavigator.Accessor.ObjectType Visit(IPhysicalSignal p, int version)
        {
            return ObjectType.PhysicalSignal;
        }

        #endregion

        #region IBnVisitor<ObjectType,int> Members


        public torneTec.BusNavigator.Accessor.ObjectType Visit(IPhysicalSignals physicalSignals, int version)
        {
            return ObjectType.PhysicalSignals;
        }
        #endregion

        #region IBnVisitor<ObjectType,int> Members

        /// <summary>
        /// A BM frame gateway gets its own category; every other gateway kind, including a null
        /// argument, which fails the is test, gives Gateway.
        /// </summary>
        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBaseGateway baseGateway, int parameters = 0)
        {
            if (baseGateway is IBmFrameGateway)
                return ObjectType.BmFrameGateway;

            return ObjectType.Gateway;
        }

        /// <summary>
        /// The check is inverted compared with the gateway overload: only IGateways gives Gateways,
        /// and every other IBaseGateways implementation, or null, gives BmGateways.
        /// </summary>
        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBaseGateways baseGateways, int parameters = 0)
        {
            if (baseGateways is IGateways)
                return ObjectType.Gateways;

            return ObjectType.BmGateways;
        }

        /// <summary>
        /// FlexRay physical signals join the generic PhysicalSignal category.
        /// </summary>
        public torneTec.BusNavigator.Accessor.ObjectType Visit(IFlexRayPhysicalSignal s, int version)
        {
            return ObjectType.PhysicalSignal;
        }

        /// <summary>
        /// BM channels also map to the shared Channel category.
        /// </summary>
        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmChannel channel, int parameters = 0)
        {
            return ObjectType.Channel;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmEthernetServices ethernetServices, int parameters = 0)
        {
            return ObjectType.BmEthernetServices;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmEthernetService ethernetService, int parameters = 0)
        {
            return ObjectType.BmEthernetService;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmEthernetEventGroups ethernetEventGroups, int parameters = 0)
        {
            return ObjectType.BmEthernetEventGroups;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmEthernetEventGroup ethernetEventGroup, int parameters = 0)
        {
            return ObjectType.BmEthernetEventGroup;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmEthernetEvents ethernetEvents, int parameters = 0)
        {
            return ObjectType.BmEthernetEvents;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmEthernetEvent ethernetEvent, int parameters = 0)
        {
            return ObjectType.BmEthernetEvent;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmEthernetMethods ethernetMethods, int parameters = 0)
        {
            return ObjectType.BmEthernetMethods;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmEthernetMethod ethernetMethod, int parameters = 0)
        {
            return ObjectType.BmEthernetMethod;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmEthernetParameters ethernetParameters, int parameters = 0)
        {
            return ObjectType.BmEthernetParameters;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmEthernetParameter ethernetParameter, int parameters = 0)
        {
            return ObjectType.BmEthernetParameter;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmFrameGatewayFilters frameGatewayFilters, int parameters = 0)
        {
            return ObjectType.BmFrameGatewayFilters;
        }

        public torneTec.BusNavigator.Accessor.ObjectType Visit(IBmFrameGatewayFilter frameGatewayFilter, int parameters = 0)
        {
            return ObjectType.BmFrameGatewayFilter;
        }

        public ObjectType Visit(IBmEthernetGlobalTimeDomains globalTimeDomains, int parameters = 0)
        {
            return ObjectType.BmEthernetGlobalTimeDomains;
        }

        public ObjectType Visit(IBmEthernetGlobalTimeDomain globalTimeDomain, int parameters = 0)
        {
            return ObjectType.BmEthernetGlobalTimeDomain;
        }

        #endregion
    }
}
