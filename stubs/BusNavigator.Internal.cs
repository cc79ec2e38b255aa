// Stand-in for the host application's library torneTec.BusNavigator.Internal: the internal interfaces (errors, value access, monitoring configuration, navigator events), the monitoring view settings model and the option updaters.
using System.Collections.Generic;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Services.ErrorService;
using SomeIpSdPorts = torneTec.BusNavigator.BusConfigurationManager.SerializationV4.SomeIpSdPorts;

namespace torneTec.BusNavigator.Internal
{
    using torneTec.BusNavigator.BusConfigurationManager.Helper;
    using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
    using System;
    using System.Collections.Generic;

    public partial interface IValueAccess
    {
        void AddVariableWatcher(IValueChangedReceiver valueChangedReceiver, string variablePath);

        void RemoveVariableWatcher(IValueChangedReceiver valueChangedReceiver, string variablePath);

        bool ReadValue(out object value, string variablePath);

        bool WriteValue(object value, string variablePath);
    }

    public partial interface IBnError
    {
        int MessageCode { get; set; }

        Severity Severity { get; set; }

        DialogFormat DialogInfo { get; set; }

        string[] MessageParameter { get; set; }

        IBnError Parent { get; set; }

        string ModulName { get; set; }

        int MainModulNumber { get; set; }

        int SubModulNumber { get; set; }
    }

    public enum SystemType
    {
        Unknown,
        PRODDSK,
    }

    public partial interface IBnMonitoringConfigurationProvider
    {
    }

    public partial interface IBnMonitoringClient
    {
    }

    /// <summary>A monitor or logger that carries its monitoring configuration.</summary>
    public partial interface IMonitoringConfigurationProvider
    {
        torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject GetBusObject();

        IMonitoringConfiguration MonitoringConfig { get; }
    }

    public partial interface IMonitoringConfiguration
    {
        IList<IBnMonitoringInfo> MonitoringBlockInfos { get; }

        IList<IBnMonitoringInfo> MonitoringPassInfos { get; }

        IEnumerable<IMonitoringConfig> MonitoringConfigs { get; }
    }

    /// <summary>One pass or block rule of a monitoring filter.</summary>
    public partial interface IBnMonitoringInfo
    {
        int UniqueId { get; }

        Direction MsgDirection { get; }

        long MinId { get; }

        long MaxId { get; }

        MessageFormat MsgFormat { get; }
    }

    /// <summary>The monitoring set-up of one controller group.</summary>
    public partial interface IMonitoringConfig
    {
        string TimeStampEnablePath { get; }

        IEnumerable<IMonitoringControllerInfo> ControllerInfos { get; }
    }

    public partial interface IMonitoringControllerInfo
    {
        bool EnableIt { get; }

        string ControllerEnablePath { get; }
    }

    public partial interface ILayoutGenerator
    {
        object GenerateTxView(object item);

        object GenerateInspectionView(object item);

        object GenerateManipulationView(object item);

        object GenerateView(object item, int layoutType = 0);

        void Locate(object item);

        object GenerateRxView(object item);

        object GenerateDynamicLayout(torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject currentObject, torneTec.BusNavigator.BusNavigatorLayoutGenerator2.ILayoutInfo dynamicLayoutInfo);
    }

    public partial interface IMultiPlatformHelper
    {
        string GetBoardName(string variablePathWithPlatform, out string variablePathNorm);

        bool GetPlatformInformation(string variablePathWithPlatform, out double sampleTime, out bool isMpSystem, out string scalexioIpAddress, out bool isScalexio);

        string GetMemberApplicationName(string variablePathWithPlatform);
    }

    public partial interface IBusConfigurationEvents
    {
        void ModifiedStateChanged();

        bool IsPlatformOnline(object thePlatform);

        void OnItemSelected(object item);
    }

    public partial interface IBusConfigurationReplayEvents
    {
        bool AddReplay(IReplay item);

        bool IsReplayRunning(IReplay item);

        bool RemoveReplay(IReplay item);

        bool ReplayDisabled(IReplay item);

        bool ReplayEnabled(IReplay item);
    }

    public partial interface IMonitoringConfigurationProvider
    {
        torneTec.BusNavigator.Data.Model.Bus.Enums.BusType BusType { get; }

        Func<(string, string)> DataSourceInfo { get; set; }
    }

    public partial interface IMonitoringConfiguration
    {
        int UpdateRate { get; }
    }

    public partial interface IMonitoringConfig
    {
        string IdDescriptor { get; }

        string ServiceDescriptor { get; }

        IEnumerable<string> PayloadDescriptors { get; }

        string TimeStampDescriptor { get; }

        int TaskId { get; }
    }

    public partial interface IMonitoringControllerInfo
    {
        int ControllerId { get; }
    }

