// Stand-in for the host application's library torneTec.BusNavigator.BusConfigurationManager: the bus configuration manager, the FlexRay variable description interfaces and the serialisable (V2, V4) monitoring settings and column sets.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Extensions;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Helper;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Internal.MonitoringViewSettings;
using torneTec.Common.VariableFramework.VariableDescriptionModel;

namespace torneTec.BusNavigator.BusConfigurationManager
{
    using torneTec.BusNavigator.Accessor;
    using torneTec.BusNavigator.BusConfigurationManager.Interfaces;
    using torneTec.BusNavigator.Internal;

    /// <summary>
    /// The host's bus configuration manager: keeps the configuration XML it was given (per load or
    /// update call) and the state the adapter set, so a test can read them back.
    /// </summary>
    public partial class BusConfigurationManager : torneTec.BusNavigator.Data.Model.Features.Interfaces.IBusConfiguration
    {
        public List<KeyValuePair<string, string>> ConfigurationCalls { get; } = new List<KeyValuePair<string, string>>();

        public string Name { get; set; }

        public object Parent { get; set; }

        public torneTec.BusNavigator.Data.Model.Features.Interfaces.IMonitoringFilters Filters { get; set; }

        public torneTec.BusNavigator.Data.Model.Features.Interfaces.ILoggings Loggings { get; set; }

        public torneTec.BusNavigator.Data.Model.Features.Interfaces.IMonitors Monitors { get; set; }

        public torneTec.BusNavigator.Data.Model.Configuration.Interfaces.IProcessors Processors { get; set; }

        public bool GetRTICANMMVersion(out int major, out int minor, out int patch, out int build) { major = minor = patch = build = 0; return false; }

        public bool GetRTILINMMVersion(out int major, out int minor, out int patch, out int build) { major = minor = patch = build = 0; return false; }

        public IBusConfigurationEvents BusConfigurationEvents { get; private set; }

        public IValueAccess ValueAccess { get; private set; }

        public ILayoutGenerator LayoutGenerator { get; private set; }

        public object Platform { get; set; }

        public string PlatformName { get; set; }

        public torneTec.BusNavigator.Business.Enums.SystemType SystemType { get; set; }

        public bool IsOnline { get; set; }

        /// <summary>The configuration XML currently loaded, null when none is open.</summary>
        public string BaseConfiguration { get; private set; }

        public bool HasSerialization { get; set; }

        public BusConfigurationManagerObjectModelEvents ObjectModelEvents { get; } = new BusConfigurationManagerObjectModelEvents();

        public void SetBusConfigurationEvents(IBusConfigurationEvents events) { this.BusConfigurationEvents = events; }

        public void SetValueAccess(IValueAccess valueAccess) { this.ValueAccess = valueAccess; }

        public void SetLayoutGenerator(ILayoutGenerator layoutGenerator) { this.LayoutGenerator = layoutGenerator; }

        public void BackupSettings() { this.Record("BackupSettings", null); }

        public void CloseUserObjects() { this.Record("CloseUserObjects", null); }

        public void RestoreUserSettings() { this.Record("RestoreUserSettings", null); }

        public void GoingOffline() { this.Record("GoingOffline", null); }

        public void CheckForUserData() { this.Record("CheckForUserData", null); }

        public bool SerializationExist() { return this.HasSerialization; }

        public bool SaveBaseConfiguration() { this.Record("SaveBaseConfiguration", this.BaseConfiguration); return this.BaseConfiguration != null; }

        public void CloseBaseConfiguration() { this.Record("CloseBaseConfiguration", this.BaseConfiguration); this.BaseConfiguration = null; }

        public void SetPlatformDisplayName(string id, string oldDisplayName, string newDisplayName) { this.Record("SetPlatformDisplayName", id + "|" + oldDisplayName + "|" + newDisplayName); }

        public bool LoadBaseConfiguration(string baseConfig, bool doNotValidatePlatform, IErrorMessageDisplayer errorMessageDisplayer) { return this.Load("LoadBaseConfiguration", baseConfig); }

        public bool LoadBaseDBCConfiguration(string baseConfig, bool doNotValidatePlatform) { return this.Load("LoadBaseDBCConfiguration", baseConfig); }

        public bool LoadBaseLINConfiguration(string baseConfig, bool doNotValidatePlatform) { return this.Load("LoadBaseLINConfiguration", baseConfig); }

