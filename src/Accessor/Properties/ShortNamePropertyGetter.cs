/*
 * Produces a sortable short label for each kind of bus configuration element. Single elements
 * mostly return their Name, a communication matrix adds its source DBC file in brackets, and the
 * two host option types return an empty string. Collection types have no name of their own, so
 * their label is the Key of the node that the injected IBusAccessManager holds for them, mostly
 * converted to a string. Only those collection overloads use the manager.
 */
using System;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager.Ethernet;
using torneTec.BusNavigator.Data.Model.Bus;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.Ethernet;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.FlexRay;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.Accessor;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor.Properties
{
    /// <summary>
    /// Implements IBnVisitor&lt;IComparable&gt; directly rather than deriving from
    /// PropertyGetterBase, so every overload is written out here and none falls back to a null
    /// default.
    /// </summary>
    internal class ShortNamePropertyGetter : IBnVisitor<IComparable>
    {
        private readonly IBusAccessManager manager;

        /// <summary>
        /// The manager is stored without a null check. A null manager only shows up when a
        /// collection overload calls GetNode, as a NullReferenceException.
        /// </summary>
        public ShortNamePropertyGetter(IBusAccessManager manager)
        {
            this.manager = manager;
        }

        public IComparable Visit(IBusNavigator n)
        {
            return n.Name;
        }

        public IComparable Visit(IBusConfiguration c)
        {
            return c.Name;
        }

        /// <summary>
        /// A collection's label is the string form of its node's Key, so collections sort by their
        /// keys and not by their contents.
        /// </summary>
        public IComparable Visit(IBusConfigurations cs)
        {
            return manager.GetNode(cs).Key.ToString();
        }

        public IComparable Visit(IProcessor p)
        {
            return p.Name;
        }

        public IComparable Visit(IProcessors ps)
        {
            return manager.GetNode(ps).Key.ToString();
        }

        public IComparable Visit(IHardware h)
        {
            return h.Name;
        }

        public IComparable Visit(IHardwares hs)
        {
            return manager.GetNode(hs).Key.ToString();
        }

        public IComparable Visit(IController c)
        {
            return c.Name;
        }

        public IComparable Visit(IControllers cs)
        {
            return manager.GetNode(cs).Key.ToString();
        }

        public IComparable Visit(IMonitoringFilter f)
        {
            return f.Name;
        }

        public IComparable Visit(IMonitoringFilters fs)
        {
            return manager.GetNode(fs).Key.ToString();
        }

        public IComparable Visit(IMonitor m)
        {
            return m.Name;
        }

        public IComparable Visit(IMonitors ms)
        {
            return manager.GetNode(ms).Key.ToString();
        }

        public IComparable Visit(IHostMonitoringOptions o)
        {
            // Host monitoring options have no short name; an empty value is returned.
            return string.Empty;
        }

        public IComparable Visit(ILogging l)
        {
            return l.Name;
        }

        public IComparable Visit(ILoggings ls)
        {
            return manager.GetNode(ls).Key.ToString();
        }

        public IComparable Visit(IHostLoggingOptions o)
        {
            // As with monitoring options, host logging options return an empty value instead
            // of a name.
            return string.Empty;
        }

        public IComparable Visit(IReplay r)
        {
            return r.Name;
        }

        public IComparable Visit(IReplays rs)
        {
            return manager.GetNode(rs).Key.ToString();
        }

        /// <summary>
        /// Combines the name with the source DBC file. For example, Name Body and file body.dbc
        /// give "Body [body.dbc]". A null part becomes empty in the interpolation, so a missing
        /// file gives "Body []".
        /// </summary>
        public IComparable Visit(ICommunicationMatrix m)
        {
            return $"{m.Name} [{m.SourceDBCFile}]";
        }

        public IComparable Visit(ICommunicationMatrices ms)
        {
            return manager.GetNode(ms).Key.ToString();
        }

        public IComparable Visit(INetworkNode n)
        {
            return n.Name;
        }

        public IComparable Visit(INetworkNodes ns)
        {
            return manager.GetNode(ns).Key.ToString();
        }

        /// <summary>
        /// Plain, Ethernet and FlexRay channels each need their own overload because the overload
        /// is chosen by the compile-time type, but all of them return Name.
        /// </summary>
        public IComparable Visit(IChannel c)
        {
            return c.Name;
        }

        public IComparable Visit(IEthernetNetworkNode c)
        {
            return c.Name;
        }

        public IComparable Visit(IEthernetChannel c)
        {
            return c.Name;
        }

        /// <summary>
        /// Unlike most collection overloads, sockets return Key itself without ToString. The label
        /// therefore has whatever type Key has, and if that is not a string it compares by that
        /// type's own ordering.
        /// </summary>
        public IComparable Visit(ISockets c)
        {
            return manager.GetNode(c).Key;
        }

        public IComparable Visit(ISocket c)
        {
            return c.Name;
        }

        public IComparable Visit(IFlexRayChannel c)
        {
            return c.Name;
        }

        public IComparable Visit(IChannels cs)
        {
            return manager.GetNode(cs).Key.ToString();
        }

        public IComparable Visit(IMessage m)
        {
            return m.Name;
        }

        /// <summary>
        /// Bus-manager messages and frames have overloads separate from IMessage and IFrame, yet
        /// they label the same way, by Name.
        /// </summary>
        public IComparable Visit(IBmMessage m)
        {
            return m.Name;
        }

        public IComparable Visit(IMessages ms)
        {
            return manager.GetNode(ms).Key.ToString();
        }

        public IComparable Visit(IFlexRayFrame m)
        {
            return m.Name;
        }

        public IComparable Visit(IFlexRayFrames ms)
        {
            return manager.GetNode(ms).Key.ToString();
        }

        public IComparable Visit(IFrame m)
        {
            return m.Name;
        }

        public IComparable Visit(IBmFrame m)
        {
            return m.Name;
        }

        public IComparable Visit(IFrames ms)
        {
            return manager.GetNode(ms).Key.ToString();
        }

        public IComparable Visit(IFlexRayMessage m)
        {
            return m.Name;
        }

        public IComparable Visit(IPhysicalSignal p)
        {
            return p.Name;
        }

        public IComparable Visit(IPhysicalSignals ps)
        {
            return manager.GetNode(ps).Key.ToString();
        }

        public IComparable Visit(IBaseGateway gateway)
        {
            return gateway.Name;
        }

        /// <summary>
        /// Gateways, like sockets, return the node Key without converting it to a string.
        /// </summary>
        public IComparable Visit(IBaseGateways gateways)
        {
            return manager.GetNode(gateways).Key;
        }

        public IComparable Visit(IFlexRayPhysicalSignal s)
        {
            return s.Name;
        }

        public IComparable Visit(IBmGeneralPurposeMessage generalPurposeMessage)
        {
            return generalPurposeMessage.Name;
        }

        /// <summary>
        /// Global time domains, signal groups and the Ethernet service, event-group, event, method
        /// and parameter collections follow the same key-string rule as the other collections,
        /// while their single members return Name.
        /// </summary>
        public IComparable Visit(IBmGlobalTimeDomains globalTimeDomains)
        {
            return manager.GetNode(globalTimeDomains).Key.ToString();
        }

        public IComparable Visit(IBmGlobalTimeDomain globalTimeDomain)
        {
            return globalTimeDomain.Name;
        }

        public IComparable Visit(IBmSignalGroups signalGroups)
        {
            return manager.GetNode(signalGroups).Key.ToString();
        }

        public IComparable Visit(IBmSignalGroup signalGroup)
        {
            return signalGroup.Name;
        }

        public IComparable Visit(IBmChannel channel)
        {
            return channel.Name;
        }

        public IComparable Visit(IBmEthernetServices ethernetServices)
        {
            return manager.GetNode(ethernetServices).Key.ToString();
        }

        public IComparable Visit(IBmEthernetService ethernetService)
        {
            return ethernetService.Name;
        }

        public IComparable Visit(IBmEthernetEventGroups ethernetEventGroups)
        {
            return manager.GetNode(ethernetEventGroups).Key.ToString();
        }

        public IComparable Visit(IBmEthernetEventGroup ethernetEventGroup)
        {
            return ethernetEventGroup.Name;
        }

        public IComparable Visit(IBmEthernetEvents ethernetEvents)
        {
            return manager.GetNode(ethernetEvents).Key.ToString();
        }

        public IComparable Visit(IBmEthernetEvent ethernetEvent)
        {
            return ethernetEvent.Name;
        }

        public IComparable Visit(IBmEthernetMethods ethernetMethods)
        {
            return manager.GetNode(ethernetMethods).Key.ToString();
        }

        public IComparable Visit(IBmEthernetMethod ethernetMethod)
        {
            return ethernetMethod.Name;
        }

        public IComparable Visit(IBmEthernetParameters ethernetParameters)
        {
            return manager.GetNode(ethernetParameters).Key.ToString();
        }

        public IComparable Visit(IBmEthernetParameter ethernetParameter)
        {
            return ethernetParameter.Name;
        }

        public IComparable Visit(IBmFrameGatewayFilters frameGatewayFilters)
        {
            return manager.GetNode(frameGatewayFilters).Key.ToString();
        }

        public IComparable Visit(IBmFrameGatewayFilter frameGatewayFilter)
        {
            return frameGatewayFilter.Name;
        }
        /// <summary>
        /// The Ethernet global time domain pair follows the same split: the collection gets its
        /// node key as a string, and the single domain gets its Name.
        /// </summary>
        public IComparable Visit(IBmEthernetGlobalTimeDomains globalTimeDomains)
        {
            return manager.GetNode(globalTimeDomains).Key.ToString();
        }

        public IComparable Visit(IBmEthernetGlobalTimeDomain globalTimeDomain)
        {
            return globalTimeDomain.Name;
        }
    }
}
