/*
 * Gives a generic property reader a default answer for every model element it can visit: each
 * Visit overload returns the type's default value through PropertyGetterHelper.GetEmptyValue, so a
 * subclass only declares the overloads whose property it actually exposes. UnitPropertyGetter
 * derives from it and also implements IBnVisitor, so the interface maps to the subclass's own
 * public Visit methods where they exist and to these defaults elsewhere. The static GetParent
 * helper climbs the Parent chain of an IBnObject to find the nearest ancestor of a requested type.
 */
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager.Ethernet;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.Ethernet;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.FlexRay;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor.Properties
{
    /// <summary>
    /// None of the Visit methods is virtual, so a subclass hides them with new. A call made through
    /// a PropertyGetterBase&lt;T&gt; reference still runs the base version and gets the default
    /// value, so dispatch has to go through the interface or the subclass type.
    /// </summary>
    internal class PropertyGetterBase<T>
    {
        /// <summary>
        /// For a reference type such as IComparable the result is null, not an empty string; for a
        /// value type T it is that type's zero value. Which overload runs depends on the argument's
        /// compile-time type, so an element typed as a broader interface reaches the broader
        /// overload.
        /// </summary>
        public T Visit(IBusNavigator n)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBusConfiguration c)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBusConfigurations cs)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IProcessor p)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IProcessors ps)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IHardware h)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IHardwares hs)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IController c)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IControllers cs)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IMonitoringFilter f)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IMonitoringFilters fs)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IMonitor m)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IMonitors ms)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IHostMonitoringOptions o)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(ILogging l)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(ILoggings ls)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IHostLoggingOptions o)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IReplay r)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IReplays rs)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(ICommunicationMatrix m)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(ICommunicationMatrices ms)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        /// <summary>
        /// Network node and channel overloads sit beside their Ethernet and FlexRay variants as
        /// separate overloads, so a subclass that hides one of them still returns the default for
        /// the others.
        /// </summary>
        public T Visit(INetworkNode n)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(INetworkNodes ns)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IChannel c)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IEthernetNetworkNode networkNode)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IEthernetChannel channel)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(ISockets sockets)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(ISocket socket)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IFlexRayChannel c)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IChannels cs)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IMessage m)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmMessage m)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IMessages ms)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IFlexRayFrame m)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IFlexRayFrames ms)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IFrame m)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmFrame m)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IFrames ms)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IFlexRayMessage m)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IPhysicalSignal p)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IPhysicalSignals ps)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBaseGateway gateway)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBaseGateways gateways)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IFlexRayPhysicalSignal s)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        /// <summary>
        /// The Bm overloads, from general-purpose messages through Ethernet global time domains,
        /// also return the default; a subclass must hide each one whose value it needs.
        /// </summary>
        public T Visit(IBmGeneralPurposeMessage generalPurposeMessage)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmGlobalTimeDomains globalTimeDomains)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmGlobalTimeDomain globalTimeDomain)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmSignalGroups signalGroups)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmSignalGroup signalGroup)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmChannel channel)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmEthernetServices ethernetServices)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmEthernetService ethernetService)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmEthernetEventGroups ethernetEventGroups)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmEthernetEventGroup ethernetEventGroup)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmEthernetEvents ethernetEvents)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmEthernetEvent ethernetEvent)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmEthernetMethods ethernetMethods)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmEthernetMethod ethernetMethod)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmEthernetParameters ethernetParameters)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmEthernetParameter ethernetParameter)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmFrameGatewayFilters frameGatewayFilters)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmFrameGatewayFilter frameGatewayFilter)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }
        public T Visit(IBmEthernetGlobalTimeDomains ethernetglobalTimeDomains)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        public T Visit(IBmEthernetGlobalTimeDomain ethernetGlobalTimeDomain)
        {
            return PropertyGetterHelper.GetEmptyValue<T>();
        }

        /// <summary>
        /// Returns the nearest ancestor of obj that is a TParent, testing only ancestors and never
        /// obj itself. obj must implement IBnObject or the cast throws InvalidCastException.
        /// Example: with a chain X, then Y as X's Parent, then Z as Y's Parent, where only Z is a
        /// TParent, the loop moves to Y, fails the test, moves to Z, breaks and returns Z.
        /// </summary>
        public static TParent GetParent<TParent>(object obj)
        {
            IBnObject o = (IBnObject)obj;
            // After the first step o is always a non-null parent, so this condition only stops the
            // loop when obj itself was null; otherwise the loop ends by the break or by the return
            // below.
            while (o != null)
            {
                // A Parent that is null or not an IBnObject means the top of the chain was reached
                // without a match, so the default is returned rather than the last object visited.
                if (o.Parent is IBnObject parent)
                {
                    o = parent;
                    if (o is TParent)
                    {
                        break;
                    }
                }
                else
                {
                    return default(TParent);
                }
            }

            // At this point o is the matching ancestor, or null when obj was null.
            return (TParent)o;
        }
    }
}