        public bool LoadBaseEthernetConfiguration(string baseConfig, bool doNotValidatePlatform) { return this.Load("LoadBaseEthernetConfiguration", baseConfig); }

        public bool LoadGenericBaseDBCConfiguration(string baseConfig) { return this.Load("LoadGenericBaseDBCConfiguration", baseConfig); }

        public bool LoadGenericBaseLINConfiguration(string baseConfig) { return this.Load("LoadGenericBaseLINConfiguration", baseConfig); }

        public bool LoadGenericBaseEthernetConfiguration(string baseConfig) { return this.Load("LoadGenericBaseEthernetConfiguration", baseConfig); }

        public bool UpdateBaseConfiguration(string baseConfig, bool validatePlatform, IErrorMessageDisplayer errorMessageDisplayer) { return this.Load("UpdateBaseConfiguration", baseConfig); }

        public bool UpdateBaseDBCConfiguration(string baseConfig, bool validatePlatform) { return this.Load("UpdateBaseDBCConfiguration", baseConfig); }

        public bool UpdateBaseLINConfiguration(string baseConfig, bool validatePlatform) { return this.Load("UpdateBaseLINConfiguration", baseConfig); }

        public bool UpdateBaseEthernetConfiguration(string baseConfig, bool validatePlatform) { return this.Load("UpdateBaseEthernetConfiguration", baseConfig); }

        private bool Load(string call, string baseConfig)
        {
            this.Record(call, baseConfig);
            if (string.IsNullOrEmpty(baseConfig))
            {
                return false;
            }

            this.BaseConfiguration = baseConfig;
            return true;
        }

        private void Record(string call, string value)
        {
            this.ConfigurationCalls.Add(new KeyValuePair<string, string>(call, value));
        }
    }

    /// <summary>The manager's object model events; the adapter raises them through the On... methods.</summary>
    public partial class BusConfigurationManagerObjectModelEvents : IObjectModelEventSupport
    {
        public event ObjectModelEventHandler ObjectAdded;

        public event ObjectModelEventHandler ObjectDeleted;

        public event ObjectModelEventHandler ObjectStructureChanged;

        public event ObjectModelEventHandler ObjectPropertyChanged;

        public void OnObjectAdded(ObjectModelEventHandlerArgs args) { this.ObjectAdded?.Invoke(this, args); }

        public void OnObjectDeleted(ObjectModelEventHandlerArgs args) { this.ObjectDeleted?.Invoke(this, args); }

        public void OnObjectStructureChanged(ObjectModelEventHandlerArgs args) { this.ObjectStructureChanged?.Invoke(this, args); }
    }

    /// <summary>
    /// The manager is also the configuration's automation object (the adapter's internal
    /// configuration registry hands it out as one). A manager the adapter creates is never a
    /// PRODDSK configuration, so its automation system type is the default.
    /// </summary>
    public partial class BusConfigurationManager : torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration
    {
        torneTec.BusNavigator.Internal.SystemType torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration.SystemType => default;
    }

    /// <summary>The manager is a configuration of the host's data model: it has its own ID from creation on.</summary>
    public partial class BusConfigurationManager : torneTec.BusNavigator.Data.Model.Base.Interfaces.IBusConfigurationBase
    {
        public string ID { get; } = Guid.NewGuid().ToString();

        public bool Modified { get; set; }
    }

    /// <summary>The manager is the bus configuration object of the host's document model, whose events the adapter follows.</summary>
    public partial class BusConfigurationManager : torneTec.BusNavigator.BusConfigurationDocument.IBusConfigurationInternal
    {
        public string SystemName { get; set; }

        torneTec.BusNavigator.Accessor.IObjectModelEventSupport torneTec.BusNavigator.BusConfigurationDocument.IBusConfigurationInternal.ObjectModelEvents => this.ObjectModelEvents;
    }
}

namespace torneTec.BusNavigator.BusConfigurationManager.Helper
{
    public partial interface IValueChangedReceiver
    {
        void OnValueChanged(object value, string variablePath);
    }
}

namespace torneTec.BusNavigator.BusConfigurationManager.Interfaces
{
    public partial interface IErrorMessageDisplayer
    {
        torneTec.BusNavigator.Services.ErrorService.IErrorMessageService ErrorMessageService { get; }
    }
}