    /// <summary>The callback the navigator control calls when the user changes a value.</summary>
    public partial interface IBnBusNavigatorControlEvents
    {
    }

    /// <summary>A context menu provider the navigator control accepts.</summary>
    public partial interface IBnContextMenuProvider
    {
        System.Windows.Forms.ContextMenuStrip GetContextMenu(object item, object container);
    }
}

namespace torneTec.BusNavigator.Internal.MonitoringViewSettings
{
    public enum ColumnSetSemantic
    {
        Named,
        SymbolicSignals,
    }

    public enum ColumnSortOrder
    {
        None,
        Unsorted,
    }

    public partial interface IObservableList<T> : IEnumerable<T>
    {
        void Add(T item);

        bool Remove(T item);

        void Replace(T oldItem, T newItem);
    }

    public partial interface IColumn
    {
        int ID { get; }

        bool IsConfigured { get; }

        ColumnSortOrder SortOrder { get; }

        int Width { get; }
    }

    public partial interface IColumnSet
    {
        string Guid { get; }

        string Name { get; }

        ColumnSetSemantic Semantic { get; }

        IEnumerable<IColumn> Columns { get; }
    }

    public partial interface IMonitorDefaultSetting
    {
        ProtocolType ProtocolType { get; set; }

        string GuidOfActiveColumnSet { get; set; }

        int Version { get; set; }

        int KernelViewMode { get; set; }

        int KernelSubViewMode { get; set; }

        int ScrollMode { get; set; }

        int IdDisplayFormat { get; set; }

        int DataDisplayFormat { get; set; }

        bool BusStatisticsVisible { get; set; }

        int BusStatisticsWindowSize { get; set; }

        SomeIpSdPorts SomeIpSdPorts { get; set; }

        IObservableList<IColumnSet> WorkingColumnSets { get; }
    }

    public partial interface IMonitorDefaultSettings
    {
        IObservableList<IMonitorDefaultSetting> MonitoringViewSettings { get; }
    }

    public partial class ObservableList<T> : List<T>, IObservableList<T>
    {
        public ObservableList()
        {
        }

        public ObservableList(IEnumerable<T> items) : base(items)
        {
        }

        public void Replace(T oldItem, T newItem)
        {
            this[IndexOf(oldItem)] = newItem;
        }
    }

    public partial class BnColumn : IColumn
    {
        public int ID { get; set; }

        public bool IsConfigured { get; set; }

        public ColumnSortOrder SortOrder { get; set; }

        public int Width { get; set; }
    }

    public partial class BnColumnSet : IColumnSet
    {
        public string Guid { get; set; }

        public string Name { get; set; }

        public ColumnSetSemantic Semantic { get; set; }

        public IEnumerable<IColumn> Columns { get; set; }
    }

    public partial class BnMonitorDefaultSetting : IMonitorDefaultSetting
    {
        public ProtocolType ProtocolType { get; set; }

        public string GuidOfActiveColumnSet { get; set; }

        public int Version { get; set; }

        public int KernelViewMode { get; set; }

        public int KernelSubViewMode { get; set; }

        public int ScrollMode { get; set; }

        public int IdDisplayFormat { get; set; }

        public int DataDisplayFormat { get; set; }

        public bool BusStatisticsVisible { get; set; }

        public int BusStatisticsWindowSize { get; set; }

        public SomeIpSdPorts SomeIpSdPorts { get; set; }

        public IObservableList<IColumnSet> WorkingColumnSets { get; set; } = new ObservableList<IColumnSet>();
    }

    public partial class BnMonitorDefaultSettings : IMonitorDefaultSettings
    {
        public IObservableList<IMonitorDefaultSetting> MonitoringViewSettings { get; } = new ObservableList<IMonitorDefaultSetting>();
    }

    public enum VisualType
    {
        Decimal,
        Hex,
    }
}

namespace torneTec.BusNavigator.Internal.Options
{
    public partial interface IBusNavigatorOptionsUpdater
    {
        IGeneralOptionsUpdater GeneralOptionsUpdater { get; }

        ILayoutGenerationOptionsUpdater LayoutGenerationOptionsUpdater { get; }

        ICanOptionsUpdater CanOptionsUpdater { get; }

        ILinOptionsUpdater LinOptionsUpdater { get; }

        IEthernetOptionsUpdater EthernetOptionsUpdater { get; }
    }

    public partial interface IGeneralOptionsUpdater
    {
    }

    public partial interface ILayoutGenerationOptionsUpdater
    {
    }

    public partial interface ICanOptionsUpdater
    {
    }

    public partial interface ILinOptionsUpdater
    {
    }

    public partial interface IEthernetOptionsUpdater
    {
    }
}
