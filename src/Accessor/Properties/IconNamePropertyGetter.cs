/*
 * Turns a bus configuration object into an IconInformation that pairs an icon name with a tooltip
 * for a tree list, and also returns the identifier value of frames and messages. GetIconName asks
 * the manager for the node behind the value and switches on its ObjectType. For simple types it
 * picks a fixed token. For frames, PDUs, signals and SOME/IP items it calls helpers that build a
 * name from parts: bus prefix, flag tokens, a direction token from GetDirectionToken, then a
 * suffix such as "FrameInstance" or "PduInstance". An empty name becomes "NoneIcon" and an empty
 * tooltip becomes the ObjectType name. IdentifierPropertyGetter is a separate visitor whose
 * overloads return the identifier for each model type, or null where no identifier is given.
 */
using System;
using System.Resources;
using System.Text;

using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Accessor;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager.Ethernet;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.Can;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.Ethernet;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.FlexRay;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.Lin;
using torneTec.BusNavigator.Data.Model.Extensions;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.ControlDesk.VirtualTreeListControl.ColumnModel;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor.Properties
{
    /// <summary>
    /// Keeps no state beyond the manager reference, so one instance can serve any number of
    /// GetIconName calls.
    /// </summary>
    internal class IconNamePropertyGetter
    {
        /// <summary>
        /// Icon-name tokens. Some are complete icon names. Others, such as Can, Lin, FlexRay and
        /// Channel-like prefixes, are also used as the first part of names assembled by the frame,
        /// PDU and hardware helpers.
        /// </summary>
        private const string ActiveReplay = "ActiveReplay";
        private const string ActiveMonitor = "ActiveMonitor";
        private const string ActiveLogger = "ActiveLogger";
        private const string BusNavigator = "BusNavigator";
        private const string Can = "CAN";
        private const string Channel = "Channel";
        private const string Controller = "Controller";
        private const string FrameGateway = "FrameGateway";
        private const string FrameGatewayFilter = "FrameGatewayFilter";
        private const string EnabledGateway = "EnabledGateway";
        private const string EnabledLogger = "EnabledLogger";
        private const string EnabledMonitor = "EnabledMonitor";
        private const string EnabledRtdb = "EnabledRTDB";
        private const string EnabledReplay = "EnabledReplay";
        private const string Filter = "Filter";
        private const string FlexRay = "FlexRay";
        private const string Gateway = "Gateway";
        private const string Lin = "LIN";
        private const string Ethernet = "Ethernet";
        private const string Logger = "Logger";
        private const string NetworkIconName = "Ecu";
        private const string ProcessorIconName = "Platform";
        private const string Replay = "Replay";
        private const string Rtdb = "RTDB";
        private const string System = "System";
        private const string GlobalTimeDomainMasterIconName = "GlobalTimeDomainTX";
        private const string GlobalTimeDomainSlaveIconName = "GlobalTimeDomainRX";
        private const string SignalGroup = "SignalGroup";

        /// <summary>
        /// Socket icons come with their own readable tooltips, because the ObjectType name alone
        /// would not tell client from server.
        /// </summary>
        private const string ClientSocket = "ClientSocket";
        private const string ServerSocket = "ServerSocket";
        private const string ClientSocketToolTip = "Client Socket";
        private const string ServerSocketToolTip = "Server Socket";
        private const string EthernetPduTooltip = "EthernetPdu";

        /// <summary>
        /// Names for SOME/IP items that come in a provided and a required form, chosen from the
        /// ServiceInstanceType of the owning service.
        /// </summary>
        private const string ProvidedSomeIpServiceInstance = "ProvidedSomeIpServiceInstance";
        private const string RequiredSomeIpServiceInstance = "RequiredSomeIpServiceInstance";
        private const string ProvidedSomeIpEventGroup = "ProvidedSomeIpEventGroup";
        private const string RequiredSomeIpEventGroup = "RequiredSomeIpEventGroup";
        private const string ProvidedSomeIpEvent = "ProvidedSomeIpEvent";
        private const string RequiredSomeIpEvent = "RequiredSomeIpEvent";
        private const string ProvidedSomeIpMethod = "ProvidedSomeIpMethod";
        private const string RequiredSomeIpMethod = "RequiredSomeIpMethod";

        /// <summary>
        /// Names for SOME/IP parameters, one for each ParameterType direction.
        /// </summary>
        private const string SomeIpInParameter = "SomeIpInParameter";
        private const string SomeIpOutParameter = "SomeIpOutParameter";
        private const string SomeIpInOutParameter = "SomeIpInOutParameter";

        /// <summary>
        /// Resolves the raw row value passed to GetIconName into an IBnNode that carries ObjectType
        /// and the model Object.
        /// </summary>
        private readonly IBusAccessManager manager;

        public IconNamePropertyGetter(IBusAccessManager manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// Returns an IconInformation typed as IComparable. Any ObjectType not listed in the switch
        /// leaves iconName null, and so falls back to "NoneIcon". Several helpers return
        /// string.Empty when the object is of an unexpected type, which lands in the same fallback.
        /// </summary>
        public IComparable GetIconName(object value)
        {
            IBnNode node = this.manager.GetNode(value);
            string iconName = null;
            string tooltip = null;
            switch (node.ObjectType)
            {
                case ObjectType.Hardware:
                    iconName = this.GetHardwareIconName(node);
                    break;
                case ObjectType.Processor:
                    iconName = ProcessorIconName;
                    break;
                case ObjectType.Controller:
                    iconName = Controller;
                    break;
                case ObjectType.FrameGateway:
                    iconName = FrameGateway;
                    break;
                case ObjectType.FrameGatewayFilter:
                    iconName = FrameGatewayFilter;
                    break;
                case ObjectType.BusNavigator:
                    iconName = System;
                    break;
                case ObjectType.Logging:
                    // Unlike the other state-dependent cases, this one casts the passed value
                    // itself to ILogging rather than node.Object.
                    ILogging loggingValue = (ILogging)value;
                    // Running takes precedence over enabled. For example, IsLoggingRunning true
                    // with Enabled true gives EnabledLogger, and IsLoggingRunning false with
                    // Enabled true gives ActiveLogger. Note that the "Enabled" token marks the
                    // running state here.
                    iconName = loggingValue.IsLoggingRunning ? EnabledLogger
                                                       : loggingValue.Enabled ? ActiveLogger
                                                       : Logger;
                    break;
                case ObjectType.Signal:
                    iconName = GetSignalIconName(node);
                    break;
                case ObjectType.Monitor:
                    // Only two states are possible: monitoring gives EnabledMonitor, anything else
                    // gives ActiveMonitor. There is no plain Monitor icon.
                    iconName = ((IMonitor)node.Object).IsMonitoring ? EnabledMonitor : ActiveMonitor;
                    break;
                case ObjectType.Channel:
                    iconName = Channel;
                    break;
                case ObjectType.Gateway:
                    iconName = ((IGateway)node.Object).Enable ? EnabledGateway : Gateway;
                    break;
                case ObjectType.Replay:
                    IReplay replayModel = (IReplay)node.Object;
                    // Same three-level precedence as logging: IsReplayRunning gives EnabledReplay,
                    // then Active gives ActiveReplay, otherwise Replay.
                    iconName = replayModel.IsReplayRunning ? EnabledReplay : replayModel.Active ? ActiveReplay : Replay;
                    break;
                case ObjectType.Rtdb:
                    iconName = ((ICommunicationMatrix)node.Object).Active ? EnabledRtdb : Rtdb;
                    break;
                case ObjectType.Network:
                    iconName = NetworkIconName;
                    break;
                case ObjectType.Pdu:
                    iconName = this.GetPduIconName(node);
                    break;
                case ObjectType.Frame:
                    iconName = this.GetFrameIcon(node);
                    break;
                case ObjectType.BusNavigatorProject:
                    iconName = BusNavigator;
                    break;
                case ObjectType.Filter:
                    iconName = Filter;
                    break;
                // A plain EthernetPdu gets no explicit tooltip, so it shows the ObjectType name
                // "EthernetPdu" through the fallback below. That is the same text the secure and
                // multiplexed cases set explicitly.
                case ObjectType.EthernetPdu:
                    iconName = this.GetPduIconName(node);
                    break;
                case ObjectType.GlobalTimeDomain:
                    iconName = this.GetGlobalTimeDomainIconName(node);
                    break;
                case ObjectType.SignalGroup:
                    iconName = SignalGroup;
                    break;
                case ObjectType.Socket:
                    // An object that is not an ISocket is shown as a client socket. The tooltip on
                    // the next line repeats the same test, so icon and tooltip always agree.
                    iconName = ((node.Object is ISocket) && ((ISocket)node.Object).SocketType == SocketType.Server) ? ServerSocket : ClientSocket;
                    tooltip = (node.Object is ISocket && ((ISocket)node.Object).SocketType == SocketType.Server) ? ServerSocketToolTip : ClientSocketToolTip;
                    break;
                case ObjectType.SecureEthernetPdu:
                    iconName = this.GetPduIconName(node);
                    tooltip = EthernetPduTooltip;
                    break;
                case ObjectType.MultiplexedEthernetPdu:
                    iconName = this.GetPduIconName(node);
                    tooltip = EthernetPduTooltip;
                    break;
                case ObjectType.Service:
                    iconName = GetEthernetServiceIconName(node);
                    break;
                case ObjectType.EventGroup:
                    iconName = GetEthernetEventGroupIconName(node);
                    break;
                case ObjectType.EventID:
                    iconName = GetEthernetEventIconName(node);
                    break;
                case ObjectType.MethodID:
                    iconName = GetEthernetMethodIconName(node);
                    break;
                case ObjectType.EthernetParameter:
                    iconName = GetEthernetParameterIconName(node);
                    break;
                case ObjectType.EthernetGlobalTimeDomain:
                    iconName = GetEthernetGlobalTimeDomainIconName(node);
                    break;
            }

            // Catches both the null from unlisted ObjectTypes and the empty strings returned by
            // the helpers.
            if (string.IsNullOrEmpty(iconName))
            {
                iconName = "NoneIcon";
            }

            // For example, a Channel node has no explicit tooltip and gets "Channel" from the enum
            // name.
            if (string.IsNullOrEmpty(tooltip))
            {
                tooltip = node.ObjectType.ToString();
            }

            return new IconInformation(iconName, tooltip);
        }

        /// <summary>
        /// Maps the parameter direction to In, Out or InOut icons. A non-parameter object, or any
        /// other ParameterType value, returns empty and therefore ends up as "NoneIcon".
        /// </summary>
        private static string GetEthernetParameterIconName(IBnNode node)
        {
            string result = string.Empty;
            if (node.Object is IBmEthernetParameter ethernetParameter)
            {
                switch (ethernetParameter.ParameterType)
                {
                    case ParameterType.In:
                        result = SomeIpInParameter;
                        break;
                    case ParameterType.Out:
                        result = SomeIpOutParameter;
                        break;
                    case ParameterType.InOut:
                        result = SomeIpInOutParameter;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Master maps to the TX time-domain icon and Slave to the RX one. Any other role, or an
        /// object of another type, yields empty.
        /// </summary>
        private static string GetEthernetGlobalTimeDomainIconName(IBnNode node)
        {
            string iconName = string.Empty;

            if (node.Object is IBmEthernetGlobalTimeDomain globalTimeDomain)
            {
                switch (globalTimeDomain.Role)
                {
                    case GlobalTimeDomainRole.Master:
                        iconName = GlobalTimeDomainMasterIconName;
                        break;
                    case GlobalTimeDomainRole.Slave:
                        iconName = GlobalTimeDomainSlaveIconName;
                        break;
                }
            }

            return iconName;
        }

        /// <summary>
        /// A method carries no instance type of its own, so the icon follows the nearest
        /// IBmEthernetService ancestor found by GetParent. If there is no such ancestor, or its
        /// instance type is neither Required nor Provided, the result is empty.
        /// </summary>
        private static string GetEthernetMethodIconName(IBnNode node)
        {
            string iconName = string.Empty;
            if (node.Object is IBnObject ethernetMethod)
            {
                IBmEthernetService service = ethernetMethod.GetParent<IBmEthernetService>();
                if (service != null)
                {
                    switch (service.ServiceInstanceType)
                    {
                        case ServiceInstanceType.Required:
                            iconName = RequiredSomeIpMethod;
                            break;
                        case ServiceInstanceType.Provided:
                            iconName = ProvidedSomeIpMethod;
                            break;
                    }
                }
            }
            return iconName;
        }

        /// <summary>
        /// Same parent lookup as for methods: an event inherits provided or required from its
        /// enclosing service.
        /// </summary>
        private static string GetEthernetEventIconName(IBnNode node)
        {
            string iconName = string.Empty;
            if (node.Object is IBnObject ethernetEvent)
            {
                IBmEthernetService service = ethernetEvent.GetParent<IBmEthernetService>();
                if (service != null)
                {
                    switch (service.ServiceInstanceType)
                    {
                        case ServiceInstanceType.Required:
                            iconName = RequiredSomeIpEvent;
                            break;
                        case ServiceInstanceType.Provided:
                            iconName = ProvidedSomeIpEvent;
                            break;
                    }
                }
            }
            return iconName;
        }

        /// <summary>
        /// Event groups also take provided or required from the enclosing service. If no service is
        /// found, the result is empty.
        /// </summary>
        private static string GetEthernetEventGroupIconName(IBnNode node)
        {
            string iconName = string.Empty;
            if (node.Object is IBnObject ethernetEventGroup)
            {
                IBmEthernetService service = ethernetEventGroup.GetParent<IBmEthernetService>();
                if (service != null)
                {
                    switch (service.ServiceInstanceType)
                    {
                        case ServiceInstanceType.Required:
                            iconName = RequiredSomeIpEventGroup;
                            break;
                        case ServiceInstanceType.Provided:
                            iconName = ProvidedSomeIpEventGroup;
                            break;
                    }
                }
            }
            return iconName;
        }

        /// <summary>
        /// The service itself decides the icon directly from its own ServiceInstanceType, with no
        /// parent lookup.
        /// </summary>
        private static string GetEthernetServiceIconName(IBnNode node)
        {
            string iconName = string.Empty;
            if (node.Object is IBmEthernetService ethernetService)
            {
                switch (ethernetService.ServiceInstanceType)
                {
                    case ServiceInstanceType.Required:
                        iconName = RequiredSomeIpServiceInstance;
                        break;
                    case ServiceInstanceType.Provided:
                        iconName = ProvidedSomeIpServiceInstance;
                        break;
                }
            }
            return iconName;
        }

        /// <summary>
        /// Builds "GlobalTimeDomain" plus the direction of the enclosing general-purpose message.
        /// For example, a Tx parent gives "GlobalTimeDomainTX", which is the same string as the
        /// master constant. Without such a parent the result is just "GlobalTimeDomain". If the
        /// object is not an IBnObject, the result is empty.
        /// </summary>
        private string GetGlobalTimeDomainIconName(IBnNode node)
        {
            StringBuilder sb = new StringBuilder();
            if (node.Object is IBnObject globalTimeDomain)
            {
                sb.Append("GlobalTimeDomain");
                IBmGeneralPurposeMessage generalPurposeMessage = globalTimeDomain.GetParent<IBmGeneralPurposeMessage>();
                if (generalPurposeMessage != null)
                {
                    sb.Append(this.GetDirectionToken(((IMessage)generalPurposeMessage).Direction));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Direction suffix shared by every composed name. None, and any value other than Rx, Tx or
        /// RxTx, adds nothing, so the name simply skips the direction part.
        /// </summary>
        private string GetDirectionToken(Direction direction)
        {
            switch (direction)
            {
                case Direction.Rx:
                    return "RX";
                case Direction.Tx:
                    return "TX";
                case Direction.RxTx:
                    return "RXTX";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The FlexRay test comes first, then LIN. Every other object, including a null one, takes
        /// the CAN path.
        /// </summary>
        private string GetFrameIcon(IBnNode node)
        {
            StringBuilder messageIconName = new StringBuilder();
            switch (node.Object)
            {
                case IFlexRayFrame _:
                    this.GetFlexRayFrameIconName(node, messageIconName);
                    break;
                case ILinMessage _:
                    this.GetLinFrameIconName(node, messageIconName);
                    break;
                default:
                    {
                        this.GetCanFrameIconName(node, messageIconName);
                        break;
                    }
            }

            return messageIconName.ToString();
        }

        /// <summary>
        /// Direction defaults to Rx when the object is neither IFrame nor IMessage. A Tx CAN frame
        /// gives "CANTXFrameInstance". A null object skips the prefix and direction, leaving only
        /// "FrameInstance".
        /// </summary>
        private void GetCanFrameIconName(IBnNode node, StringBuilder messageIconName)
        {
            if (node.Object != null)
            {
                Direction direction = Direction.Rx;
                switch (node.Object)
                {
                    case IFrame frame:
                        direction = frame.Direction;
                        break;
                    case IMessage message:
                        direction = message.Direction;
                        break;
                }

                messageIconName.Append(Can);
                messageIconName.Append(this.GetDirectionToken(direction));
            }

            messageIconName.Append("Frame");
            messageIconName.Append("Instance");
        }

        /// <summary>
        /// Master frames and unknown types share the Unconditional icon. The type-based "Instance"
        /// suffix is added only for those. For example, an Rx event-triggered ILinMessage gives
        /// "LINEventTriggeredRXFrame", and a Tx unconditional one gives
        /// "LINUnconditionalTXFrameInstance".
        /// </summary>
        private void GetLinFrameIconName(IBnNode node, StringBuilder messageIconName)
        {
            messageIconName.Append(Lin);
            LinFrameType linFrameType = LinFrameType.Master;
            Direction direction = Direction.Rx;
            switch (node.Object)
            {
                // When the object matches IFrame, this case wins even if it also implements
                // ILinMessage. linFrameType then keeps its Master default and the name uses
                // Unconditional.
                case IFrame frame:
                    direction = frame.Direction;
                    break;
                case ILinMessage linMessage:
                    linFrameType = linMessage.FrameType;
                    direction = ((IMessage)linMessage).Direction;
                    break;
            }

            switch (linFrameType)
            {
                case LinFrameType.Unconditional:
                    messageIconName.Append("Unconditional");
                    break;
                case LinFrameType.Master:
                    messageIconName.Append("Unconditional");
                    break;
                case LinFrameType.EventTriggered:
                    messageIconName.Append("EventTriggered");
                    break;
                case LinFrameType.Sporadic:
                    messageIconName.Append("Sporadic");
                    break;
                case LinFrameType.Diagnostic:
                    messageIconName.Append("Diagnostic");
                    break;
                default:
                    messageIconName.Append("Unconditional");
                    break;
            }

            messageIconName.Append(this.GetDirectionToken(direction));
            messageIconName.Append("Frame");

            switch (linFrameType)
            {
                case LinFrameType.Unconditional:
                    messageIconName.Append("Instance");
                    break;
                case LinFrameType.Master:
                    messageIconName.Append("Instance");
                    break;
                case LinFrameType.EventTriggered:
                    break;
                case LinFrameType.Sporadic:
                    break;
                case LinFrameType.Diagnostic:
                    break;
                default:
                    messageIconName.Append("Instance");
                    break;
            }
        }

        /// <summary>
        /// The direct cast relies on GetFrameIcon having already matched IFlexRayFrame. Dynamic
        /// wins over static and startup wins over sync. A static startup Tx frame gives
        /// "FlexRayStaticStartupTXFrameInstance".
        /// </summary>
        private void GetFlexRayFrameIconName(IBnNode node, StringBuilder messageIconName)
        {
            IFlexRayFrame frame = (IFlexRayFrame)node.Object;
            messageIconName.Append(FlexRay);
            if (((IFrame)frame).IsDynamic)
            {
                messageIconName.Append("Dynamic");
            }
            else if (((IFrame)frame).IsStatic)
            {
                messageIconName.Append("Static");
            }

            if (frame.IsSub)
            {
                messageIconName.Append("Sub");
            }

            if (frame.IsStartUpSync)
            {
                messageIconName.Append("Startup");
            }
            else if (frame.IsSync)
            {
                messageIconName.Append("Sync");
            }

            // A monitored frame always shows the MonitoredTX form, whatever its actual Direction.
            if (frame.IsMonitor)
            {
                messageIconName.Append("Monitored");
                messageIconName.Append("TX");
            }
            else
            {
                messageIconName.Append(this.GetDirectionToken(((IFrame)frame).Direction));
            }

            messageIconName.Append("Frame");
            messageIconName.Append("Instance");
        }

        /// <summary>
        /// Serves CAN, LIN, FlexRay and all Ethernet PDU ObjectTypes. Any message that is not LIN
        /// or FlexRay gets the CAN prefix. For example, a FlexRay message flagged Multiplexed and
        /// Static with direction Rx gives "FlexRayMultiplexedStaticRXPduInstance".
        /// </summary>
        private string GetPduIconName(IBnNode node)
        {
            StringBuilder messageIconName = new StringBuilder();
            // A non-null object that is not an IMessage throws InvalidCastException here. A null
            // object skips the whole block and returns an empty string, which becomes "NoneIcon".
            IMessage message = (IMessage)node.Object;
            if (message != null)
            {
                switch (message)
                {
                    case ILinMessage _:
                        messageIconName.Append(Lin);
                        break;
                    case IFlexRayMessage _:
                        messageIconName.Append(FlexRay);
                        break;
                    default:
                        messageIconName.Append(Can);
                        break;
                }

                // MessageType is treated as a bit set. Each flag adds its token independently, in
                // the fixed order shown, and that order decides the icon name.
                if ((message.MessageType & MessageType.Multiplexed) > 0)
                {
                    messageIconName.Append("Multiplexed");
                }

                if ((message.MessageType & MessageType.Secured) > 0)
                {
                    messageIconName.Append("Secured");
                }

                // Dynamic and Static are exclusive in the name. If both bits are set, only Dynamic
                // is written.
                if ((message.MessageType & MessageType.Dynamic) > 0)
                {
                    messageIconName.Append("Dynamic");
                }
                else if ((message.MessageType & MessageType.Static) > 0)
                {
                    messageIconName.Append("Static");
                }

                if ((message.MessageType & MessageType.Sub) > 0)
                {
                    messageIconName.Append("Sub");
                }

                if ((message.MessageType & MessageType.Container) > 0)
                {
                    messageIconName.Append("Container");
                }

                // Startup and sync markers exist only for FlexRay messages. Startup takes
                // precedence, the same way as in the FlexRay frame helper.
                if (message is IFlexRayMessage flexRayMessage)
                {
                    if (flexRayMessage.IsStartUpSyncPdu)
                    {
                        messageIconName.Append("Startup");
                    }
                    else if (flexRayMessage.IsSyncPdu)
                    {
                        messageIconName.Append("Sync");
                    }
                }

                // As with FlexRay frames, the Monitored flag replaces the real direction with the
                // fixed MonitoredTX tokens.
                if ((message.MessageType & MessageType.Monitored) > 0)
                {
                    messageIconName.Append("Monitored");
                    messageIconName.Append("TX");
                }
                else
                {
                    messageIconName.Append(this.GetDirectionToken(message.Direction));
                }

                messageIconName.Append("Pdu");
                messageIconName.Append("Instance");
            }

            return messageIconName.ToString();
        }

        /// <summary>
        /// Only CAN, Ethernet and IBm physical signals can carry a mode token, and ModeManager
        /// takes precedence over ModeDependent. A mode-dependent signal under a Tx message gives
        /// "ModeDependentTXSignalInstance".
        /// </summary>
        private string GetSignalIconName(IBnNode node)
        {
            StringBuilder messageIconName = new StringBuilder();
            IPhysicalSignal signal = (IPhysicalSignal)node.Object;
            // Direction comes from the nearest IMessage ancestor. When no ancestor exists it
            // becomes None, so the name starts directly with "SignalInstance" or the mode token.
            Direction direction = ((IBnObject)signal).GetParent<IMessage>()?.Direction ?? Direction.None;
            if (signal is ICanPhysicalSignal || signal is IEthernetPhysicalSignal || signal is IBmPhysicalSignal)
            {
                if (signal.DecodingInfo.IsModeManager)
                {
                    messageIconName.Append("ModeManager");
                }
                else if (signal.ModeDependent)
                {
                    messageIconName.Append("ModeDependent");
                }
            }

            messageIconName.Append(this.GetDirectionToken(direction));
            messageIconName.Append("SignalInstance");

            return messageIconName.ToString();
        }

        /// <summary>
        /// Hardware icons are just the bus prefix. A bus type other than the four listed returns
        /// null, which GetIconName turns into "NoneIcon".
        /// </summary>
        private string GetHardwareIconName(IBnNode node)
        {
            string hardwareIconName = null;
            switch (node.GetBusType())
            {
                case BusType.Can:
                    hardwareIconName = Can;
                    break;
                case BusType.FlexRay:
                    hardwareIconName = FlexRay;
                    break;
                case BusType.Lin:
                    hardwareIconName = Lin;
                    break;
                case BusType.Ethernet:
                    hardwareIconName = Ethernet;
                    break;
            }

            return hardwareIconName;
        }
    }

    /// <summary>
    /// Visitor that supplies the identifier value for each model type. Results are boxed as
    /// IComparable, and null is returned where a message has no identifier of its own.
    /// </summary>
    internal class IdentifierPropertyGetter : PropertyGetterBase<IComparable>, IBnVisitor<IComparable>
    {
        private readonly IBusAccessManagerInternal manager;

        public IdentifierPropertyGetter(IBusAccessManagerInternal manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// For FlexRay frames the identifier is the slot ID from the frame timing, not an ID
        /// property.
        /// </summary>
        public IComparable Visit(IFlexRayFrame m)
        {
            return (IComparable)m.Timing.SlotId;
        }

        /// <summary>
        /// Returns null for Ethernet messages, for messages nested in a frame or in a CAN message,
        /// and for global-time general-purpose or sync messages. All other messages return their
        /// ID.
        /// </summary>
        public IComparable Visit(IMessage m)
        {
            if (m.ProtocolType == ProtocolType.Ethernet)
            {
                return null;
            }

            if (((IBnObject)m).Parent is IFrame)
            {
                return null;
            }

            if (((IBnObject)m).Parent is ICanMessage)
            {
                return null;
            }

            // These are equality tests against single MessageType values, not bit tests. A
            // MessageType that combines GTSync with another flag does not match and returns its
            // ID.
            if (m.MessageType == MessageType.GTGeneralPurpose ||
                m.MessageType == MessageType.GTSync)
            {
                return null;
            }

            return (IComparable)m.ID;
        }

        public IComparable Visit(IFrame m)
        {
            return (IComparable)m.ID;
        }

        /// <summary>
        /// IBmFrame reports the ID read through its IFrame interface, so it matches what the IFrame
        /// overload returns.
        /// </summary>
        public IComparable Visit(IBmFrame m)
        {
            return (IComparable)((IFrame)m).ID;
        }
    }
}