namespace torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService
{
    public partial interface IFxObject
    {
        IFxObject Parent { get; }
        string Name { get; }
        string ID { get; }
        T GetParent<T>();
    }

    public partial interface IFxCluster : IFxObject
    {
        Dictionary<string, IFxNetworkNode> NetworkNodes { get; }
        bool? IsHighLowBitOrder { get; }
        FxEBitCountingPolicy? BitCountingPolicy { get; }
        FxBusClusterTypeConstants ClusterType { get; }
        string ProtocolVersion { get; }
        long? MaxFrameLength { get; }
        long? Speed { get; }
        FxEProtocol? Protocol { get; }
        long? CanFdBaudrate { get; }
    }

    public partial interface IFxNetworkNode : IFxObject
    {
        Dictionary<string, IFxController> Controllers { get; }
    }

    public partial interface IFxController : IFxObject
    {
        Dictionary<string, IFxChannel> Channels { get; }
    }

    public partial interface IFxFlexRayController : IFxController
    {
        int PKeySlotId { get; }
        bool PKeySlotUsedForStartup { get; }
        bool PKeySlotUsedForSync { get; }
    }

    public partial interface IFxChannel : IFxObject
    {
        Dictionary<string, IFxIPdu> Pdus { get; }
        Dictionary<string, IFxFrame> Frames { get; }
        Dictionary<string, IFxFrame> FramesRx { get; }
        Dictionary<string, IFxFrame> FramesTx { get; }
    }

    public partial interface IFxEthernetChannel : IFxChannel
    {
        uint? VlanIdentifier { get; }
        IFxDirectionGroup Receiving { get; }
        IFxDirectionGroup Sending { get; }
    }

    public partial interface IFxFlexRayChannel : IFxChannel
    {
        string ChannelName { get; }
    }

    public partial interface IFxDirectionGroup : IFxObject
    {
        Dictionary<string, IFxSocket> Sockets { get; }
        Direction Direction { get; }
    }

    public partial interface IFxSocket : IFxObject
    {
        Dictionary<string, IFxSocket> Sockets { get; }
        Enums.SocketType SocketType { get; }
        Dictionary<string, IFxIPdu> Pdus { get; }
        IFxSocketSettings SocketSettings { get; }
    }

    public partial interface IFxSocketSettings
    {
        FxAddressingType? AddressingType { get; }
        FxTransportProtocolType? TransportProtocolType { get; }
        uint? PortNumber { get; }
        bool? IsPortNumberDynamicallyAssigned { get; }
        string IpAddress { get; }
        FxIpv6AddressSource? Ipv6AddressSource { get; }
        FxIpv4AddressSource? Ipv4AddressSource { get; }
        string NetworkMask { get; }
        string DefaultGateway { get; }
        uint? IpAddressPrefixLength { get; }
        FxAddressFamily AddressFamily { get; }
    }

    public partial interface IFxFrame : IFxObject
    {
        bool GenericRawByteAccessAvailable { get; }
        Direction Direction { get; }
        FrameSchedule FrameSchedule { get; }
        long PayloadLength { get; }
        long Identifier { get; }
        IFxFrameTriggering Triggering { get; }
        Dictionary<string, IFxIPdu> IPdus { get; }
    }

    public partial interface IFxLinFrame : IFxFrame
    {
        FxELINFrameType FrameType { get; }
    }

    public partial interface IFxFrameTriggering : IFxObject
    {
        IBusFrameTriggering FrameTriggering { get; }
    }

    public partial interface IFxCanFrameTriggering : IFxFrameTriggering
    {
        bool ExtendedAddressing { get; }
        int LowerId { get; }
        int UpperId { get; }
        bool TxBitRateSwitch { get; }
        FxECanFrameTxBehavior CanFrameTxBehavior { get; }
    }

    public partial interface IFxLinFrameTriggering : IFxFrameTriggering
    {
        FxELINChecksumType ChecksumType { get; }
    }

    public partial interface IFxFlexRayFrameTriggering : IFxFrameTriggering
    {
        Dictionary<string, IFxTiming> AbsolutelyScheduledTimings { get; }
    }

    public partial interface IFxTiming : IFxObject
    {
        int BaseCycle { get; }
        int CycleRepetition { get; }
        int SlotID { get; }
        int CycleCounter { get; }
    }

