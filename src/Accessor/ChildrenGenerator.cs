/*
 * Produces, for each kind of node in the bus configuration model, the sequence of its direct
 * children, so a caller can walk the tree from the bus navigator root down to signals, Ethernet
 * parameters and gateway filters. The tree alternates between item nodes, whose Visit returns
 * their child collections in a fixed order, and collection nodes, whose Visit returns the
 * collection's elements. Most overloads return the same children whatever the bus, but the
 * hardware and communication matrix overloads build a BnNode from the stored manager to look up
 * the bus type and change their children by it. Nodes without children return an empty sequence,
 * which ends the walk on that branch.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Accessor;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager.Ethernet;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.Ethernet;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.FlexRay;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
    /// <summary>
    /// Holds no state besides the manager, and each call builds a new sequence, so nothing is
    /// cached between visits.
    /// </summary>
    class ChildrenGenerator : IBnVisitor<IEnumerable<object>, int>
    {
        /// <summary>
        /// Read only to build BnNode wrappers for the bus type lookups in the hardware and
        /// communication matrix overloads.
        /// </summary>
        private IBusAccessManagerInternal manager;

        public ChildrenGenerator(IBusAccessManagerInternal manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// Methods written with yield run lazily: the properties are read only when the caller
        /// enumerates, so the children reflect the model at that moment, while methods that return
        /// an array read every property at call time. The yield order here (filters, loggings,
        /// monitors, processors) is the order in which the children appear.
        /// </summary>
        public IEnumerable<object> Visit(IBusConfiguration c, int version)
        {
            yield return c.Filters;
            yield return c.Loggings;
            yield return c.Monitors;
            yield return c.Processors;
        }

        /// <summary>
        /// Like the other collection overloads, this yields each element in the collection's own
        /// enumeration order, and because it is lazy the collection is read while the caller
        /// iterates.
        /// </summary>
        public IEnumerable<object> Visit(IMonitoringFilters c, int version)
        {
            foreach (var itm in c)
            {
                yield return itm;
            }
        }

        /// <summary>
        /// Only frame gateways have children: for an IBmFrameGateway the single child is its filter
        /// collection, and any other gateway yields nothing.
        /// </summary>
        public IEnumerable<object> Visit(IBaseGateway baseGateway, int version)
        {
            var gateway = baseGateway as IBmFrameGateway;
            if (gateway != null)
            {
                yield return gateway.FrameGatewayFilters;
            }
            else
            {
                // Enumerating an empty sequence produces no items, so for a gateway that is not a
                // frame gateway the iterator finishes without children.
                foreach (var itm in Enumerable.Empty<object>())
                {
                    yield return itm;
                }
            }
        }

        public IEnumerable<object> Visit(IBaseGateways gateways, int version)
        {
            foreach (var gateway in gateways)
            {
                yield return gateway;
            }
        }

        public IEnumerable<object> Visit(ILoggings c, int version)
        {
            foreach (var itm in c)
            {
                yield return itm;
            }
        }

        public IEnumerable<object> Visit(IMonitors c, int version)
        {
            foreach (var itm in c)
            {
                yield return itm;
            }
        }

        public IEnumerable<object> Visit(IProcessors c, int version)
        {
            foreach (var itm in c)
            {
                yield return itm;
            }
        }

        public IEnumerable<object> Visit(IProcessor p, int version)
        {
            return ObjModelHelper.AsEnumerable(p.Hardwares);
        }

        public IEnumerable<object> Visit(IHardware h, int version)
        {
            // CAN hardware gets its gateways as a fifth child after the loggings; hardware on any
            // other bus type stops at four collections, so this class exposes a hardware's
            // gateways only under CAN.
            if (new BnNode(h, manager).GetBusType() == BusType.CAN)
            {
                return new object[] { h.Controllers, h.Filters, h.Monitors, h.Loggings, h.Gateways };
            }
            else
            {
                return new object[] { h.Controllers, h.Filters, h.Monitors, h.Loggings };
            }
        }

        public IEnumerable<object> Visit(IHardwares hardwares, int version)
        {
            foreach (var item in hardwares)
            {
                yield return item;
            }
        }

        public IEnumerable<object> Visit(IController c, int version)
        {
            // Five fixed children in this order; each collection is returned as a node of its own
            // even when it holds no elements.
            return new object[] { c.CommunicationMatrices, c.Filters, c.Loggings, c.Monitors, c.Replays };
        }

        public IEnumerable<object> Visit(IControllers controllers, int version)
        {
            foreach (var controller in controllers)
            {
                yield return controller;
            }
        }

        public IEnumerable<object> Visit(IMonitoringFilter f, int version)
        {
            return new object[] { f.Loggings, f.Monitors, f.Replays };
        }

        public IEnumerable<object> Visit(IMonitor m, int version)
        {
            return ObjModelHelper.AsEnumerable(m.HostMonitoringOptions);
        }

        public IEnumerable<object> Visit(ILogging l, int version)
        {
            return ObjModelHelper.AsEnumerable(l.HostLoggingOptions);
        }

        public IEnumerable<object> Visit(IHostLoggingOptions o, int version)
        {
            return Enumerable.Empty<object>();
        }

        public IEnumerable<object> Visit(IReplay r, int version)
        {
            return Enumerable.Empty<object>();
        }

        public IEnumerable<object> Visit(IReplays replays, int version)
        {
            foreach (var replay in replays)
            {
                yield return replay;
            }
        }

        public IEnumerable<object> Visit(ICommunicationMatrix m, int version)
        {
            // For example, an Ethernet matrix returns one child, its network nodes, while a
            // FlexRay matrix and a matrix of any other bus type both return two, bus messages then
            // network nodes. When the first lookup is not Ethernet, a second BnNode is built and
            // queried for the FlexRay test.
            if (new BnNode(m, manager).GetBusType() == BusType.Ethernet)
            {
                return new object[] { m.NetworkNodes };
            }
            else if (new BnNode(m, manager).GetBusType() == BusType.FlexRay)
            {
                return new object[] { m.BusMessages, m.NetworkNodes };
            }
            else
            {
                // The fallback returns the same two children, in the same order, as the FlexRay
                // branch.
                return new object[] { m.BusMessages, m.NetworkNodes };
            }
        }

        public IEnumerable<object> Visit(ICommunicationMatrices communicationMatrices, int version)
        {
            foreach (var communicationMatrix in communicationMatrices)
            {
                yield return communicationMatrix;
            }
        }

        public IEnumerable<object> Visit(INetworkNode n, int version)
        {
            return ObjModelHelper.AsEnumerable(n.Channels);
        }

        public IEnumerable<object> Visit(INetworkNodes networkNodes, int version)
        {
            foreach (var networkNode in networkNodes)
            {
                yield return networkNode;
            }
        }

        public IEnumerable<object> Visit(IChannel channel, int version)
        {
            return new object[] { channel.BusMessages, channel.Frames };
        }

        /// <summary>
        /// Unlike the generic network node overload, which passes Channels through
        /// ObjModelHelper.AsEnumerable, this yields the channel collection itself as the single
        /// child.
        /// </summary>
        public IEnumerable<object> Visit(IEthernetNetworkNode networkNode, int parameters = 0)
        {
            yield return networkNode.Channels;
        }

        public IEnumerable<object> Visit(IEthernetChannel channel, int parameters = 0)
        {
            // Ethernet channels add their sockets as a third child after bus messages and frames.
            return new object[] { channel.BusMessages, channel.Frames, channel.Sockets };
        }

        public IEnumerable<object> Visit(ISockets sockets, int parameters = 0)
        {
            foreach (var socket in sockets)
            {
                yield return socket;
            }
        }

        public IEnumerable<object> Visit(ISocket socket, int parameters = 0)
        {
            // A socket's children include another socket collection, so sockets can nest and the
            // walk goes through ISockets and ISocket as deep as the nesting in the data.
            return new object[] { socket.BusMessages, socket.Sockets };
        }

        public IEnumerable<object> Visit(IChannels channels, int version)
        {
            foreach (var channel in channels)
            {
                yield return channel;
            }
        }

        public IEnumerable<object> Visit(IMessage m, int version)
        {
            // Sub-PDUs come before physical signals; both collections are yielded even if empty.
            yield return m.SubPDUs;
            yield return m.PhysicalSignals;
        }

        public IEnumerable<object> Visit(IBmMessage message, int version)
        {
            // Same two children as the plain message overload plus signal groups as a third, which
            // lead through IBmSignalGroups to each group's physical signals.
            return new object[] { message.SubPDUs, message.PhysicalSignals, message.SignalGroups };
        }

        public IEnumerable<object> Visit(IBmSignalGroups signalGroups, int version)
        {
            foreach (var item in signalGroups)
            {
                yield return item;
            }
        }

        public IEnumerable<object> Visit(IBmSignalGroup signalGroup, int version)
        {
            yield return signalGroup.PhysicalSignals;
        }

        public IEnumerable<object> Visit(IBmGeneralPurposeMessage m, int version)
        {
            // Global time domains come first, then sub-PDUs and physical signals; the time domains
            // themselves are leaves.
            return new object[] { m.GlobalTimeDomains, m.SubPDUs, m.PhysicalSignals};
        }

        public IEnumerable<object> Visit(IBmGlobalTimeDomains globalTimeDomains, int version)
        {
            foreach (var timeDomain in globalTimeDomains)
            {
                yield return timeDomain;
            }
        }

        public IEnumerable<object> Visit(IBmGlobalTimeDomain globalTimeDomain, int version)
        {
            return Enumerable.Empty<object>();
        }

        /// <summary>
        /// The only collection overload that filters: a message whose Configured flag is false is
        /// skipped, so nothing beneath it is reached through this collection. For example, three
        /// messages with one unconfigured yield two children.
        /// </summary>
        public IEnumerable<object> Visit(IMessages messages, int version)
        {
            foreach (var message in messages)
            {
                if (message.Configured)
                {
                    yield return message;
                }
            }
        }

        /// <summary>
        /// Physical signals are leaves here; only the FlexRay signal overload returns sub-signals.
        /// </summary>
        public IEnumerable<object> Visit(IPhysicalSignal p, int version)
        {
            return Enumerable.Empty<object>();
        }

        public IEnumerable<object> Visit(IPhysicalSignals physicalSignals, int version)
        {
            foreach (var itm in physicalSignals)
            {
                yield return itm;
            }
        }

        public IEnumerable<object> Visit(IHostMonitoringOptions o, int version)
        {
            return Enumerable.Empty<object>();
        }

        /// <summary>
        /// Root of the walk: the navigator's configurations lead to the configuration collection
        /// and from there to each IBusConfiguration.
        /// </summary>
        public IEnumerable<object> Visit(IBusNavigator n, int version)
        {
            return ObjModelHelper.AsEnumerable(n.Configurations);
        }

        public IEnumerable<object> Visit(IBusConfigurations cs, int version)
        {
            foreach (var c in cs)
            {
                yield return c;
            }
        }

        public IEnumerable<object> Visit(IFlexRayChannel c, int version)
        {
            return ObjModelHelper.AsEnumerable(c.Frames);
        }

        public IEnumerable<object> Visit(IFlexRayFrame m, int version)
        {
            return ObjModelHelper.AsEnumerable(m.PDUs);
        }

        public IEnumerable<object> Visit(IFlexRayFrames flexRayFrames, int version)
        {
            foreach (var flexRayFrame in flexRayFrames)
            {
                yield return flexRayFrame;
            }
        }

        /// <summary>
        /// IFrame and IBmFrame both yield their PDU collection as the single child.
        /// </summary>
        public IEnumerable<object> Visit(IFrame m, int version)
        {
            yield return m.PDUs;
        }

        public IEnumerable<object> Visit(IBmFrame m, int version)
        {
            yield return m.PDUs;
        }

        /// <summary>
        /// A PDU has the same two children as a message, sub-PDUs then physical signals.
        /// </summary>
        public IEnumerable<object> Visit(IPdu m, int version)
        {
            yield return m.SubPDUs;
            yield return m.PhysicalSignals;
        }

        public IEnumerable<object> Visit(IFrames ms, int version)
        {
            // Elements of IFrames are the frames held in the collection.
            foreach (var frame in ms)
            {
                yield return frame;
            }
        }

        public IEnumerable<object> Visit(IFlexRayPhysicalSignal s, int version)
        {
            return ObjModelHelper.AsEnumerable(s.SubSignals);
        }

        public IEnumerable<object> Visit(IFlexRayMessage m, int version)
        {
            yield return m.SubPDUs;
            yield return m.PhysicalSignals;
        }

        public IEnumerable<object> Visit(IBmChannel channel, int parameters = 0)
        {
            // The bus manager channel adds Ethernet services and Ethernet global time domains
            // after bus messages and frames.
            return new object[] { channel.BusMessages, channel.Frames, channel.EthernetServices, channel.EthernetGlobalTimeDomains };
        }

        public IEnumerable<object> Visit(IBmEthernetServices ethernetServices, int parameters = 0)
        {
            foreach (var service in ethernetServices)
            {
                yield return service;
            }
        }

        /// <summary>
        /// Each service yields two child collections, event groups then methods; both paths end in
        /// Ethernet parameter collections.
        /// </summary>
        public IEnumerable<object> Visit(IBmEthernetService ethernetService, int parameters = 0)
        {
            yield return ethernetService.EthernetEventGroups;
            yield return ethernetService.EthernetMethods;
        }

        public IEnumerable<object> Visit(IBmEthernetEventGroups ethernetEventGroups, int parameters = 0)
        {
            foreach (var eventGroup in ethernetEventGroups)
            {
                yield return eventGroup;
            }
        }

        public IEnumerable<object> Visit(IBmEthernetEventGroup ethernetEventGroup, int parameters = 0)
        {
            yield return ethernetEventGroup.EthernetEvents;
        }

        public IEnumerable<object> Visit(IBmEthernetEvents ethernetEvents, int parameters = 0)
        {
            foreach (var ethernetEvent in ethernetEvents)
            {
                yield return ethernetEvent;
            }
        }

        public IEnumerable<object> Visit(IBmEthernetEvent ethernetEvent, int parameters = 0)
        {
            yield return ethernetEvent.EthernetParameters;
        }

        public IEnumerable<object> Visit(IBmEthernetMethods ethernetMethods, int parameters = 0)
        {
            foreach (var ethernetMethod in ethernetMethods)
            {
                yield return ethernetMethod;
            }
        }

        public IEnumerable<object> Visit(IBmEthernetMethod ethernetMethod, int parameters = 0)
        {
            yield return ethernetMethod.EthernetParameters;
        }

        public IEnumerable<object> Visit(IBmEthernetParameters ethernetParameters, int parameters = 0)
        {
            foreach (var ethernetParameter in ethernetParameters)
            {
                yield return ethernetParameter;
            }
        }

        public IEnumerable<object> Visit(IBmEthernetParameter ethernetParameter, int parameters = 0)
        {
            // The end of the service path: a parameter's own Parameters property is its only
            // child.
            yield return ethernetParameter.Parameters;
        }

        public IEnumerable<object> Visit(IBmFrameGatewayFilters frameGatewayFilters, int parameters = 0)
        {
            foreach (var frameGatewayFilter in frameGatewayFilters)
            {
                yield return frameGatewayFilter;
            }
        }

        /// <summary>
        /// Frame gateway filters are leaves, closing the path that starts at a frame gateway.
        /// </summary>
        public IEnumerable<object> Visit(IBmFrameGatewayFilter frameGatewayFilter, int parameters = 0)
        {
            return Enumerable.Empty<object>();
        }

        public IEnumerable<object> Visit(IBmEthernetGlobalTimeDomains globalTimeDomains, int parameters = 0)
        {
            foreach (var globalTimeDomain in globalTimeDomains)
            {
                yield return globalTimeDomain;
            }
        }

        /// <summary>
        /// Ethernet global time domains are leaves as well, so the branch from a bus manager
        /// channel ends here.
        /// </summary>
        public IEnumerable<object> Visit(IBmEthernetGlobalTimeDomain globalTimeDomain, int parameters = 0)
        {
            return Enumerable.Empty<object>();
        }
    }
}
