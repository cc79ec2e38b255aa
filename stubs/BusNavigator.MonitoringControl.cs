// Stand-in for the host application's library torneTec.BusNavigator.MonitoringControl: the monitor and logger controls, their settings and the signal decoder's access.
using System.Collections.Generic;
using System.Linq;
using System;
using torneTec.BusNavigator.BusNavigatorVirtualTreeListView.DataModel;
using torneTec.BusNavigator.BusNavigatorVirtualTreeListView;

namespace torneTec.BusNavigator.MonitoringControl
{
    using System;
    using System.Collections.Generic;
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Flow;
    using torneTec.BusNavigator.DataFlow;
    using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
    using torneTec.BusNavigatorBusNavigatorCommonTypes.Services.MonitorService.Validators;
    using torneTec.ControlDesk.BusDecoder.Formatter.FrameIdentifierBased.SomeIP.VariableFramework;

    public enum KernelViewMode
    {
        Chronological,
        Fixed,
    }

    public enum KernelSubViewMode
    {
        Message,
        Signal,
    }

    public partial interface IDefaultSettings
    {
        void SetDefaultSettings(ViewSettings defaultSettings);

        ViewSettings DefaultSettings { get; }
    }

    /// <summary>The column layout and modes of a monitor view.</summary>
    public partial class ViewSettings
    {
        public string Version { get; set; }

        public VirtualTreeListView.ScrollMode ScrollMode { get; set; }

        public KernelViewMode ViewMode { get; set; }

        public KernelSubViewMode SubViewMode { get; set; }

        public List<ExternalColumnSettings> ConfiguredColumns { get; set; }

        public static ViewSettings LINIntitialDefaultConfiguration => new ViewSettings { ConfiguredColumns = new List<ExternalColumnSettings>() };

        public static ViewSettings CANIntitialDefaultConfiguration => new ViewSettings { ConfiguredColumns = new List<ExternalColumnSettings>() };

        public static ViewSettings FLXIntitialDefaultConfiguration => new ViewSettings { ConfiguredColumns = new List<ExternalColumnSettings>() };

        public ViewSettings Clone()
        {
            var clone = (ViewSettings)MemberwiseClone();
            clone.ConfiguredColumns = ConfiguredColumns?.Select(c => c.Clone()).ToList();
            return clone;
        }
    }

    public partial class ExternalColumnSettings
    {
        public string ID { get; set; }

        public int Width { get; set; }

        public SortOrder SortOrder { get; set; }

        public bool IsConfigured { get; set; }

        public ExternalColumnSettings Clone()
        {
            return (ExternalColumnSettings)MemberwiseClone();
        }
    }

    public enum MonitorState
    {
        IdleState,
        MonitorStart,
        MonitorStop,
    }

    public partial class StateChangedRequestEventArgs : EventArgs
    {
        public StateChangedRequestEventArgs(MonitorState newState) { this.NewState = newState; }

        public MonitorState NewState { get; }
    }

    public delegate void StateChangedRequestEventHandler(object sender, StateChangedRequestEventArgs args);

    public partial interface IMonitorController
    {
        object Kernel { get; }
    }

    public partial interface IViewConfiguration
    {
    }

    /// <summary>How a monitor window is to show its bus: what the adapter configured.</summary>
    public partial class ViewConfiguration : IViewConfiguration
    {
        public torneTec.BusNavigator.BusNavigatorCommonTypes.Data.BusType BusType { get; set; }

        public int BufferSize { get; set; }

        public bool IsCyclic { get; set; }

        public bool J1939Decoding { get; set; }

        public Dictionary<string, string> NameResolutionMap { get; set; }

        public int UpdateRate { get; set; }
    }

    public partial interface INewMonitorControl : IDisposable
    {
        IntPtr Handle { get; }

        IMonitorController MonitorController { get; }

        event StateChangedRequestEventHandler StateChangedRequest;

        event EventHandler ViewSettingChanged;

