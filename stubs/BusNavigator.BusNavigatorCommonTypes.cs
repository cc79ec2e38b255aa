// Stand-in for the host application's library torneTec.BusNavigator.BusNavigatorCommonTypes: the bus navigator's common types and service provider.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorCommonTypes
{
    /// <summary>
    /// The bus navigator's service registry: one process-wide dictionary from service type to service.
    /// </summary>
    public partial class BusNavigatorServiceProvider
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public static T GetService<T>() where T : class
        {
            lock (services)
            {
                return services.TryGetValue(typeof(T), out var service) ? service as T : null;
            }
        }

        public bool TryAddService(object service, Type serviceType)
        {
            lock (services)
            {
                if (services.ContainsKey(serviceType))
                {
                    return false;
                }
                services.Add(serviceType, service);
                return true;
            }
        }

        public bool TryRemoveService(Type serviceType)
        {
            lock (services)
            {
                return services.Remove(serviceType);
            }
        }
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Accessor
{
    public enum ClipboardType
    {
        Message,
        Signal,
        Gateway,
        CommunicationMatrix,
        Processor,
    }

    /// <summary>
    /// Path helpers over the bus navigator's node tree (IBnNode / IBnVersionedNode).
    /// </summary>
    public static partial class BnNodeExtensions
    {
        /// <summary>The nodes from this node up to the root, this node first.</summary>
        public static IEnumerable<IBnNode> GetReversePath(this IBnNode node)
        {
            for (IBnNode n = node; n != null; n = n.Parent)
            {
                yield return n;
            }
        }

        /// <summary>The nodes from the anchor (or the root when null) down to this node.</summary>
        public static IEnumerable<IBnNode> GetPath(this IBnNode node, IBnNode anchor)
        {
            List<IBnNode> path = new List<IBnNode>();
            foreach (IBnNode n in node.GetReversePath())
            {
                path.Add(n);
                if (anchor != null && n.Equals(anchor))
                {
                    break;
                }
            }
            path.Reverse();
            return path;
        }

        /// <summary>The keys of GetPath(anchor) joined by the separator; the first segment names the anchor or root.</summary>
        public static string GetKeyPathString(this IBnNode node, IBnNode anchor, string separator)
        {
            return string.Join(separator, node.GetPath(anchor).Select(n => n.Key));
        }

        /// <summary>
        /// Descends one child per key, comparing the children's keys of the given version; a privileged
        /// node whose parent is the current node is a candidate too. Null when a key matches nothing.
        /// </summary>
        public static IBnNode ChildForKeyPath(this IBnVersionedNode node, IEnumerable<string> keys, int version, IEnumerable<IBnNode> privileged)
        {
            IBnVersionedNode current = node;
            foreach (string key in keys)
            {
                IBnVersionedNode next = current.GetChildren(version).FirstOrDefault(c => c.GetKey(version) == key);
                if (next == null)
                {
                    next = privileged.OfType<IBnVersionedNode>().FirstOrDefault(p => current.Equals(((IBnNode)p).Parent) && p.GetKey(version) == key);
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current as IBnNode;
        }

        /// <summary>The bus type of the nearest hardware node (this node included), else Undefined.</summary>
        public static BusType GetBusType(this IBnNode node)
        {
            foreach (IBnNode n in node.GetReversePath())
            {
                if (n.Object is IHardware hardware)
                {
                    return hardware.BusType;
                }
            }
            return BusType.Undefined;
        }
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Data
{
    public enum BusType
    {
        Undefined,
        CAN,
        LIN,
        FlexRay,
        Ethernet,
        ETHERNET = Ethernet,
    }

    public enum Direction
    {
        RX,
        TX,
        RXTX,
        RXALONE,
        TXALONE,
    }

    public enum CANFrameType
    {
        DataFrame,
        StatusFrame,
        ErrorFrame,
    }

    public enum LINFrameType
    {
        Frame,
        StatusPdu,
    }

    public enum LINType
    {
        TYPE_UNCONDITIONAL,
        TYPE_EVENTTRIGGERED,
        TYPE_SPORADIC,
        TYPE_DIAGNOSTIC,
    }

    public enum FrameStatus
    {
        OK,
        ERR1,
        ERR2,
        ERR3,
        ERR4,
    }

    public enum EventID
    {
        EventID_TransmissionCompleted,
        EventID_ReceptionCompleted,
        EventID_Aborted,
        EventID_ChecksumError,
        EventID_TimingError,
        EventID_NotOk,
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Ethernet
{
    using System.IO;

    /// <summary>
    /// Reads an IP routing file into a MAC to IP dictionary. Each non-empty line holds a MAC and an
    /// IP separated by ';', ',' or tab; any other line is reported as an error.
    /// </summary>
    public partial class MacIpNameResolver
    {
        public event Action<string> OnErrorOccurred;

        public Dictionary<string, string> NameResolutionDictionary { get; } = new Dictionary<string, string>();

        public void ReadFile(string file)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                string[] parts = line.Split(';', ',', '\t');
                if (parts.Length == 2)
                {
                    NameResolutionDictionary[parts[0].Trim()] = parts[1].Trim();
                }
                else
                {
                    OnErrorOccurred?.Invoke(line);
                }
            }
        }
    }

    [Flags]
    public enum EthernetApiFrameType
    {
        None = 0,
        UnSwitchedEthernet = 1,
        SwitchedEthernet = 2,
        UnSwitchedEthernetVlan = 4,
    }

    public partial interface IEthernetAdapterCapabilities
    {
        EthernetApiFrameType SupportedFrameTypes { get; }
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Extensions
{
    using torneTec.BusNavigator.Data.Model.Bus.Enums;

    /// <summary>
    /// Conversions between the host's enums, which share member names (compared without case).
    /// </summary>
    public static partial class EnumExtensions
    {
        public static T MapEnum<T>(this Enum value) where T : struct
        {
            // A member the two enums spell differently (serialised Eth, model Ethernet) maps by its value.
            return Enum.TryParse(value.ToString(), true, out T named) ? named : (T)Enum.ToObject(typeof(T), Convert.ToInt32(value));
        }

        public static global::torneTec.BusNavigator.Data.Model.Bus.Enums.BusType ToBusType(this global::torneTec.BusNavigator.Data.Model.Bus.Enums.ProtocolType protocolType)
        {
            return protocolType.MapEnum<global::torneTec.BusNavigator.Data.Model.Bus.Enums.BusType>();
        }

        public static Data.BusType ConvertToBusType(this global::torneTec.BusNavigator.Data.Model.Bus.Enums.ProtocolType protocolType)
        {
            return protocolType.MapEnum<Data.BusType>();
        }

        public static Data.BusType ConvertAutomationToBusType(this global::torneTec.BusNavigator.Data.Model.Bus.Enums.BusType busType)
        {
            return busType.MapEnum<Data.BusType>();
        }
    }

    public static partial class BusTypeExtensions
    {
        /// <summary>Bus type of a monitoring protocol (PDU is the LIN protocol).</summary>
        public static BusType ConvertToAutomationBusType(this ProtocolType protocolType)
        {
            switch (protocolType)
            {
                case ProtocolType.CAN:
                case ProtocolType.K2DPackageCAN:
                    return BusType.CAN;
                case ProtocolType.ProtocolPackageFlexRay:
                    return BusType.FlexRay;
                case ProtocolType.PDU:
                    return BusType.LIN;
                case ProtocolType.Ethernet:
                    return BusType.Ethernet;
            }
            throw new ArgumentOutOfRangeException(nameof(protocolType));
        }

        public static string GetDisplayString(this BusType busType)
        {
            return busType.ToString();
        }
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Flow
{
    public partial class MonitoringEvent
    {
    }

    public partial class CANDatagram
    {
    }

    public partial class LINDatagram
    {
    }

    public partial class ETHDatagram
    {
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Helper
{
    using System.Xml.Serialization;

    /// <summary>
    /// The monitor's column properties: the column ID is the value, its stored name the member name.
    /// </summary>
    public enum MonitorColumnProperty
    {
        Time = 1,
        Identifier = 2,
        Data = 3,
        ChecksumModel = 4,
    }

    public static partial class PropertyHelper
    {
        public static bool TryGetEnumNameByPropertyId(Data.BusType busType, int propertyId, out string enumValueName)
        {
            enumValueName = Enum.IsDefined(typeof(MonitorColumnProperty), propertyId) ? ((MonitorColumnProperty)propertyId).ToString() : null;
            return enumValueName != null;
        }

        public static bool TryGetPropertyIdByEnumValueName(Data.BusType busType, string enumValueName, out int propertyId)
        {
            var found = Enum.IsDefined(typeof(MonitorColumnProperty), enumValueName ?? string.Empty);
            propertyId = found ? (int)Enum.Parse(typeof(MonitorColumnProperty), enumValueName) : 0;
            return found;
        }
    }

    public static partial class SerializationHelper
    {
        public static string GetXml<T>(T value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static bool CreateTypeByXmlString<T>(string xml, out T value)
        {
            try
            {
                using (var reader = new StringReader(xml))
                {
                    value = (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                    return true;
                }
            }
            catch (InvalidOperationException)
            {
                value = default(T);
                return false;
            }
        }
    }

    /// <summary>The same serializer cache as the bus configuration document's, under this namespace.</summary>
    public partial class XMLSerializerCache : torneTec.BusNavigator.BusConfigurationDocument.XMLSerializerCache
    {
        public static new XMLSerializerCache Instance { get; } = new XMLSerializerCache();
    }

    public static partial class PropertyHelper
    {
        /// <summary>The column names a monitor of the bus type can show.</summary>
        public static System.Collections.Generic.IEnumerable<string> GetValidPropertyNamesForBusType(Data.BusType busType)
        {
            return Enum.GetNames(typeof(MonitorColumnProperty));
        }
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.LogFile.LogFileSuccessInfo
{
    public partial class LogFileSuccessInfo
    {
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Services
{
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService;
    using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
    using torneTec.BusNavigatorBusNavigatorCommonTypes.Services.MonitorService.Validators;

    /// <summary>
    /// What the layout generator reads when it names and sizes the layouts it generates.
    /// </summary>
    public partial interface ILayoutGenerationOptionsProvider
    {
        string GatewayLayoutNameMacro { get; }

        string InspectionLayoutNameMacro { get; }

        string ManipulationLayoutNameMacro { get; }

        string CompactLayoutNameMacro { get; }

        string RxLayoutNameMacro { get; }

        string StatusLayoutNameMacro { get; }

        string TxLayoutNameMacro { get; }

        string CustomFolderPath { get; }

        bool EnableWidthAdjustment { get; }

        bool EnableHeightAdjustment { get; }

        int MinimumInstrumentHeight { get; }

        int MinimumInstrumentWidth { get; }

        bool IncludeAllSignalsInRxLayouts { get; }
    }

    public delegate void TimeCursorStateChangedEventHandler(object sender, bool enabled);

    public partial interface IApplicationAccessProvider
    {
        bool LayoutFileExistsInActiveExperiment(string name);

        object GetAutomationDocument(object document);

        IBnvLayoutManagement LayoutManagement { get; }

        string ApplicationVersionIdentifier { get; }
    }

    public partial interface IBnvLayoutManagement
    {
        torneTec.Visualization.Layouter.ILayoutDocument AddLayout(string layoutName);

        IList<torneTec.Visualization.Layouter.ILayoutDocument> GetLayoutsByAccessor(ISerializationInfo acc);

        torneTec.Visualization.Automation.Internal.ITabbedArrayInstrumentInternal CreateInstrument(object instrumentContainer, string instrumentType, string name, System.Drawing.Rectangle rect);
    }

    public partial interface INameResolutionProviderService
    {
        Dictionary<string, string> GetMappings(string file);

        IEnumerable<string> Warnings { get; }
    }

    public partial interface IPlatformInfoService
    {
        bool IsCanFdEnabled(torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject context);

        string GetMemberApplicationNameByPlatformDisplayName(string platformDisplayName);
    }

    public partial interface ITimeCursorService
    {
        event torneTec.Common.Visualization.SyncCursorPosEventHandler TimeCursorPositionChanged;

        event TimeCursorStateChangedEventHandler TimeCursorStateChanged;

        void Disconnect();

        bool IsTimeCursorEnabled { get; }

        bool IsTimeCursorPosValid(double measurementTime);

        double TimeCursorPosition { get; set; }
    }

    public partial interface IVisualizationInfoService
    {
        torneTec.BusNavigator.Internal.MonitoringViewSettings.VisualType DataByteFormat { get; set; }

        torneTec.BusNavigator.Internal.MonitoringViewSettings.VisualType IdFormat { get; set; }

        System.Drawing.Color RowColorAlternate { get; }
    }

    public partial interface IExperimentalMessagesService
    {
        bool AddMessageInternal(torneTec.BusNavigator.Automation.Internal.IBnMessage message);

        bool RemoveMessageInternal(torneTec.BusNavigator.Automation.Internal.IBnMessage message);

        bool ActivateMessageInternal(torneTec.BusNavigator.Automation.Internal.IBnMessage message);

        bool DeActivateMessageInternal(torneTec.BusNavigator.Automation.Internal.IBnMessage message);

        bool AddSourceFile(torneTec.BusNavigator.Automation.Internal.IBnCommunicationMatrix communicatonMatrix, string originalPath, out string targetpath);

        bool RemoveSourceFile(torneTec.BusNavigator.Automation.Internal.IBnCommunicationMatrix communicatonMatrix, string path);

        bool AddUDBBInternal(torneTec.BusNavigator.Automation.Internal.IBnCommunicationMatrix communicatonMatrix);

        bool RemoveUDBBInternal(torneTec.BusNavigator.Automation.Internal.IBnCommunicationMatrix communicatonMatrix);

        bool ActivateUDBBInternal(torneTec.BusNavigator.Automation.Internal.IBnCommunicationMatrix communicatonMatrix);

        bool DeActivateUDBBInternal(torneTec.BusNavigator.Automation.Internal.IBnCommunicationMatrix communicatonMatrix);

        bool ActivateUDBB(torneTec.BusNavigator.Automation.Internal.IBnCommunicationMatrix communicatonMatrix);

        bool AddUDBB(torneTec.BusNavigator.Automation.Internal.IBnCommunicationMatrix communicatonMatrix);

        bool DeActivateUDBB(torneTec.BusNavigator.Automation.Internal.IBnCommunicationMatrix communicatonMatrix);

        bool RemoveUDBB(torneTec.BusNavigator.Automation.Internal.IBnCommunicationMatrix communicatonMatrix);

        bool AddMessage(torneTec.BusNavigator.Automation.Internal.IBnMessage message);

        bool RemoveMessage(torneTec.BusNavigator.Automation.Internal.IBnMessage message);

        bool UpdateMessage(torneTec.BusNavigator.Automation.Internal.IBnMessage message);

        bool ActivateMessage(torneTec.BusNavigator.Automation.Internal.IBnMessage message);

        bool DeActivateMessage(torneTec.BusNavigator.Automation.Internal.IBnMessage message);

        bool WriteValueToVariable(object valueToWrite, string trcPath);

        bool ReadValueFromVariable(string trcPath, out object readValue);

        bool AreExperimentalMessagesAvailable(torneTec.BusNavigator.Automation.Internal.IBnCommunicationMatrix communicatonMatrix);

        bool ResetFreeRawMessages(torneTec.BusNavigator.Automation.Internal.IBnCommunicationMatrix communicatonMatrix);
    }

    public partial interface IBusNavigatorFeatureAvailability
    {
        void CheckFeatureStart(bool supressFollowingErrors);

        void CheckFeatureEnd(bool supressSupportedError, bool supressLicenseError, ref bool supported, ref bool license);

        void CheckFeatureEnd(bool supressError);

        bool CheckFeaturePlatformLayout(object platformObject, torneTec.BusNavigator.Data.Model.Bus.Enums.BusType busType);
    }

    public partial interface IOperationRequestService
    {
        bool RequestOperation(torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject obj, torneTec.BusNavigator.Data.Model.UserObjects.Feature feature,
            torneTec.BusNavigator.Data.Model.Bus.Enums.BusType busType, torneTec.BusNavigator.Data.Model.UserObjects.UserObjectOperation userObjectOperation,
            bool suppressErrors = false);
    }

    public enum UserObject
    {
        Monitor,
        Logger,
        Replay,
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ConfigurationService
{
    using torneTec.BusNavigator.Services.ConfigurationService;

    /// <summary>The host's registry interface seen by the automation side: it only tells of changes.</summary>
    public partial interface IConfigurationService
    {
        event ConfigurationEventHandler ConfigurationAdded;

        event ConfigurationEventHandler ConfigurationRemoved;
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService
{
    using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
    using torneTec.BusNavigator.Internal;

    public partial interface IMonitorAccessService
    {
        bool MonitorAdded(IMonitor monitor);

        bool MonitorRemoved(IMonitor monitor);

        uint GetMonitoringTaskId(torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject monitor, torneTec.BusNavigator.Data.Model.Bus.Enums.BusType busType);

        bool MonitorStopped(IMonitor monitor);

        bool MonitorStarted(IMonitor monitor);

        void ResyncFromControl(IMonitor monitor);

        bool HighlightMonitoringView(IMonitor monitor);

        bool LoadMonitoringData(IMonitor monitor, string filePath, int sectionIndex);

        torneTec.BusNavigator.BusNavigatorCommonTypes.LogFile.LogFileSuccessInfo.LogFileSuccessInfo SaveMonitoringData(IMonitor monitor, string filePath, bool useSyncTime, bool exportBusStatistics);

        void Expand(IMonitor monitor, uint index);

        void Collapse(IMonitor monitor, uint index);

        (List<string[]> lineData, List<string> columnNames) GetLineData(IMonitor monitor, uint startIndex, uint length);
    }

    public partial interface ILoggerAccessService
    {
        bool LoggerAdded(ILogging logging);

        bool LoggerRemoved(ILogging logging);

        bool LoggerActivated(ILogging logging);

        bool LoggerDeactivated(ILogging logging);

        bool LoggerStopped(ILogging logging);

        bool LoggerStarted(ILogging logging);
    }

    public partial interface IReplayAccessService
    {
        bool ReplayAdded(IReplay replay);

        bool ReplayRemoved(IReplay replay);

        bool ReplayStarted(IReplay replay);

        bool ReplayStopped(IReplay replay);

        bool ReplayActivated(IReplay replay);

        bool ReplayDeactivated(IReplay replay);
    }

    public partial interface ITimeSynchronizationProvider
    {
        void AdviseTimeSynchronization(IMonitoringConfigurationProvider monitoringConfigurationProvider);

        void UnadviseTimeSynchronization(IMonitoringConfigurationProvider monitoringConfigurationProvider);

        bool EnableTimeSyncMonitoring { get; set; }
    }

    public partial interface ILoggerMonitorReplayService
    {
        IMonitorAccessService MonitorAccessService { get; }

        ILoggerAccessService LoggerAccessService { get; }

        IReplayAccessService ReplayAccessService { get; }

        torneTec.BusNavigatorBusNavigatorCommonTypes.Services.MonitorService.Validators.IContextValidatorFactory GetFeatureValidatorFactory();

        void UserObjectAdded(torneTec.BusNavigator.Data.Model.UserObjects.Interfaces.IUserObject userObject, Services.UserObject type);

        void UserObjectRemoved(torneTec.BusNavigator.Data.Model.UserObjects.Interfaces.IUserObject userObject, Services.UserObject type);
    }

    public partial interface IMonitorAccessService
    {
        void SaveWindowPositions();
    }

    public partial interface IMonitorAccessService
    {
        bool CloseMonitor(string deviceName, System.IntPtr handle);
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ProgressbarService
{
    public partial interface IProgress : IDisposable
    {
        string Description { set; }

        string Title { get; set; }

        void Finished();

        void Step(int incrementBy);
    }

    public partial interface IProgressBarService
    {
        torneTec.ControlDesk.ProgressBar.IProgressContext ProgressContext { get; set; }

        IProgress Start(int numberOfSteps, string description = null);

        void Stop(IProgress progress);
    }

    public partial interface IProgressBarWindow
    {
        bool IsIndeterminate { get; set; }

        string StatusText { get; set; }

        string Title { get; set; }

        double Minimum { get; }

        double Maximum { get; }

        double Value { get; set; }
    }

    public partial interface IProgressWindowFactory
    {
        IProgressBarWindow CreateAndShow(double minimum = 0, double maximum = 100, bool isAutomated = false);

        IProgressBarWindow CreateAndShowIndeterminate(bool isAutomated = false);

        IProgressBarWindow WrapExistingContext(torneTec.ControlDesk.ProgressBar.IProgressContext existingContext);
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ResourceService
{
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Data;

    [Flags]
    public enum MessageType
    {
        None = 0,
        Multiplexed = 1,
        Normal = 2,
        Simple = 4,
        MultiplexedInstances = 8,
        MultiplexedStatic = 16,
    }

    public partial interface IResourceService
    {
        System.Drawing.Image GetIconByName(string resourceName);

        System.Drawing.Image GetMessageIcon(MessageIconParams messageIconParams);

        System.Drawing.Image GetSignalIcon(SignalIconParams signalIconParams);

        string GetMessageIconName(MessageIconParams messageIconParams);

        string GetSignalIconName(SignalIconParams signalIconParams);
    }

    public partial class MessageIconParams
    {
        public BusType BusType { get; set; }

        public CANMessageIconParams CANMessageIconParams { get; set; }

        public LINMessageIconParams LINMessageIconParams { get; set; }

        public ETHMessageIconParams ETHMessageIconParams { get; set; }
    }

    public partial class CANMessageIconParams
    {
        public MessageType MessageType { get; set; }

        public Direction Direction { get; set; }

        public CANFrameType FrameType { get; set; }
    }

    public partial class LINMessageIconParams
    {
        public LINFrameType LinFrameType { get; set; }

        public LINType LinType { get; set; }

        public Direction Direction { get; set; }

        public FrameStatus FrameStatus { get; set; }

        public EventID EventId { get; set; }
    }

    public partial class ETHMessageIconParams
    {
    }

    public partial class SignalIconParams
    {
        public bool IsModeManager { get; set; }

        public bool IsModeDependent { get; set; }

        public Direction Direction { get; set; }
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Services.VariableClipBoardService
{
    using System.Windows.Forms;

    public partial interface IVariableClipBoardService
    {
        IDataObject FillClipBoardWithSignals(Dictionary<torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager.IBmPhysicalSignal, List<torneTec.BusNavigator.Data.Model.Features.Interfaces.IVariable>> signalAndVariables);
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Services.VariableDescriptionInfoService
{
    public partial interface IVariableDescriptionInfoService
    {
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Services.VariableInfoService
{
    using torneTec.BusNavigator.Data.Model.Features.Interfaces;

    public partial interface IVariableInfoService
    {
        List<KeyValuePair<double, string>> GetValueNamePairs(IVariable variable);

        torneTec.ControlDesk.BusDecoder.Formatter.FrameIdentifierBased.SomeIP.VariableFramework.IVariableFrameworkAccess CreateVariableFrameworkAccess(torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject busNavigatorObject);

        bool HasTrcUnit(IVariable variable);

        int GetSizeOfArrayVariable(IVariable variable);

        bool IsMeasurement(IVariable variable);

        IEthernetSocketConnectionDetails GetEthernetSocketConnectionDetails(torneTec.BusNavigator.Data.Model.Bus.Interfaces.Ethernet.IEthernetMessage ethernetMessage);
    }

    public partial interface IEthernetSocketConnectionDetails
    {
        string HeaderId { get; }

        NetworkMember Server { get; }

        NetworkMember Client { get; }
    }

    public partial class EthernetSocketConnectionDetails : IEthernetSocketConnectionDetails
    {
        public string HeaderId { get; set; }

        public string VLanId { get; set; }

        public string TransportLayer { get; set; }

        public NetworkMember Server { get; set; }

        public NetworkMember Client { get; set; }
    }

    public partial class NetworkMember
    {
        public string IpAddress { get; set; }

        public string IpVersion { get; set; }

        public string Port { get; set; }
    }
}
