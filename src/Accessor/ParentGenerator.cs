/*
 * Finds, for each kind of object in the bus navigator model, the object that stands one level
 * above it in a navigation tree. An item such as a processor maps to the collection that holds it,
 * read from its typed model parent. A collection maps to its owner through IBnObject.Parent. Where
 * the parent exposes no typed collection, the parent is wrapped in a BnNode together with the
 * access manager, and the one child node of the wanted ObjectType is chosen. The walk upward ends
 * at the bus navigator root, which maps to null.
 */
using System;
using System.Linq;

using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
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
    /// Each Visit overload is chosen by the static type of the visited object. The int argument,
    /// named version or parameters, is passed along but never read by these methods.
    /// </summary>
    class ParentGenerator : IBnVisitor<object, int>
    {
        /// <summary>
        /// Supplies the bus navigator root. It is also handed to every BnNode built here, so that
        /// node children are worked out in the same access context.
        /// </summary>
        private IBusAccessManagerInternal manager;

        public ParentGenerator(IBusAccessManagerInternal manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// A configuration's model parent is not used. The root is wrapped instead, and its
        /// Configurations child is returned. Single throws if the root has no such child or more
        /// than one.
        /// </summary>
        public object Visit(IBusConfiguration c, int version)
        {
            return new BnNode(manager.BusNavigator, manager).Children.Single((x) => (x.ObjectType == ObjectType.Configurations)).Object;
        }

        /// <summary>
        /// Items with a typed collection follow one pattern: cast the parent and return its
        /// collection property. A parent of any other type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public object Visit(IProcessor p, int version)
        {
            return ((IBusConfiguration)p.Parent).Processors;
        }

        /// <summary>
        /// Collections follow the opposite pattern: the owning object is the parent, so a
        /// processor's parent chain runs processor, then Processors, then configuration.
        /// </summary>
        public object Visit(IProcessors ps, int version)
        {
            return ((IBnObject)ps).Parent;
        }

        public object Visit(IHardware h, int version)
        {
            return ((IProcessor)h.Parent).Hardwares;
        }

        public object Visit(IHardwares hs, int version)
        {
            return ((IBnObject)hs).Parent;
        }

        public object Visit(IController c, int version)
        {
            return ((IHardware)c.Parent).Controllers;
        }

        public object Visit(IControllers cs, int version)
        {
            return ((IBnObject)cs).Parent;
        }

        /// <summary>
        /// The filter's parent offers no typed filters property here, so the node view of the
        /// parent is searched for its MonitoringFilters child instead.
        /// </summary>
        public object Visit(IMonitoringFilter f, int version)
        {
            return new BnNode(f.Parent, manager).Children.Single((x) => (x.ObjectType == ObjectType.MonitoringFilters)).Object;
        }

        public object Visit(IMonitoringFilters fs, int version)
        {
            return ((IBnObject)fs).Parent;
        }

        public object Visit(IMonitor m, int version)
        {
            var parentNode = new BnNode(m.Parent, manager);

            return parentNode.Children.Single((x) => x.ObjectType == ObjectType.Monitors).Object;
        }

        public object Visit(IMonitors ms, int version)
        {
            return ((IBnObject)ms).Parent;
        }

        public object Visit(IHostMonitoringOptions o, int version)
        {
            return ((IBnObject)o).Parent;
        }

        public object Visit(ILogging l, int version)
        {
            return new BnNode(l.Parent, manager).Children.Single((x) => x.ObjectType == ObjectType.Loggings).Object;
        }

        public object Visit(ILoggings ls, int version)
        {
            return ((IBnObject)ls).Parent;
        }

        public object Visit(IHostLoggingOptions o, int version)
        {
            return ((IBnObject)o).Parent;
        }

        public object Visit(IReplay r, int version)
        {
            return new BnNode(r.Parent, manager).Children.Single((x) => (x.ObjectType == ObjectType.Replays)).Object;
        }

        public object Visit(IReplays rs, int version)
        {
            return ((IBnObject)rs).Parent;
        }

        public object Visit(ICommunicationMatrix m, int version)
        {
            return new BnNode(m.Parent, manager).Children.Single((x) => (x.ObjectType == ObjectType.CommunicationMatrices)).Object;
        }

        public object Visit(ICommunicationMatrices ms, int version)
        {
            return ((IBnObject)ms).Parent;
        }

        public object Visit(INetworkNode n, int version)
        {
            return ((ICommunicationMatrix)n.Parent).NetworkNodes;
        }

        public object Visit(INetworkNodes ns, int version)
        {
            return ((IBnObject)ns).Parent;
        }

        public object Visit(IChannel channel, int version)
        {
            return ((INetworkNode)channel.Parent).Channels;
        }

        public object Visit(IChannels channels, int version)
        {
            return ((IBnObject)channels).Parent;
        }

        /// <summary>
        /// Resolved the same way as a plain network node: the communication matrix's NetworkNodes
        /// collection.
        /// </summary>
        public object Visit(IEthernetNetworkNode cs, int parameters = 0)
        {
            return ((ICommunicationMatrix)cs.Parent).NetworkNodes;
        }

        public object Visit(IEthernetChannel channel, int parameters = 0)
        {
            return ((INetworkNode)channel.Parent).Channels;
        }

        public object Visit(ISockets sockets, int parameters = 0)
        {
            return ((IBnObject)sockets).Parent;
        }

        /// <summary>
        /// A socket may sit directly under an Ethernet channel or be nested under another socket.
        /// The channel case is tested first, and both cases return the Sockets collection of the
        /// parent. Any other parent throws.
        /// </summary>
        public object Visit(ISocket socket, int parameters = 0)
        {
            var ch = socket.Parent as IEthernetChannel;
            if (ch != null)
                return ch.Sockets;

            var s = socket.Parent as ISocket;
            if (s != null)
                return s.Sockets;

            throw new Exception("parent structure invalid");
        }

        /// <summary>
        /// Finds which child collection of the parent holds this message, by comparing node keys
        /// one level down. Every (child, grandchild) pair of the parent node is listed, and the
        /// pairs whose grandchild key equals the message's own key are kept. For example, if the
        /// parent has children A and B and the message's key appears only under B, B's object is
        /// returned. Single throws if the key appears in no pair or in more than one.
        /// </summary>
        public object Visit(IMessage m, int version)
        {
            var thisNode = new BnNode(m, manager);

            var parentNode = new BnNode(m.Parent, manager);
            var signalsNode = parentNode.Children.SelectMany((a) => a.Children, (a, b) => new { a = a, b = b });
            var matches = signalsNode.Where((a) => (a.b.Key == thisNode.Key));

            return matches.Select((a) => (a.a)).Single().Object;
        }


        /// <summary>
        /// The collection's type depends on the parent node. Under a BmProcessingUnit the message
        /// lives in BmMessages; under any other parent it lives in Messages.
        /// </summary>
        public object Visit(IBmMessage message, int parameters = 0)
        {
            var parentNode = new BnNode(message.Parent, manager);

            if (parentNode.ObjectType == ObjectType.BmProcessingUnit)
                return parentNode.Children.Single((x) => (x.ObjectType == ObjectType.BmMessages)).Object;
            else
                return parentNode.Children.Single((x) => (x.ObjectType == ObjectType.Messages)).Object;
        }

        public object Visit(IBmGeneralPurposeMessage generalPurposeMessage, int parameters = 0)
        {
            var parentNode = new BnNode(generalPurposeMessage.Parent, manager);

            return parentNode.Children.Single((x) => (x.ObjectType == ObjectType.Messages)).Object;
        }


        public object Visit(IMessages messages, int version)
        {
            return ((IBnObject)messages).Parent;
        }

        public object Visit(IBmGlobalTimeDomains globalTimeDomains, int version)
        {
            return ((IBnObject)globalTimeDomains).Parent;
        }

        /// <summary>
        /// A global time domain is reported under its parent's BmGlobalTimeOffsets child node, not
        /// under a collection named after domains.
        /// </summary>
        public object Visit(IBmGlobalTimeDomain globalTimeDomain, int version)
        {
            return new BnNode(globalTimeDomain.Parent, manager).Children.Single((x) => (x.ObjectType == ObjectType.BmGlobalTimeOffsets)).Object;
        }

        public object Visit(IBmSignalGroups signalGroups, int version)
        {
            return ((IBnObject)signalGroups).Parent;
        }

        /// <summary>
        /// A signal group maps to its parent's BmSignalGroupSignals child node.
        /// </summary>
        public object Visit(IBmSignalGroup signalGroup, int version)
        {
            return new BnNode(signalGroup.Parent, manager).Children.Single((x) => (x.ObjectType == ObjectType.BmSignalGroupSignals)).Object;
        }

        /// <summary>
        /// FlexRay physical signals also reach this method, through the cast in their own overload.
        /// </summary>
        public object Visit(IPhysicalSignal p, int version)
        {
            return new BnNode(p.Parent, manager).Children.Single((x) => (x.ObjectType == ObjectType.Signals)).Object;
        }

        public object Visit(IPhysicalSignals physicalSignals, int version)
        {
            return ((IBnObject)physicalSignals).Parent;
        }


        public object Visit(IBaseGateway g, int version)
        {
            return ((IHardware)g.Parent).Gateways;
        }

        public object Visit(IBaseGateways gs, int version)
        {
            return ((IBnObject)gs).Parent;
        }

        /// <summary>
        /// The root has no parent. Returning null tells the caller to stop walking upward.
        /// </summary>
        public object Visit(IBusNavigator n, int version)
        {
            return null;
        }

        /// <summary>
        /// The configurations collection hangs directly under the root, taken from the manager
        /// rather than from any Parent property.
        /// </summary>
        public object Visit(IBusConfigurations cs, int version)
        {
            return manager.BusNavigator;
        }

        // fr  
        public object Visit(IFlexRayChannel c, int version)
        {
            // A FlexRay channel is placed under its parent's FlexRayCycle child node.
            return new BnNode(c.Parent, manager).Children.Single((x) => (x.ObjectType == ObjectType.FlexRayCycle)).Object;
        }
        /// <summary>
        /// A FlexRay frame is placed under its parent's FlexRayFramePdu child node.
        /// </summary>
        public object Visit(IFlexRayFrame m, int version)
        {
            return new BnNode(m.Parent, manager).Children.Single((x) => (x.ObjectType == ObjectType.FlexRayFramePdu)).Object;
        }

        /// <summary>
        /// The test runs on the model parent's interfaces, not on the node's ObjectType. Parents
        /// that are frames or FlexRay messages yield Messages; all other parents yield
        /// FlexRayFramePdu.
        /// </summary>
        public object Visit(IPdu m, int version)
        {
            var parentNode = new BnNode(m.Parent, manager);
            // if we get the child "PDUs" call from a Frame we have to get the "Messages" node instead
            if (m.Parent is IFlexRayFrame || m.Parent is IFlexRayMessage || m.Parent is IFrame)
                return parentNode.Children.Single((x) => (x.ObjectType == ObjectType.Messages)).Object;
            else
                return parentNode.Children.Single((x) => (x.ObjectType == ObjectType.FlexRayFramePdu)).Object;
        }

        public object Visit(IFlexRayFrames flexRayFrames, int version)
        {
            return ((IBnObject)flexRayFrames).Parent;
        }

        /// <summary>
        /// The extra Children.Any() test narrows the choice among FlexRayFramePdu nodes. If a
        /// parent has two such nodes and only one of them has children, that one is returned. If
        /// zero or two of them have children, Single throws.
        /// </summary>
        public object Visit(IFrame m, int version)
        {
            var parentNode = new BnNode(m.Parent, manager);
            // the frame should have PDUs
            return parentNode.Children.Single((x) => (x.ObjectType == ObjectType.FlexRayFramePdu && x.Children.Any())).Object;
        }

        // the bm message doesn't have a pdu, but the corresponding frame does (bm message are handled like frames)
        public object Visit(IBmFrame m, int version)
        {
            // Same rule as for IFrame: exactly one non-empty FlexRayFramePdu node must exist under
            // the parent.
            var parentNode = new BnNode(m.Parent, manager);
            // the bm frame should have PDUs
            return parentNode.Children.Single((x) => (x.ObjectType == ObjectType.FlexRayFramePdu && x.Children.Any())).Object;
        }

        public object Visit(IFrames ms, int version)
        {
            return ((IBnObject)ms).Parent;
        }

        public object Visit(IFlexRayPhysicalSignal s, int version)
        {
            // The cast picks the IPhysicalSignal overload at compile time, so a FlexRay signal
            // resolves to its parent's Signals node.
            return this.Visit((IPhysicalSignal)s, version);
        }

        public object Visit(IFlexRayMessage m, int version)
        {
            // Reuses the key search of the IMessage overload through the cast.
            return this.Visit((IMessage)m, version);
        }

        public object Visit(IBmChannel channel, int parameters = 0)
        {
            // A bus manager channel is resolved like a plain channel, through the network node's
            // Channels collection.
            return ((INetworkNode)channel.Parent).Channels;
        }

        public object Visit(IBmEthernetServices ethernetServices, int parameters = 0)
        {
            return ((IBnObject)ethernetServices).Parent;
        }

        public object Visit(IBmEthernetService ethernetService, int parameters = 0)
        {
            // Services, event groups, events and methods form a fixed chain. Each one casts its
            // parent to the level above and returns that level's collection.
            return ((IBmChannel)ethernetService.Parent).EthernetServices;
        }

        public object Visit(IBmEthernetEventGroups ethernetEventGroups, int parameters = 0)
        {
            return ((IBnObject)ethernetEventGroups).Parent;
        }

        public object Visit(IBmEthernetEventGroup ethernetEventGroup, int parameters = 0)
        {
            return ((IBmEthernetService)ethernetEventGroup.Parent).EthernetEventGroups;
        }

        public object Visit(IBmEthernetEvents ethernetEvents, int parameters = 0)
        {
            return ((IBnObject)ethernetEvents).Parent;
        }

        public object Visit(IBmEthernetEvent ethernetEvent, int parameters = 0)
        {
            return ((IBmEthernetEventGroup)ethernetEvent.Parent).EthernetEvents;
        }

        public object Visit(IBmEthernetMethods ethernetMethods, int parameters = 0)
        {
            return ((IBnObject)ethernetMethods).Parent;
        }

        public object Visit(IBmEthernetMethod ethernetMethod, int parameters = 0)
        {
            return ((IBmEthernetService)ethernetMethod.Parent).EthernetMethods;
        }

        public object Visit(IBmEthernetParameters ethernetParameters, int parameters = 0)
        {
            return ((IBnObject)ethernetParameters).Parent;
        }

        public object Visit(IBmEthernetParameter ethernetParameter, int parameters = 0)
        {
            // Parameters can sit in three kinds of parent, tested in this order: another parameter
            // (nesting), an event, or a method. The first match decides the collection returned.
            // Any other parent throws.
            var param = ethernetParameter.Parent as IBmEthernetParameter;
            if (param != null)
                return param.Parameters;

            var ev = ethernetParameter.Parent as IBmEthernetEvent;
            if (ev != null)
                return ev.EthernetParameters;

            var me = ethernetParameter.Parent as IBmEthernetMethod;
            if (me != null)
                return me.EthernetParameters;

            throw new Exception("parent structure invalid");
        }

        public object Visit(IBmFrameGatewayFilters frameGatewayFilters, int parameters = 0)
        {
            return ((IBnObject)frameGatewayFilters).Parent;
        }

        public object Visit(IBmFrameGatewayFilter frameGatewayFilter, int parameters = 0)
        {
            // The parent must be a frame gateway. The cast throws for any other type.
            return ((IBmFrameGateway)frameGatewayFilter.Parent).FrameGatewayFilters;
        }

        public object Visit(IBmEthernetGlobalTimeDomains globalTimeDomains, int parameters = 0)
        {
            return ((IBnObject)globalTimeDomains).Parent;
        }

        public object Visit(IBmEthernetGlobalTimeDomain globalTimeDomain, int parameters = 0)
        {
            // Ethernet global time domains belong to a bus manager channel's
            // EthernetGlobalTimeDomains collection.
            return ((IBmChannel)globalTimeDomain.Parent).EthernetGlobalTimeDomains;
        }
    }
}
