/*
 * Wraps another IBnVisitor<T1, T2> and post-processes its answers. Every Visit overload hands the
 * node and the parameters unchanged to the same overload of the wrapped visitor, runs the stored
 * function on what comes back, and returns that value. The wrapper keeps no state beyond the two
 * references set in the constructor, so one instance can serve any number of visits. Because the
 * function maps T1 to T1, wrappers can be nested: new Converter(f, new Converter(g, v)).Visit(x)
 * returns f(g(v.Visit(x))).
 */
using System;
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
    class Converter<T1, T2> : IBnVisitor<T1, T2>
    {
        /// <summary>
        /// The visitor that does the real work for each node, and whose result becomes the input to
        /// function. It is not checked for null, so a null here only shows up as a
        /// NullReferenceException on the first Visit call, not at construction.
        /// </summary>
        private readonly IBnVisitor<T1, T2> innerVisitor;
        /// <summary>
        /// Applied once to the value the inner visitor returns for the node passed in. If the inner
        /// visitor walks child nodes by calling its own Visit methods, those intermediate results
        /// do not pass through this function; only the final value handed back to this wrapper is
        /// transformed.
        /// </summary>
        private readonly Func<T1, T1> function;

        /// <summary>
        /// The function comes first and the wrapped visitor second. Both are stored as given,
        /// without any validation.
        /// </summary>
        public Converter(Func<T1, T1> function, IBnVisitor<T1, T2> innerVisitor)
        {
            this.function = function;
            this.innerVisitor = innerVisitor;
        }

        /// <summary>
        /// Every overload below follows this pattern. The argument is forwarded with the same
        /// compile-time type, so C# overload resolution picks the matching overload on the inner
        /// visitor, and the result is then transformed. Example: with T1 = int, function x =&gt; x
        /// * 2 and an inner visitor that returns 3 for this node, the call returns 6. The default
        /// for parameters only applies when the call is made through the Converter type; a call
        /// through IBnVisitor uses the interface's default. In either case the value is passed on
        /// explicitly, so the inner visitor's own default is never used.
        /// </summary>
        public T1 Visit(IBusNavigator n, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(n, parameters));
        }

        public T1 Visit(IBusConfiguration c, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(c, parameters));
        }

        public T1 Visit(IBusConfigurations cs, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(cs, parameters));
        }

        public T1 Visit(IProcessor p, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(p, parameters));
        }

        public T1 Visit(IProcessors ps, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(ps, parameters));
        }


        /// <summary>
        /// Overloads come in element and collection pairs, such as IHardware and IHardwares here.
        /// The overload is chosen by the compile-time type of the argument, not by the runtime
        /// object, and that same choice is repeated on the inner visitor.
        /// </summary>
        public T1 Visit(IHardware h, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(h, parameters));
        }

        public T1 Visit(IHardwares hardwares, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(hardwares, parameters));
        }


        public T1 Visit(IController c, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(c, parameters));
        }

        public T1 Visit(IControllers controllers, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(controllers, parameters));
        }

        public T1 Visit(IBmGlobalTimeDomains globalTimeDomains, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(globalTimeDomains, parameters));
        }

        public T1 Visit(IBmGlobalTimeDomain globalTimeDomain, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(globalTimeDomain, parameters));
        }

        public T1 Visit(IBmSignalGroups signalGroups, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(signalGroups, parameters));
        }

        public T1 Visit(IBmSignalGroup signalGroup, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(signalGroup, parameters));
        }


        /// <summary>
        /// Monitoring, logging and replay nodes, including the host option objects, get no special
        /// handling. Whatever the inner visitor returns, including null or default(T1), goes
        /// straight to function, which must be able to cope with it.
        /// </summary>
        public T1 Visit(IMonitoringFilter f, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(f, parameters));
        }

        public T1 Visit(IMonitoringFilters fs, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(fs, parameters));
        }

        public T1 Visit(IMonitor m, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(m, parameters));
        }

        public T1 Visit(IMonitors ms, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(ms, parameters));
        }

        public T1 Visit(IHostMonitoringOptions o, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(o, parameters));
        }

        public T1 Visit(ILogging l, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(l, parameters));
        }

        public T1 Visit(ILoggings ls, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(ls, parameters));
        }

        public T1 Visit(IHostLoggingOptions o, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(o, parameters));
        }

        public T1 Visit(IReplay r, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(r, parameters));
        }

        public T1 Visit(IReplays replays, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(replays, parameters));
        }


        public T1 Visit(ICommunicationMatrix m, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(m, parameters));
        }

        public T1 Visit(ICommunicationMatrices communicationMatrices, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(communicationMatrices, parameters));
        }


        public T1 Visit(INetworkNode n, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(n, parameters));
        }

        public T1 Visit(INetworkNodes networkNodes, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(networkNodes, parameters));
        }

        /// <summary>
        /// IChannel, IEthernetChannel, IFlexRayChannel and IBmChannel each have their own overload.
        /// A channel held in a variable typed as IChannel reaches Visit(IChannel), both here and in
        /// the inner visitor, even if the object also implements a more specific channel interface.
        /// </summary>
        public T1 Visit(IChannel channel, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(channel, parameters));
        }

        public T1 Visit(IEthernetNetworkNode networkNode, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(networkNode, parameters));
        }

        public T1 Visit(IEthernetChannel channel, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(channel, parameters));
        }

        public T1 Visit(ISockets sockets, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(sockets, parameters));
        }

        public T1 Visit(ISocket socket, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(socket, parameters));
        }

        public T1 Visit(IFlexRayChannel c, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(c, parameters));
        }

        public T1 Visit(IChannels channels, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(channels, parameters));
        }


        public T1 Visit(IMessage m, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(m, parameters));
        }

        public T1 Visit(IBmMessage message, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(message, parameters));
        }


        public T1 Visit(IBmGeneralPurposeMessage generalPurposeMessage, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(generalPurposeMessage, parameters));
        }

        public T1 Visit(IMessages messages, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(messages, parameters));
        }


        /// <summary>
        /// As with channels, IFrame, IBmFrame and IFlexRayFrame are separate overloads, and the
        /// static type of the argument alone decides which inner overload handles a frame.
        /// </summary>
        public T1 Visit(IFrame m, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(m, parameters));
        }

        public T1 Visit(IBmFrame m, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(m, parameters));
        }

        public T1 Visit(IPdu m, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(m, parameters));
        }

        public T1 Visit(IFrames ms, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(ms, parameters));
        }

        public T1 Visit(IFlexRayFrame m, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(m, parameters));
        }

        public T1 Visit(IFlexRayFrames flexRayFrames, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(flexRayFrames, parameters));
        }

        public T1 Visit(IFlexRayMessage m, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(m, parameters));
        }

        public T1 Visit(IPhysicalSignal p, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(p, parameters));
        }

        public T1 Visit(IPhysicalSignals physicalSignals, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(physicalSignals, parameters));
        }

        /// <summary>
        /// If the inner visitor throws, the exception propagates unchanged and function is not
        /// called for that node.
        /// </summary>
        public T1 Visit(IBaseGateway gateway, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(gateway, parameters));
        }

        public T1 Visit(IBaseGateways gateways, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(gateways, parameters));
        }

        public T1 Visit(IFlexRayPhysicalSignal s, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(s, parameters));
        }

        public T1 Visit(IBmChannel channel, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(channel, parameters));
        }

        /// <summary>
        /// function runs only after the inner visit of the node has returned. It therefore sees the
        /// complete result for this Ethernet service subtree, never a partial one.
        /// </summary>
        public T1 Visit(IBmEthernetServices ethernetServices, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(ethernetServices, parameters));
        }

        public T1 Visit(IBmEthernetService ethernetService, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(ethernetService, parameters));
        }

        public T1 Visit(IBmEthernetEventGroups ethernetEventGroups, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(ethernetEventGroups, parameters));
        }

        public T1 Visit(IBmEthernetEventGroup ethernetEventGroup, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(ethernetEventGroup, parameters));
        }

        public T1 Visit(IBmEthernetEvents ethernetEvents, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(ethernetEvents, parameters));
        }

        public T1 Visit(IBmEthernetEvent ethernetEvent, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(ethernetEvent, parameters));
        }

        public T1 Visit(IBmEthernetMethods ethernetMethods, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(ethernetMethods, parameters));
        }

        public T1 Visit(IBmEthernetMethod ethernetMethod, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(ethernetMethod, parameters));
        }

        public T1 Visit(IBmEthernetParameters ethernetParameters, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(ethernetParameters, parameters));
        }

        public T1 Visit(IBmEthernetParameter ethernetParameter, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(ethernetParameter, parameters));
        }

        public T1 Visit(IBmFrameGatewayFilters frameGatewayFilters, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(frameGatewayFilters, parameters));
        }

        public T1 Visit(IBmFrameGatewayFilter frameGatewayFilters, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(frameGatewayFilters, parameters));
        }

        public T1 Visit(IBmEthernetGlobalTimeDomains globalTimeDomains, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(globalTimeDomains, parameters));
        }

        /// <summary>
        /// All overloads share the same body. If a node type is added to IBnVisitor, this class
        /// needs a matching method that forwards to the same overload and applies function, or it
        /// will no longer compile.
        /// </summary>
        public T1 Visit(IBmEthernetGlobalTimeDomain globalTimeDomain, T2 parameters = default)
        {
            return this.function(innerVisitor.Visit(globalTimeDomain, parameters));
        }
    }
}