    public partial interface IFxIPdu : IFxObject
    {
        string UniquePath { get; }
        Direction Direction { get; }
        long PayloadLength { get; }
        int StartBitPosition { get; }
        FxEEndianness Endianness { get; }
        FxBusMultiplexTypeConstants MultiplexType { get; }
        uint UpdateBitPosition { get; }
        Dictionary<string, IFxSignal> Signals { get; }
    }

    public partial interface IFxMultiplexedIPdu : IFxIPdu
    {
        Dictionary<string, IFxSwitchedIPdu> SubIPdus { get; }
    }

    public partial interface IFxSwitchedIPdu : IFxIPdu
    {
        long SwitchCode { get; }
    }

    public partial interface IFxSignal : IFxObject
    {
        string TrcPath { get; }
        IFxScaling Scaling { get; }
        int StartBitPosition { get; }
        long BitLength { get; }
        FxByteOrderConstants ByteOrder { get; }
        FxVariableDataType BaseDataType { get; }
        string Unit { get; }
    }

    public partial interface IFxScaling : IFxObject
    {
        ScalingType ConversionType { get; }
        string Unit { get; }
    }

    public partial interface IFxLinearScaling : IFxScaling
    {
        double Factor { get; }
        double Offset { get; }
    }

    public partial interface IFxMultiScaling : IFxScaling
    {
        List<IFxMultiScalingEntry> Scalings { get; }
    }

    public partial interface IFxMultiScalingEntry : IFxObject
    {
        double LowerLimit { get; }
        IFxScaling Scaling { get; }
        double UpperLimit { get; }
    }

    public partial interface IFxNumericTableScaling : IFxScaling
    {
        List<IFxNumericTableEntry> Table { get; }
    }

    public partial interface IFxNumericTableEntry : IFxObject
    {
        double InValue { get; }
        double OutValue { get; }
    }

    public partial interface IFxVerbalTableScaling : IFxScaling
    {
        string DefaultValue { get; }
        List<IFxVerbalTableEntry> Table { get; }
    }

    public partial interface IFxVerbalTableEntry : IFxObject
    {
        double InValue { get; }
        string OutValue { get; }
    }

    public partial interface IFxVerbalTableRangeScaling : IFxScaling
    {
        List<IFxVerbalTableRangeEntry> Table { get; }
    }

    public partial interface IFxVerbalTableRangeEntry : IFxObject
    {
        double MaxValue { get; }
        double MinValue { get; }
        string OutValue { get; }
    }

    public partial interface ISystem
    {
        string FileName { get; }
        Dictionary<string, IFxCluster> FxClusters { get; }
    }

    public partial interface IFlexRayVariableDescriptionInfo
    {
        ISystem System { get; }
    }

    public partial interface IFlexRayVariableDescriptionInfoService
    {
        IFlexRayVariableDescriptionInfo GetFlexRayVariableDescriptionInfo(IProcessor processor);
    }
}

namespace torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums
{
    /// <summary>The src spells the cluster types three ways (plain, adv*, fxClusterType_*); they name the same kinds.</summary>
    public enum FxBusClusterTypeConstants
    {
        CAN,
        LIN,
        Flexray,
        Ethernet,
        Flexray3,
        advCan = CAN,
        advLin = LIN,
        advFlexRay = Flexray,
        fxClusterType_CAN = CAN,
        fxClusterType_LIN = LIN,
        fxClusterType_Flexray = Flexray,
        fxClusterType_Flexray3 = Flexray3,
    }

    public enum FxEBitCountingPolicy
    {
        LSBZeroBased,
        MSBOneBased,
    }

    public enum FxEProtocol
    {
    }

    public enum FxEEndianness
    {
        fxEndianness_Intel,
        fxEndianness_Motorola,
        fxEndianness_FullValue,
    }

    public enum FxBusMultiplexTypeConstants
    {
        fxBusMultiplexType_Standard,
        fxBusMultiplexType_MultiplexedIPdu,
        fxBusMultiplexType_Switched,
        fxBusMultiplexType_Static,
    }

    public enum FxByteOrderConstants
    {
        Unknown,
        BigEndian,
        LittleEndian,
    }

    public enum FxVariableDataType
    {
        ByteArray,
        Int8,
        Int16,
        Int32,
        Int64,
        UInt8,
        UInt16,
        UInt32,
        UInt64,
        Float,
        Double,
    }

