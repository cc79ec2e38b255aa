/*
 * Wraps another IBnVisitor and passes every visit straight through to it, so a Checker can stand
 * wherever the visitor interface is expected. The constructor stores a predicate over T1 and the
 * inner visitor. Each Visit overload hands its element and the caller's T2 argument to the inner
 * visitor's overload with the same parameter type, and returns that result unchanged. Checker
 * keeps no state besides these two readonly references, so results, traversal into children and
 * any side effects all come from the inner visitor.
 */
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager.Ethernet;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.Ethernet;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.FlexRay;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using System;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
    /// <summary>
    /// Visitor which holds a predicate and forwards each visited element to the inner visitor.
    /// </summary>
    /// <typeparam name="T1">Generic parameter 1 passed to visit.</typeparam>
    /// <typeparam name="T2">Generic parameter 2 passed to visit.</typeparam>
    internal class Checker<T1, T2> : IBnVisitor<T1, T2>
    {
        /// <summary>
        /// Receives every call. It is set once in the constructor, so the wrapped visitor cannot be
        /// replaced for the life of this Checker. There is no null check, so a null value here
        /// surfaces as a NullReferenceException on the first Visit call.
        /// </summary>
        private readonly IBnVisitor<T1, T2> innerVisitor;

        /// <summary>
        /// Predicate over values of type T1, the same type every Visit overload returns; it is
        /// fixed at construction and cannot be reassigned.
        /// </summary>
        private readonly Predicate<T1> predicate;

        /// <summary>
        /// Initializes a new instance of the <see cref="Checker{T1,T2}"/> class.
        /// </summary>
        /// <param name="predicate">predicate stored by this visitor.</param>
        /// <param name="innerVisitor">visitor to which each visit is forwarded.</param>
        public Checker(System.Predicate<T1> predicate, IBnVisitor<T1, T2> innerVisitor)
        {
            // Both assignments copy references, so the caller keeps sharing the same predicate
            // delegate and inner visitor instance. Later changes to the inner visitor's own state
            // are seen by visits made through this Checker.
            this.predicate = predicate;
            this.innerVisitor = innerVisitor;
        }

        /// <inheritdoc/>
        public T1 Visit(IBusNavigator n, T2 parameters = default(T2))
        {
            // Whatever parameters value arrives, including an omitted one filled with default(T2),
            // reaches the inner visitor unchanged. For a reference-type T2 that default is null
            // and for a numeric T2 it is zero, so the inner visitor must cope with either.
            return innerVisitor.Visit(n, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBusConfiguration c, T2 parameters = default(T2))
        {
            // Default argument values come from the static type used at the call site. Calling
            // through an IBnVisitor<T1,T2> reference uses the interface's defaults, while calling
            // through a Checker<T1,T2> reference uses the default(T2) declared here.
            return innerVisitor.Visit(c, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBusConfigurations cs, T2 parameters = default(T2))
        {
            // Collection overloads such as this one forward the collection object as a whole.
            // Checker does not enumerate its items, so whether each configuration gets visited is
            // decided inside the inner visitor.
            return innerVisitor.Visit(cs, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IProcessor p, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(p, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IProcessors ps, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(ps, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IHardware h, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(h, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IHardwares hardwares, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(hardwares, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IController c, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(c, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IControllers controllers, T2 parameters = default(T2))
        {
            // Same pass-through as the single controller overload above. The result returned for
            // the collection is whatever the inner visitor computes, not an aggregate built here.
            return innerVisitor.Visit(controllers, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmGlobalTimeDomains globalTimeDomains, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(globalTimeDomains, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmSignalGroups signalGroups, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(signalGroups, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmSignalGroup signalGroup, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(signalGroup, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmGlobalTimeDomain globalTimeDomain, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(globalTimeDomain, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IMonitoringFilter f, T2 parameters = default(T2))
        {
            // Any exception thrown by the inner visitor propagates to the caller unchanged,
            // because no overload here catches or wraps it.
            return innerVisitor.Visit(f, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IMonitoringFilters fs, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(fs, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IMonitor m, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(m, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IMonitors ms, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(ms, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IHostMonitoringOptions o, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(o, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(ILogging l, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(l, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(ILoggings ls, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(ls, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IHostLoggingOptions o, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(o, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IReplay r, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(r, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IReplays replays, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(replays, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(ICommunicationMatrix m, T2 parameters = default(T2))
        {
            // A result of null or default(T1) from the inner visitor is returned as is; Checker
            // adds no fallback value for any element type.
            return innerVisitor.Visit(m, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(ICommunicationMatrices communicationMatrices, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(communicationMatrices, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(INetworkNode n, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(n, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(INetworkNodes networkNodes, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(networkNodes, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IChannel channel, T2 parameters = default(T2))
        {
            // Overloads are chosen by the compile-time type of the argument. Inside this method
            // channel is typed IChannel, so the call goes to the inner visitor's IChannel overload
            // even when the object is an Ethernet or FlexRay channel.
            return innerVisitor.Visit(channel, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IEthernetNetworkNode networkNode, T2 parameters = default(T2))
        {
            // A caller holding the node as IEthernetNetworkNode reaches this overload rather than
            // the INetworkNode one, and the inner visitor's matching IEthernetNetworkNode overload
            // receives it.
            return innerVisitor.Visit(networkNode, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IEthernetChannel channel, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(channel, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(ISockets sockets, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(sockets, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(ISocket socket, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(socket, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IFlexRayChannel c, T2 parameters = default(T2))
        {
            // As in the Ethernet channel case, this overload keeps the FlexRay-specific static
            // type, so the inner visitor's IFlexRayChannel overload handles it.
            return innerVisitor.Visit(c, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IChannels channels, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(channels, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IMessage m, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(m, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmMessage message, T2 parameters = default(T2))
        {
            // IMessage, IBmMessage and IBmGeneralPurposeMessage each have their own overload.
            // Which one runs depends on how the caller types the reference, and the same choice
            // carries over to the inner call.
            return innerVisitor.Visit(message, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmGeneralPurposeMessage generalPurposeMessage, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(generalPurposeMessage, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IMessages messages, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(messages, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IFlexRayFrame m, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(m, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IFlexRayFrames flexRayFrames, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(flexRayFrames, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(torneTec.BusNavigator.Data.Model.Bus.Interfaces.IFrame m, T2 parameters = default(T2))
        {
            // The frame type is written with its full namespace, so this overload names the IFrame
            // from the Bus.Interfaces namespace whatever other types of that simple name the using
            // directives bring in.
            return innerVisitor.Visit(m, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmFrame m, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(m, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IPdu m, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(m, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IFrames ms, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(ms, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IFlexRayMessage m, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(m, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IPhysicalSignal p, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(p, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IPhysicalSignals physicalSignals, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(physicalSignals, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBaseGateway baseGateway, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(baseGateway, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBaseGateways baseGateways, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(baseGateways, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IFlexRayPhysicalSignal s, T2 parameters = default(T2))
        {
            // As with the other FlexRay overloads, the more specific signal interface selects a
            // separate inner overload from the IPhysicalSignal one above.
            return innerVisitor.Visit(s, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmChannel channel, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(channel, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmEthernetServices ethernetServices, T2 parameters = default(T2))
        {
            // The Ethernet overloads from here down come in collection and item pairs for
            // services, event groups, events, methods and parameters. Checker visits none of the
            // nested items itself, so descending from a service to its events happens only if the
            // inner visitor does it.
            return innerVisitor.Visit(ethernetServices, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmEthernetService ethernetService, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(ethernetService, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmEthernetEventGroups ethernetEventGroups, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(ethernetEventGroups, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmEthernetEventGroup ethernetEventGroup, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(ethernetEventGroup, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmEthernetEvents ethernetEvents, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(ethernetEvents, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmEthernetEvent ethernetEvent, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(ethernetEvent, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmEthernetMethods ethernetMethods, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(ethernetMethods, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmEthernetMethod ethernetMethod, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(ethernetMethod, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmEthernetParameters ethernetParameters, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(ethernetParameters, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmEthernetParameter ethernetParameter, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(ethernetParameter, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmFrameGatewayFilters frameGatewayFilters, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(frameGatewayFilters, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmFrameGatewayFilter frameGatewayFilter, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(frameGatewayFilter, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmEthernetGlobalTimeDomains globalTimeDomains, T2 parameters = default(T2))
        {
            return innerVisitor.Visit(globalTimeDomains, parameters);
        }

        /// <inheritdoc/>
        public T1 Visit(IBmEthernetGlobalTimeDomain globalTimeDomain, T2 parameters = default(T2))
        {
            // Every IBnVisitor<T1,T2> member without a default body must be implemented here. A
            // new Visit overload added to that interface therefore needs a matching forwarding
            // overload in this class, or the class will not compile.
            return innerVisitor.Visit(globalTimeDomain, parameters);
        }
    }
}
