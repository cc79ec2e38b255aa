// Stand-in for the host application's library torneTec.BusNavigator.Accessor: the bus access manager interfaces.
using System.Collections.Generic;
using System;

namespace torneTec.BusNavigator.Accessor
{
    using System.Windows.Forms;

    public partial interface IBusAccessManager
    {
        object CreateAutomationFacade(torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject busNavigatorObject);

        IObjectModelEventSupport EventSupport { get; }

        string CreateConnectionString(torneTec.BusNavigator.Data.Model.Features.Interfaces.IVariable variable);

        string CreateConnectionString(string platformName, string trcPath);

        IDataObject CreateClipBoardObject();

        IItemAccessor GetAccessor(object item);

        IEnumerable<IItemAccessor> GetAccessors<T>(IDataObject container);

        void SetAccessors<T>(IDataObject container, IEnumerable<T> items);

        object GetItem(string serializationInfo, params object[] privileged);

        string GetSerializationInfo(object item);

        IItemAccessor GetAccessor(string key);

        IBnNode RootNode { get; }

        IEnumerable<Property> AvailableProperties { get; }

        Func<object, IComparable> GetPropertyGetter(Property property);
    }

    public partial interface ISerializationInfo
    {
        string SerializationString { get; }
    }

    public enum ObjectType
    {
        Unknown,
        AliasEthernetMessage,
        BmEthernetEvent,
        BmEthernetEventGroup,
        BmEthernetEventGroups,
        BmEthernetEvents,
        BmEthernetGlobalTimeDomain,
        BmEthernetGlobalTimeDomains,
        BmEthernetMethod,
        BmEthernetMethods,
        BmEthernetParameter,
        BmEthernetParameters,
        BmEthernetService,
        BmEthernetServices,
        BmFrameGateway,
        BmFrameGatewayFilter,
        BmFrameGatewayFilters,
        BmFrameGateways,
        BmGateways,
        BmGeneralPurposeMessage,
        BmGlobalTimeDomain,
        BmGlobalTimeDomains,
        BmGlobalTimeOffsets,
        BmMessages,
        BmProcessingUnit,
        BmSignalGroup,
        BmSignalGroupSignals,
        BmSignalGroups,
        BusConfiguration,
        BusConfigurations,
        BusNavigator,
        BusNavigatorProject,
        Channel,
        Channels,
        CommunicationMatrices,
        CommunicationMatrix,
        Controller,
        Controllers,
        EthernetGlobalTimeDomain,
        EthernetMessage,
        EthernetParameter,
        EthernetPdu,
        EventGroup,
        EventID,
        FeatureMessage,
        Filter,
        FlexRayCycle,
        FlexRayFramePdu,
        FlexRayMessages,
        Frame,
        FrameGateway,
        FrameGatewayFilter,
        FrameMessage,
        Frames,
        Gateway,
        Gateways,
        GlobalTimeDomain,
        Hardware,
        Hardwares,
        HostLoggingOptions,
        HostMonitoringOptions,
        IOReferences,
        Logging,
        Loggings,
        Message,
        MessageReferences,
        Messages,
        MethodID,
        Monitor,
        MonitoringFilter,
        MonitoringFilters,
        Monitors,
        MultiplexedEthernetPdu,
        Network,
        NetworkNode,
        NetworkNodes,
        Node,
        Nodes,
        Pdu,
        PhysicalSignal,
        PhysicalSignals,
        Processor,
        Processors,
        Replay,
        Replays,
        Rtdb,
        SecureEthernetPdu,
        Service,
        SignalGroup,
        Socket,
        Sockets,
        Configurations = BusConfigurations,
        Signal = PhysicalSignal,
        Signals = PhysicalSignals,
    }

    public enum Property
    {
        ShortName,
        Identifier,
        CanMessageFormat,
        Unit,
        Direction,
        FlexRayChannel,
        FlexRayBaseCycle,
        FlexRayCycleRepetition,
        FlexRaySlotId,
        IconName,
    }

    public delegate void ObjectModelEventHandler(object sender, ObjectModelEventHandlerArgs args);

    public partial class ObjectModelEventHandlerArgs : EventArgs
    {
    }

    public partial interface IBnNode
    {
        object Object { get; }

        string Key { get; }

        ObjectType ObjectType { get; }

        IBnNode Parent { get; }

        IEnumerable<IBnNode> Children { get; }

        string GetDisplayString(string macro = null);
    }

    public partial interface IBnVersionedNode
    {
        string GetKey(int version);

        ObjectType GetObjectType(int version);

        IBnVersionedNode GetParent(int version);

        IEnumerable<IBnVersionedNode> GetChildren(int version);
    }

    public partial interface IBusAccessManager
    {
        IBnNode GetNode(object o);
    }

    public partial interface IItemAccessor
    {
        object Item { get; }

        event EventHandler ItemChanged;

        string DisplayString { get; }
    }

    public partial interface IItemAccessors<I> : IEnumerable<I>
    {
        int Count { get; }

        I this[int index] { get; }
    }

    public partial interface IObjectModelEventSupport
    {
        event ObjectModelEventHandler ObjectAdded;

        event ObjectModelEventHandler ObjectDeleted;

        event ObjectModelEventHandler ObjectStructureChanged;

        event ObjectModelEventHandler ObjectPropertyChanged;
    }

    public partial interface ICommunicationMatrixAccessor
    {
    }

    public partial interface ICommunicationMatrixAccessors
    {
    }

    public partial interface IGatewayAccessor
    {
    }

    public partial interface IGatewayAccessors
    {
    }

    public partial interface IMessageAccessor
    {
    }

    public partial interface IMessageAccessors
    {
    }

    public partial interface IPhysicalSignalAccessor
    {
    }

    public partial interface IPhysicalSignalAccessors
    {
    }

    public partial class ObjectModelEventHandlerArgs
    {
        public ObjectModelEventHandlerArgs(object parent, object changedObject)
        {
            this.Parent = parent;
        }

        public object Parent { get; }
    }
}