    public enum FxELINFrameType
    {
        fxELINFrameType_Unconditional,
        fxELINFrameType_EventTriggered,
        fxELINFrameType_Sporadic,
        fxELINFrameType_Diagnostic,
    }

    public enum FxELINChecksumType
    {
        fxELINChecksumType_Classic,
        fxELINChecksumType_Enhanced,
        fxELINChecksumType_Framework,
    }

    public enum FxECanFrameTxBehavior
    {
        ECANFRAMETXBEHAVIOR_CLASSIC_CAN_FRAME,
        ECANFRAMETXBEHAVIOR_CAN_FD_FRAME,
    }

    public enum ScalingType
    {
        Linear,
        Rational,
        Formula,
        Multi,
        Interpolating,
        NonInterpolating,
        VerbalTable,
        VerbalRangeTable,
        StatusString,
        StatusStringRange,
    }

    public enum SocketType
    {
        Server,
        Client,
    }

    public enum FxAddressingType
    {
        Unicast,
        Multicast,
    }

    public enum FxTransportProtocolType
    {
        UDP,
        TCP,
    }

    public enum FxIpv4AddressSource
    {
        Fixed,
        Dhcp,
    }

    public enum FxIpv6AddressSource
    {
        Fixed,
        Dhcp,
    }

    public enum FxAddressFamily
    {
        IPv4,
        IPv6,
    }

    public enum FrameSchedule
    {
        TimeTriggered,
    }
}

namespace torneTec.BusNavigator.BusConfigurationManager.SerializationV2
{
    public enum ProtocolType
    {
        CAN,
        LIN,
        FLEXRAY,
    }

    public enum KernelViewModeType
    {
        Chronological,
        Fixed,
    }

    public enum KernelSubViewModeType
    {
        Message,
        Signal,
    }

    public enum ScrollModeType
    {
        Auto,
        Manual,
    }

    public enum SortOrderType
    {
        None,
        Ascending,
        Descending,
    }

    public static partial class BNVSerialization
    {
        /// <summary>Maps one enum onto another by member name.</summary>
        public static T MapEnum<T>(object value)
        {
            return (T)Enum.Parse(typeof(T), value.ToString());
        }
    }

    public partial class MonitoringViewDefaultSetting
    {
        public List<MonitoringViewSettings> MonitoringViewSettings { get; set; }
    }

    public partial class MonitoringViewSettings
    {
        public KernelViewModeType KernelViewMode { get; set; }

        public KernelSubViewModeType KernelSubViewMode { get; set; }

        public ProtocolType ProtocolType { get; set; }

        public ScrollModeType ScrollMode { get; set; }

        public string Version { get; set; }

        public List<ConfiguredColumnsColumnSetting> ConfiguredColumns { get; set; }
    }

    public partial class ConfiguredColumnsColumnSetting
    {
        public string ID { get; set; }

        public int Width { get; set; }

        public SortOrderType SortOrder { get; set; }

        public bool IsConfigured { get; set; }
    }
}

namespace torneTec.BusNavigator.BusConfigurationManager.SerializationV4
{
    using torneTec.BusNavigator.Internal.MonitoringViewSettings;

    public enum ColumnSetSemanticType
    {
        Named,
        SymbolicSignals,
    }

    public enum SortOrderType
    {
        None,
        Unsorted,
    }

    public partial class Column
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public bool IsConfigured { get; set; }

        [XmlAttribute]
        public SortOrderType SortOrder { get; set; }