        IDataSink<T> GetDatagramSink<T>();

        IDataSink<MonitoringEvent> GetEventSink();

        void ExternalStateChanged(MonitorState state);

        void UpdateNameResolutionMap(Dictionary<string, string> nameResolutionMap);

        void ReConfigure(IViewConfiguration configuration, Tuple<DateTime, long> datePerformanceCounterSynchronized);

        void LoadData(string filePath, int sectionIndex);

        torneTec.BusNavigator.BusNavigatorCommonTypes.LogFile.LogFileSuccessInfo.LogFileSuccessInfo SaveData(string filePath, bool useSyncTime, bool exportBusStatistics);

        void ExpandIndex(int index);

        void CollapseIndex(int index);
    }

    public partial interface INewMonitorControl
    {
        IMonitorSetting SerializationInfo { get; }
    }

    /// <summary>
    /// The host's monitor window. The stand-in opens no window: it records what the adapter
    /// configured and asked of it, so a test can read it back.
    /// </summary>
    public partial class BusMonitoringControl : INewMonitorControl
    {
        private static int nextHandle = 0x1000;

        public BusMonitoringControl()
        {
            this.Handle = new IntPtr(System.Threading.Interlocked.Increment(ref nextHandle));
        }

        public IntPtr Handle { get; }

        public IMonitorController MonitorController { get; set; }

        public IMonitorSetting SerializationInfo { get; set; }

        public IViewConfiguration Configuration { get; private set; }

        public bool IsOnline { get; private set; }

        public string PlatformName { get; private set; }

        public IMonitor Monitor { get; private set; }

        public List<MonitorState> States { get; } = new List<MonitorState>();

        public bool Disposed { get; private set; }

        public event StateChangedRequestEventHandler StateChangedRequest;

        public event EventHandler ViewSettingChanged;

        public void Configure(IViewConfiguration configuration, bool isOnline, Tuple<DateTime, long> datePerformanceCounterSynchronized, ICanFdFeatureValidator canFdFeatureValidator, IEthernetAdapterFeatureValidator ethernetCapabilityValidator, IBusStatisticFeatureValidator busStatisticFeatureValidator, IMonitorSetting monitorSetting, IMonitor monitor, string platformName, IVariableFrameworkAccess variableFrameworkAccess)
        {
            this.Configuration = configuration;
            this.IsOnline = isOnline;
            this.SerializationInfo = monitorSetting;
            this.Monitor = monitor;
            this.PlatformName = platformName;
        }

        public void ReConfigure(IViewConfiguration configuration, Tuple<DateTime, long> datePerformanceCounterSynchronized) { this.Configuration = configuration; }

        public IDataSink<T> GetDatagramSink<T>() { return null; }

        public IDataSink<MonitoringEvent> GetEventSink() { return null; }

        public void ExternalStateChanged(MonitorState state) { this.States.Add(state); }

        public void UpdateNameResolutionMap(Dictionary<string, string> nameResolutionMap) { }

        public void LoadData(string filePath, int sectionIndex) { }

        public torneTec.BusNavigator.BusNavigatorCommonTypes.LogFile.LogFileSuccessInfo.LogFileSuccessInfo SaveData(string filePath, bool useSyncTime, bool exportBusStatistics) { return new torneTec.BusNavigator.BusNavigatorCommonTypes.LogFile.LogFileSuccessInfo.LogFileSuccessInfo(); }

        public void ExpandIndex(int index) { }

        public void CollapseIndex(int index) { }

        public void Dispose() { this.Disposed = true; }
    }
}

namespace torneTec.BusNavigator.MonitoringControl.Control.DecodingControl.Decoder.SignalDecoder
{
    using torneTec.Common.VariableFramework.VariableDescriptionModel;
    using torneTec.ControlDesk.BusDecoder.Formatter.FrameIdentifierBased.SomeIP.VariableFramework;

