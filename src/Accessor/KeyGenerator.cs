/*
 * Builds a string key for each kind of bus-configuration object through a visitor with one Visit
 * overload per object type. Overloads that name the int argument version treat it as a data-format
 * version. Single items are keyed by an identifier, a name, or a Tuple rendered with ToString,
 * such as (7, Speed, T). Collection objects get a fixed ObjectType name. Several overloads add
 * fields once the version reaches a threshold, so one object can yield different keys under
 * different versions. The manager is used only when a key depends on the bus type.
 */
using System;

using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Accessor;
using torneTec.BusNavigator.Configuration.Accessor;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager.Ethernet;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.Ethernet;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.FlexRay;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.Internal;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
    /// <summary>
    /// Each overload returns the key for one object kind; the overloads whose int argument is named
    /// parameters never read it.
    /// </summary>
    internal class KeyGenerator : IBnVisitor<string, int>
    {
        /// <summary>
        /// Read only to build BnNode instances that report the bus type of a communication matrix
        /// or a message collection.
        /// </summary>
        private readonly IBusAccessManagerInternal manager;

        public KeyGenerator(IBusAccessManagerInternal manager)
        {
            this.manager = manager;
        }
        
        /// <summary>
        /// Keys a configuration by the ID seen through IBusConfigurationBase, so the visited object
        /// must also implement that interface or the cast throws.
        /// </summary>
        public string Visit(IBusConfiguration m, int version)
        {
            return ((IBusConfigurationBase)m).ID;
        }


        /// <summary>
        /// FlexRay messages take their ID from the absolutely scheduled timing rather than the
        /// message ID, and from version 3 the direction is appended. Other protocols give (ID,
        /// name, type) at every version: ID 7, name Speed and a type named T render as (7, Speed,
        /// T).
        /// </summary>
        public string Visit(IMessage m, int version)
        {
            if (m.ProtocolType == ProtocolType.FlexRay)
            {
                if (version >= 3)
                {
                    var id = ((IFlexRayMessage)m).AbsolutelyScheduledTiming.ID;
                    var name = m.Name;
                    var type = m.MessageType.ToString();
                    var dir  = m.Direction.ToString();

                    return Tuple.Create(id, name, type, dir).ToString();
                }
                else
                {
                    var id = ((IFlexRayMessage)m).AbsolutelyScheduledTiming.ID;
                    var name = m.Name;
                    var type = m.MessageType.ToString();

                    return Tuple.Create(id, name, type).ToString();
                }
            }

            var id1 = m.ID;
            var name1 = m.Name;
            var type1 = m.MessageType.ToString();

            return Tuple.Create(id1, name1, type1).ToString();
        }

        /// <summary>
        /// General-purpose messages carry the direction at every version, unlike IBmMessage below.
        /// </summary>
        public string Visit(IBmGeneralPurposeMessage generalPurposeMessage, int version)
        {
            var id = generalPurposeMessage.ID;
            var name = generalPurposeMessage.Name;
            var type = generalPurposeMessage.MessageType.ToString();
            var dir  = generalPurposeMessage.Direction.ToString();

            return Tuple.Create(id, name, type, dir).ToString();
        }

        /// <summary>
        /// The direction is added only from version 5, so the same message gives (ID, name, type)
        /// at version 4 and (ID, name, type, direction) at version 5, and keys written under one
        /// version do not match the other.
        /// </summary>
        public string Visit(IBmMessage message, int version)
        {
            var id = message.ID;
            var name = message.Name;
            var type = message.MessageType.ToString();

            if (version >= 5)
            {
                var dir  = message.Direction.ToString();

                return Tuple.Create(id, name, type, dir).ToString();
            }
            else
            {
                return Tuple.Create(id, name, type).ToString();
            }
        }

        public string Visit(IHardware h, int version)
        {
            return h.BusType.ToString();
        }

        public string Visit(IController c, int version)
        {
            return c.Identifier;
        }


		/// <summary>
		/// Order matters: an object implementing IBmIdentifier is keyed by that identifier even on
		/// a FlexRay bus. Otherwise a FlexRay matrix uses its name and any other matrix uses its
		/// DatabaseID, which requires the matrix to implement ICommunicationMatrixInternal.
		/// </summary>
		public string Visit(ICommunicationMatrix m, int version)
        {
			if (m is IBmIdentifier)
			{
				return (m as IBmIdentifier).BmIdentifier;
			}
			else
			{
                if (new BnNode(m, manager).GetBusType() == BusType.FlexRay)
                {
                    return m.Name;
				}

                return ((ICommunicationMatrixInternal)m).DatabaseID.ToString();

            }
        }

        /// <summary>
        /// Tries IGateway first and IBmFrameGateway second; an object of neither kind gets an empty
        /// key, so all such gateways share the same key.
        /// </summary>
        public string Visit(IBaseGateway baseGateway, int version)
        {
            var gateway = baseGateway as IGateway;
            if (gateway != null)
            {
                return gateway.Name;
            }

            var frameGateway = baseGateway as IBmFrameGateway;
            if (frameGateway != null)
            {
                return frameGateway.BmIdentifier;
            }

            return string.Empty;
        }


        /// <summary>
        /// Uses the same type dispatch for gateway collections, returning the ObjectType name for
        /// the concrete collection kind or an empty string.
        /// </summary>
        public string Visit(IBaseGateways baseGateways, int version)
        {
            if (baseGateways is IGateways)
            {
                return ObjectType.Gateways.ToString();
            }
            if (baseGateways is IBmFrameGateways)
            {
                return ObjectType.BmFrameGateways.ToString();
            }     
            return string.Empty;
        }

        public string Visit(IPhysicalSignal signal, int version)
        {
            return signal.Name;
        }

        public string Visit(IProcessor p, int version)
        {
            return p.ID;
        }

        /// <summary>
        /// Collection keys such as this one are a fixed ObjectType name, so they say which
        /// collection is meant, not what it holds.
        /// </summary>
        public string Visit(IProcessors ps, int version)
        {
            return ObjectType.Processors.ToString();
        }

        public string Visit(IHardwares hs, int version)
        {
            return ObjectType.Hardwares.ToString();
        }

        public string Visit(IPhysicalSignals ss, int version)
        {
            return ObjectType.PhysicalSignals.ToString();
        }

        public string Visit(IControllers cs, int version)
        {
            return ObjectType.Controllers.ToString();
        }

        public string Visit(IMonitoringFilter f, int version)
        {
            return f.Name;
        }

        public string Visit(IMonitoringFilters fs, int version)
        {
            return ObjectType.MonitoringFilters.ToString();
        }

        /// <summary>
        /// Adding the protocol type lets monitors share a name across protocols: a monitor named M
        /// gives (M, A) under protocol type A and (M, B) under B. Logging and replay keys follow
        /// the same pattern.
        /// </summary>
        public string Visit(IMonitor m, int version)
        {
            return Tuple.Create(m.Name, m.ProtocolType.ToString()).ToString();
        }

        public string Visit(IMonitors ms, int version)
        {
            return ObjectType.Monitors.ToString();
        }

        public string Visit(IHostMonitoringOptions o, int version)
        {
            return ObjectType.HostMonitoringOptions.ToString();
        }

        public string Visit(ILogging l, int version)
        {
            return Tuple.Create(l.Name, l.ProtocolType.ToString()).ToString();
        }

        public string Visit(ILoggings ls, int version)
        {
            return ObjectType.Loggings.ToString();
        }

        public string Visit(IHostLoggingOptions o, int version)
        {
            return ObjectType.HostLoggingOptions.ToString();
        }

        public string Visit(IReplay r, int version)
        {
            return Tuple.Create(r.Name, r.ProtocolType.ToString()).ToString();
        }

        public string Visit(IReplays rs, int version)
        {
            return ObjectType.Replays.ToString();
        }

        public string Visit(ICommunicationMatrices ms, int version)
        {
            return ObjectType.CommunicationMatrices.ToString();
        }

        public string Visit(INetworkNode n, int version)
        {
            return n.Name;
        }

        public string Visit(INetworkNodes ns, int version)
        {
            return ObjectType.Nodes.ToString();
        }

        public string Visit(IChannel channel, int version)
        {
            return channel.ID;
        }

		/// <summary>
		/// Ethernet nodes and channels are keyed by name alone.
		/// </summary>
		public string Visit(IEthernetNetworkNode cs, int parameters = 0)
		{
			return cs.Name;
		}

		public string Visit(IEthernetChannel channel, int parameters = 0)
		{
			return channel.Name;
		}

		public string Visit(ISockets sockets, int parameters = 0)
		{
			return ObjectType.Sockets.ToString();
		}

		/// <summary>
		/// Tuple.ToString formats SocketType through its own ToString, giving a key of the form
		/// (name, socket type).
		/// </summary>
		public string Visit(ISocket socket, int parameters = 0)
		{
			return Tuple.Create(socket.Name, socket.SocketType).ToString();
		}

		public string Visit(IChannels channels, int version)
        {
            return ObjectType.Channels.ToString();
        }

        /// <summary>
        /// A message collection on a FlexRay bus gets FlexRayMessages and any other gets Messages.
        /// The key therefore depends on the bus that BnNode reports for the collection.
        /// </summary>
        public string Visit(IMessages messages, int version)
        {
            if (new BnNode(messages, manager).GetBusType() == BusType.FlexRay)
            {
                return ObjectType.FlexRayMessages.ToString();
            }

            return ObjectType.Messages.ToString();
        }

        public string Visit(IBmGlobalTimeDomains globalTimeDomains, int version)
        {
            return ObjectType.BmGlobalTimeDomains.ToString();
        }

        /// <summary>
        /// The key is the numeric domain ID rendered as text, not a name.
        /// </summary>
        public string Visit(IBmGlobalTimeDomain globalTimeDomain, int version)
        {
            return globalTimeDomain.DomainId.Value.ToString();
        }

        public string Visit(IBmSignalGroups signalGroups, int version)
        {
            return ObjectType.BmSignalGroups.ToString();
        }

        public string Visit(IBmSignalGroup signalGroup, int version)
        {
            return signalGroup.BmIdentifier;
        }

        public string Visit(IBusNavigator n, int version)
        {
            return ObjectType.BusNavigator.ToString();
        }

        public string Visit(IBusConfigurations cs, int version)
        {
            return ObjectType.BusConfigurations.ToString();
        }

        /// <summary>
        /// The frame timing supplies the slot, base cycle, cycle repetition and timing ID. From
        /// version 3 the name and direction follow. At exactly DataFormat.SecondVersion only the
        /// name follows. Any other lower version keys by the four timing values alone.
        /// </summary>
        public string Visit(IFlexRayFrame m, int version)
        {
            IFlexRayFrameTiming t = m.Timing;

            if (version >= 3)
            {
                return
                    Tuple.Create(t.SlotId, t.BaseCycle, t.CycleRepetition, t.ID, m.Name, m.Direction).ToString();
            }
            else if (version ==  DataFormat.SecondVersion)
            {
                return
                    Tuple.Create(t.SlotId, t.BaseCycle, t.CycleRepetition, t.ID, m.Name).ToString();
            }
            else
            {
                return
                    Tuple.Create(t.SlotId, t.BaseCycle, t.CycleRepetition, t.ID).ToString();
            }
        }

        public string Visit(IFrames ms, int version)
        {
            return ObjectType.Frames.ToString();
        }

        public string Visit(IFrame m, int version)
        {
            return m.Name;
        }

        /// <summary>
        /// From DataFormat.FourthVersion the ID is appended after the name and direction; earlier
        /// versions key by name and direction only.
        /// </summary>
        public string Visit(IBmFrame m, int version)
        {
            if (version >= DataFormat.FourthVersion)
            {
                return Tuple.Create(m.Name, m.Direction, m.ID).ToString();
            }
            else
            {
                return Tuple.Create(m.Name, m.Direction).ToString();
            }
        }

        public string Visit(IPdu m, int version)
        {
            return m.Name;
        }

        /// <summary>
        /// FlexRay frame collections share the Frames key with IFrames, so the two cannot be told
        /// apart by key alone.
        /// </summary>
        public string Visit(IFlexRayFrames flexRayFrames, int version)
        {
            return ObjectType.Frames.ToString();
        }

        public string Visit(IFlexRayChannel c, int version)
        {
            return c.ID;
        }

	    /// <summary>
	    /// The cast makes overload resolution pick the IPhysicalSignal overload at compile time;
	    /// without it, this method would be chosen again and recurse without end. FlexRay signals
	    /// therefore get the same name key as any physical signal.
	    /// </summary>
	    public string Visit(IFlexRayPhysicalSignal s, int version)
	    {
		    return Visit((IPhysicalSignal)s, version);
        }

	    /// <summary>
	    /// The same cast pattern routes FlexRay messages to the IMessage overload, which handles
	    /// the FlexRay timing ID itself.
	    /// </summary>
	    public string Visit(IFlexRayMessage m, int version)
	    {
            return Visit((IMessage)m, version);
        }

        public string Visit(IBmChannel channel, int parameters = 0)
		{
			return channel.ID;
		}

		/// <summary>
		/// Ethernet service, event group, event, method and parameter collections get fixed
		/// ObjectType names, while the items inside them are keyed by BmIdentifier.
		/// </summary>
		public string Visit(IBmEthernetServices ethernetServices, int parameters = 0)
		{
			return ObjectType.BmEthernetServices.ToString();
		}

		public string Visit(IBmEthernetService ethernetService, int parameters = 0)
		{
			return ethernetService.BmIdentifier;
		}

		public string Visit(IBmEthernetEventGroups ethernetEventGroups, int parameters = 0)
		{
			return ObjectType.BmEthernetEventGroups.ToString();
		}

		public string Visit(IBmEthernetEventGroup ethernetEventGroup, int parameters = 0)
		{
			return ethernetEventGroup.BmIdentifier;
		}

		public string Visit(IBmEthernetEvents ethernetEvents, int parameters = 0)
		{
			return ObjectType.BmEthernetEvents.ToString();
		}

		public string Visit(IBmEthernetEvent ethernetEvent, int parameters = 0)
		{
			return ethernetEvent.BmIdentifier;
		}

		public string Visit(IBmEthernetMethods ethernetMethods, int parameters = 0)
		{
			return ObjectType.BmEthernetMethods.ToString();
		}

		public string Visit(IBmEthernetMethod ethernetMethod, int parameters = 0)
		{
			return ethernetMethod.BmIdentifier;
		}	

		public string Visit(IBmEthernetParameters ethernetParameters, int parameters = 0)
		{
			return ObjectType.BmEthernetParameters.ToString();
		}

		public string Visit(IBmEthernetParameter ethernetParameter, int parameters = 0)
		{
			return ethernetParameter.BmIdentifier;
		}

        public string Visit(IBmFrameGatewayFilters frameGatewayFilters, int parameters = 0)
        {
            return ObjectType.BmFrameGatewayFilters.ToString();
        }

        public string Visit(IBmFrameGatewayFilter frameGatewayFilter, int parameters = 0)
        {
            return frameGatewayFilter.BmIdentifier;
        }
        
        public string Visit(IBmEthernetGlobalTimeDomains globalTimeDomains, int parameters = 0)
        {
            return ObjectType.BmEthernetGlobalTimeDomains.ToString();
        }

        public string Visit(IBmEthernetGlobalTimeDomain globalTimeDomain, int parameters = 0)
        {
            return globalTimeDomain.BmIdentifier;
        }
    }
}
