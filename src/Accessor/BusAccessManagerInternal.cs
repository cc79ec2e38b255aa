/*
 * Declares the contracts for walking and addressing the bus configuration model. Two visitor
 * interfaces have Visit overloads for many model element and collection interfaces. An internal
 * access manager exposes several of those visitors next to SearchItem and
 * GetSerializationInfoInternal, which take and return a SerialInfo respectively. The file also
 * declares a key-value map contract that must be serializable, and the MappingKey tokens. Which
 * Visit overload a call reaches depends on the static type of its argument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
    /// <summary>
    /// Covariant in T because T appears only as a return type, so an IBnVisitor&lt;string&gt; can
    /// be used where an IBnVisitor&lt;object&gt; is expected. The overload that runs is fixed at
    /// compile time by the argument's static type. An object held in a variable of a more general
    /// interface reaches that interface's overload, and an argument that fits several overloads
    /// equally well does not compile.
    /// </summary>
    public interface IBnVisitor<out T>
    {
        /// <summary>
        /// Element and collection types have separate overloads; whether visiting a collection also
        /// visits its elements is left to each implementation.
        /// </summary>
        T Visit(IBusNavigator n);
        T Visit(IBusConfiguration c);
        T Visit(IBusConfigurations cs);
        T Visit(IProcessor p);
        T Visit(IProcessors ps);
        T Visit(IHardware h);
        T Visit(IHardwares hs);
        /// <summary>
        /// Types from Bus.Interfaces carry their namespace path because only
        /// Bus.Interfaces.BusManager is imported, and a using directive imports neither parent nor
        /// nested namespaces.
        /// </summary>
        T Visit(Data.Model.Bus.Interfaces.IController c);
        T Visit(Data.Model.Bus.Interfaces.IControllers cs);
        T Visit(IMonitoringFilter f);
        T Visit(IMonitoringFilters fs);
        T Visit(IMonitor m);
        T Visit(IMonitors ms);
        T Visit(IHostMonitoringOptions o);
        T Visit(ILogging l);
        T Visit(ILoggings ls);
        T Visit(IHostLoggingOptions o);
        T Visit(IReplay r);
        T Visit(IReplays rs);
        T Visit(Data.Model.Bus.Interfaces.ICommunicationMatrix m);
        T Visit(Data.Model.Bus.Interfaces.ICommunicationMatrices ms);
        T Visit(Data.Model.Bus.Interfaces.INetworkNode n);
        T Visit(Data.Model.Bus.Interfaces.INetworkNodes ns);
        T Visit(Data.Model.Bus.Interfaces.IChannel c);
        T Visit(Data.Model.Bus.Interfaces.Ethernet.IEthernetNetworkNode cs);
        T Visit(Data.Model.Bus.Interfaces.Ethernet.IEthernetChannel c);
        T Visit(Data.Model.Bus.Interfaces.Ethernet.ISockets c);
        T Visit(Data.Model.Bus.Interfaces.Ethernet.ISocket c);
        T Visit(Data.Model.Bus.Interfaces.FlexRay.IFlexRayChannel c);
        T Visit(Data.Model.Bus.Interfaces.IChannels cs);
        T Visit(Data.Model.Bus.Interfaces.IMessage m);
        T Visit(Data.Model.Bus.Interfaces.IMessages ms);
        T Visit(Data.Model.Bus.Interfaces.FlexRay.IFlexRayFrame m);
        T Visit(Data.Model.Bus.Interfaces.FlexRay.IFlexRayFrames ms);
        T Visit(Data.Model.Bus.Interfaces.IFrame m);
        T Visit(Data.Model.Bus.Interfaces.IFrames ms);
        T Visit(Data.Model.Bus.Interfaces.FlexRay.IFlexRayMessage m);
        T Visit(Data.Model.Bus.Interfaces.IPhysicalSignal p);
        T Visit(Data.Model.Bus.Interfaces.IPhysicalSignals ps);
        T Visit(IBaseGateway gateway);
        T Visit(IBaseGateways gateways);
        T Visit(Data.Model.Bus.Interfaces.FlexRay.IFlexRayPhysicalSignal s);
        /// <summary>
        /// IBm types need no prefix because their BusManager namespace is imported; the
        /// BusManager.Ethernet types further down are written in full because that nested namespace
        /// is not.
        /// </summary>
        T Visit(IBmMessage m);
        T Visit(IBmFrame f);
        T Visit(IBmGeneralPurposeMessage generalPurposeMessage);
        T Visit(IBmGlobalTimeDomains globalTimeDomains);
        T Visit(IBmGlobalTimeDomain globalTimeDomain);
        T Visit(IBmSignalGroups signalGroups);
        T Visit(IBmSignalGroup signalGroup);
        T Visit(IBmChannel channel);
        T Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetServices ethernetServices);
        T Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetService ethernetService);
        T Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetEventGroups ethernetEventGroups);
        T Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetEventGroup ethernetEventGroup);
        T Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetEvents ethernetEvents);
        T Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetEvent ethernetEvent);
        T Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetMethods ethernetMethods);
        T Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetMethod ethernetMethod);
        T Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetParameters ethernetParameters);
        T Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetParameter ethernetParameter);
        T Visit(IBmFrameGatewayFilters frameGatewayFilters);
        T Visit(IBmFrameGatewayFilter frameGatewayFilter);
        T Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetGlobalTimeDomains globalTimeDomains);
        T Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetGlobalTimeDomain globalTimeDomain);

    }
    /// <summary>
    /// Same dispatch shape as IBnVisitor&lt;T&gt;, but each call also carries a T2 value; T2 is
    /// contravariant as a pure input and T1 covariant as a pure result. The default of parameters
    /// comes from this interface when a call goes through it, so omitting it passes default(T2),
    /// which is 0 for int. An implementing class's own default applies only to calls made through
    /// the class type.
    /// </summary>
    public interface IBnVisitor<out T1, in T2>
    {
        T1 Visit(IBusNavigator n, T2 parameters = default);
        T1 Visit(IBusConfiguration c, T2 parameters = default);
        T1 Visit(IBusConfigurations cs, T2 parameters = default);
        T1 Visit(IProcessor p, T2 parameters = default);
        T1 Visit(IProcessors ps, T2 parameters = default);
        T1 Visit(IHardware h, T2 parameters = default);
        T1 Visit(IHardwares hs, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.IController c, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.IControllers cs, T2 parameters = default);
        T1 Visit(IMonitoringFilter f, T2 parameters = default);
        T1 Visit(IMonitoringFilters fs, T2 parameters = default);
        T1 Visit(IMonitor m, T2 parameters = default);
        T1 Visit(IMonitors ms, T2 parameters = default);
        T1 Visit(IHostMonitoringOptions o, T2 parameters = default);
        T1 Visit(ILogging l, T2 parameters = default);
        T1 Visit(ILoggings ls, T2 parameters = default);
        T1 Visit(IHostLoggingOptions o, T2 parameters = default);
        T1 Visit(IReplay r, T2 parameters = default);
        T1 Visit(IReplays rs, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.ICommunicationMatrix m, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.ICommunicationMatrices ms, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.INetworkNode n, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.INetworkNodes ns, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.IChannel channel, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.FlexRay.IFlexRayChannel c, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.Ethernet.IEthernetNetworkNode cs, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.IChannels channels, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.Ethernet.IEthernetChannel channel, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.Ethernet.ISockets sockets, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.Ethernet.ISocket socket, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.IMessage m, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.IMessages messages, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.FlexRay.IFlexRayFrame m, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.FlexRay.IFlexRayFrames flexRayFrames, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.IFrame m, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.IFrames ms, T2 parameters = default);
        /// <summary>
        /// The IPdu overload exists only in this two-argument visitor; IBnVisitor&lt;T&gt; has no
        /// overload taking IPdu.
        /// </summary>
        T1 Visit(Data.Model.Bus.Interfaces.IPdu m, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.FlexRay.IFlexRayMessage m, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.IPhysicalSignal p, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.IPhysicalSignals physicalSignals, T2 parameters = default);
        T1 Visit(IBaseGateway baseGateway, T2 parameters = default);
        T1 Visit(IBaseGateways baseGateways, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.FlexRay.IFlexRayPhysicalSignal s, T2 parameters = default);
        T1 Visit(IBmMessage message, T2 parameters = default);
        T1 Visit(IBmGeneralPurposeMessage generalPurposeMessage, T2 parameters = default);
        T1 Visit(IBmGlobalTimeDomains globalTimeDomains, T2 parameters = default);
        T1 Visit(IBmGlobalTimeDomain globalTimeDomain, T2 parameters = default);
        T1 Visit(IBmSignalGroups signalGroups, T2 parameters = default);
        T1 Visit(IBmSignalGroup signalGroup, T2 parameters = default);
        T1 Visit(IBmFrame f, T2 parameters = default);
        T1 Visit(IBmChannel channel, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetServices ethernetServices, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetService ethernetService, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetEventGroups ethernetEventGroups, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetEventGroup ethernetEventGroup, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetEvents ethernetEvents, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetEvent ethernetEvent, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetMethods ethernetMethods, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetMethod ethernetMethod, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetParameters ethernetParameters, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetParameter ethernetParameter, T2 parameters = default);
        T1 Visit(IBmFrameGatewayFilters frameGatewayFilters, T2 parameters = default);
        T1 Visit(IBmFrameGatewayFilter frameGatewayFilter, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetGlobalTimeDomains globalTimeDomains, T2 parameters = default);
        T1 Visit(Data.Model.Bus.Interfaces.BusManager.Ethernet.IBmEthernetGlobalTimeDomain globalTimeDomain, T2 parameters = default);


    }
    /// <summary>
    /// Internal contract that exposes the IBusNavigator instance and visitors which all take an int
    /// and differ by result: a string, one object, a sequence of objects or an ObjectType per
    /// visited object. Being internal, it can be implemented and used only inside this assembly or
    /// its friend assemblies, although the visitor interfaces are public.
    /// </summary>
    internal interface IBusAccessManagerInternal
    {
        IBusNavigator BusNavigator { get; }
        IBnVisitor<string, int> KeyGenerator { get; }
        IBnVisitor<object, int> ParentGenerator { get; }
        IBnVisitor<IEnumerable<object>, int> ChildrenGenerator { get; }
        IBnVisitor<ObjectType, int> EnumGenerator { get; }

        /// <summary>
        /// Because the last parameter is params object[], callers may pass any number of extra
        /// objects. With none, the method receives an empty array; an explicit null argument
        /// arrives as a null array.
        /// </summary>
        IBnNode SearchItem(SerialInfo serializationInfo, params object[] priviledged);
        SerialInfo GetSerializationInfoInternal(object item);
    }

    /// <summary>
    /// Generic KeyValue interface.
    /// </summary>
    /// <typeparam name="TKey">Type of the keys.</typeparam>
    /// <typeparam name="TValue">Type of the stored values.</typeparam>
    /// <see cref="MappingKey"/>
    public interface IKeyValueMap<in TKey, TValue> : System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Provides direct access to a contained element.
        /// </summary>
        TValue this[TKey key] { get; set; }

        /// <summary>
        /// Extending ISerializable makes every implementation supply GetObjectData, and by the .NET
        /// convention a constructor taking SerializationInfo and StreamingContext to read itself
        /// back. TKey is contravariant, so a map keyed by object can stand in for one keyed by
        /// string. That variance does not apply to value-type keys such as MappingKey. TValue stays
        /// invariant because the indexer both returns and accepts it.
        /// </summary>
        bool ContainsKey(TKey k);

        void Clear();

        int Count { get; }
    }



    /// <summary>
    /// Contains all attribute tokens used as mapping keys.
    /// </summary>
    [Serializable]
    public enum MappingKey
    {
        // Bus Configuration & Subsystem
        GatewayID,
        /// <summary>
        /// No member has an explicit value, so each is numbered by position from 0: GatewayID is 0,
        /// BusType 1, ControllerName 2. Inserting or reordering members shifts every later number
        /// and changes the meaning of stored numeric values, which binary serialization of this
        /// [Serializable] enum writes.
        /// </summary>
        BusType,

        // CDNG Routing
        ControllerName,

        // BnNode
        DatabaseID,
        /// <summary>
        /// DatabaseID is 3, so this group runs from DatabaseName at 4 to SubSignalName at 12.
        /// </summary>
        DatabaseName,
        NetworkNodeName,
        ChannelName,
        MessageID,
        MessageName,
        MessageType,
        Direction,
        SignalName,
        SubSignalName,

        // Bn Hardware Configuration
        ProcessorID,

        /// <summary>
        /// ProcessorID is 13 and AccessorType 14.
        /// </summary>
        AccessorType,

        /// <summary>
        /// Monitoring element frame filter. 
        /// </summary>
        FilterName,

        /// <summary>
        /// FilterName is 15, which makes ConfigurationID 16, the highest value; the trailing comma
        /// lets a member be appended without editing this line.
        /// </summary>
        ConfigurationID,

    }
}