    public partial interface IVariableFrameworkAccessDescriptionPart : IVariableFrameworkAccess
    {
        IVariableDescriptionContainerPart DescriptionContainerPart { get; }
    }
}

namespace torneTec.BusNavigator.MonitoringControl.Logger
{
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Flow;
    using torneTec.BusNavigator.DataFlow;
    using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
    using torneTec.BusNavigatorBusNavigatorCommonTypes.Services.MonitorService.Validators;
    using BusType = torneTec.BusNavigator.BusNavigatorCommonTypes.Data.BusType;

    public partial interface ILoggerSink
    {
    }

    public partial interface INewLogger : IDisposable
    {
        event EventHandler Finished;

        void Configure(string name, BusType busType, TimeSpan duration, bool appendToFile, string logFilePath, Tuple<DateTime, long> syncTimeStart, bool absoluteTime,
                       ICanFdFeatureValidator canFdFeatureValidator, IEthernetAdapterFeatureValidator ethernetAdapterFeatureValidator, bool enableBusStatistics, ILogging logging);

        ILoggerSink GetSink();

        bool Start();

        void Stop();

        void CancelLoggerTask();
    }

    /// <summary>The host's file logger; records what it was asked to do.</summary>
    public partial class Logger : INewLogger, ILoggerSink
    {
        public static readonly List<Logger> Created = new List<Logger>();

        public Logger()
        {
            lock (Created)
            {
                Created.Add(this);
            }
        }

        public event EventHandler Finished;

        public string Name { get; private set; }

        public BusType BusType { get; private set; }

        public TimeSpan Duration { get; private set; }

        public bool AppendToFile { get; private set; }

        public string LogFilePath { get; private set; }

        public Tuple<DateTime, long> SyncTimeStart { get; private set; }

        public bool AbsoluteTime { get; private set; }

        public bool EnableBusStatistics { get; private set; }

        public ILogging Logging { get; private set; }

        public bool Started { get; private set; }

        public bool Stopped { get; private set; }

        public bool Disposed { get; private set; }

        public void Configure(string name, BusType busType, TimeSpan duration, bool appendToFile, string logFilePath, Tuple<DateTime, long> syncTimeStart, bool absoluteTime,
                              ICanFdFeatureValidator canFdFeatureValidator, IEthernetAdapterFeatureValidator ethernetAdapterFeatureValidator, bool enableBusStatistics, ILogging logging)
        {
            Name = name;
            BusType = busType;
            Duration = duration;
            AppendToFile = appendToFile;
            LogFilePath = logFilePath;
            SyncTimeStart = syncTimeStart;
            AbsoluteTime = absoluteTime;
            EnableBusStatistics = enableBusStatistics;
            Logging = logging;
        }

        public ILoggerSink GetSink()
        {
            return this;
        }

        public bool Start()
        {
            Started = true;
            return true;
        }

        public void Stop()
        {
            Stopped = true;
        }

        public void CancelLoggerTask()
        {
        }

        public void Dispose()
        {
            Disposed = true;
        }

        /// <summary>The host's part: the logger ends by itself (for example, its duration ran out).</summary>
        public void RaiseFinished()
        {
            Finished?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial interface IOuterLoggerAdapter
    {
        IDataSink<T> GetDatagramSink<T>();

        IDataSink<MonitoringEvent> GetEventSink();

        void Start();

        void Stop();
    }

    /// <summary>Feeds datagrams of type T into a logger sink; records whether it runs.</summary>
    public partial class OuterLoggerAdapter<T> : IOuterLoggerAdapter
    {
        public bool Running { get; private set; }

        public void Accept(ILoggerSink sink)
        {
        }

        public IDataSink<TDatagram> GetDatagramSink<TDatagram>()
        {
            return null;
        }

        public IDataSink<MonitoringEvent> GetEventSink()
        {
            return null;
        }

        public void Start()
        {
            Running = true;
        }

        public void Stop()
        {
            Running = false;
        }
    }
}