        [XmlAttribute]
        public int Width { get; set; }
    }

    public partial class ColumnSet
    {
        [XmlAttribute]
        public string Guid { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public ColumnSetSemanticType Semantic { get; set; }

        [XmlElement("Column")]
        public List<Column> ColumnSetting { get; set; }

        /// <summary>The model's column set for this serialised one; columns whose ID names no property are left out.</summary>
        public IColumnSet GetBnInstance(BusNavigatorCommonTypes.Data.BusType busType)
        {
            var columns = new List<IColumn>();
            foreach (var column in ColumnSetting)
            {
                if (PropertyHelper.TryGetPropertyIdByEnumValueName(busType, column.ID, out int id))
                {
                    columns.Add(new BnColumn { ID = id, IsConfigured = column.IsConfigured, SortOrder = column.SortOrder.MapEnum<ColumnSortOrder>(), Width = column.Width });
                }
            }

            return new BnColumnSet { Guid = Guid, Name = Name, Semantic = Semantic.MapEnum<ColumnSetSemantic>(), Columns = columns };
        }
    }

    public partial class SomeIpSdPort
    {
        [XmlAttribute]
        public ushort Number { get; set; }
    }

    public partial class SomeIpSdPorts
    {
        [XmlElement("Port")]
        public List<SomeIpSdPort> Ports { get; set; } = new List<SomeIpSdPort>();
    }

    public partial class MonitoringViewSettings
    {
        [XmlAttribute]
        public ProtocolType ProtocolType { get; set; }

        [XmlAttribute]
        public string GuidOfActiveColumnSet { get; set; }

        public SomeIpSdPorts SomeIpSdPorts { get; set; }

        [XmlElement("ColumnSet")]
        public List<ColumnSet> ColumnSet { get; set; } = new List<ColumnSet>();
    }

    public partial class MonitoringViewDefaultSetting
    {
        [XmlElement("MonitoringViewSettings")]
        public List<MonitoringViewSettings> MonitoringViewSettings { get; set; } = new List<MonitoringViewSettings>();

        /// <summary>Reads the settings from their XML form (an empty text leaves them empty).</summary>
        public void InitByXml(string xml)
        {
            if (!string.IsNullOrEmpty(xml) && SerializationHelper.CreateTypeByXmlString(xml, out MonitoringViewDefaultSetting read))
            {
                MonitoringViewSettings = read.MonitoringViewSettings;
            }
        }

        /// <summary>The model's default settings built from these serialised ones.</summary>
        public IMonitorDefaultSettings GetBnInstance()
        {
            var result = new BnMonitorDefaultSettings();
            foreach (var settings in MonitoringViewSettings)
            {
                var protocolType = settings.ProtocolType.MapEnum<Data.Model.Bus.Enums.ProtocolType>();
                result.MonitoringViewSettings.Add(new BnMonitorDefaultSetting
                {
                    ProtocolType = protocolType,
                    GuidOfActiveColumnSet = settings.GuidOfActiveColumnSet,
                    SomeIpSdPorts = settings.SomeIpSdPorts,
                    WorkingColumnSets = new ObservableList<IColumnSet>(settings.ColumnSet.Select(c => c.GetBnInstance(protocolType.ConvertToBusType()))),
                });
            }

            return result;
        }
    }

    public partial class BNVSerialization
    {
        [System.Xml.Serialization.XmlElement("Monitor")]
        public List<Monitor> Monitor { get; set; } = new List<Monitor>();
    }

    public partial class Monitor
    {
        public string UniqueObjectIdentifier { get; set; }
    }

    public enum ProtocolType
    {
        Can,
        Lin,
        FlexRay,
        Eth,
        Standard,
        SomeIp,
    }

    public partial class MonitoringViewDefaultSetting
    {
        public MonitoringViewDefaultSetting()
        {
        }

        /// <summary>The serialisable form of the model's default settings (the reverse of GetBnInstance).</summary>
        public MonitoringViewDefaultSetting(IMonitorDefaultSettings settings)
        {
            if (settings == null)
            {
                return;
            }

            foreach (var setting in settings.MonitoringViewSettings)
            {
                var busType = setting.ProtocolType.ConvertToBusType();
                this.MonitoringViewSettings.Add(new MonitoringViewSettings
                {
                    ProtocolType = setting.ProtocolType == Data.Model.Bus.Enums.ProtocolType.Ethernet ? ProtocolType.Eth : setting.ProtocolType.MapEnum<ProtocolType>(),
                    GuidOfActiveColumnSet = setting.GuidOfActiveColumnSet,
                    SomeIpSdPorts = setting.SomeIpSdPorts,
                    ColumnSet = setting.WorkingColumnSets.Select(c => new ColumnSet
                    {
                        Guid = c.Guid,
                        Name = c.Name,
                        Semantic = c.Semantic.MapEnum<ColumnSetSemanticType>(),
                        ColumnSetting = c.Columns.Select(col => new Column
                        {
                            ID = PropertyHelper.TryGetEnumNameByPropertyId(busType, col.ID, out var name) ? name : col.ID.ToString(),
                            IsConfigured = col.IsConfigured,
                            SortOrder = col.SortOrder.MapEnum<SortOrderType>(),
                            Width = col.Width,
                        }).ToList(),
                    }).ToList(),
                });
            }
        }
    }
}
