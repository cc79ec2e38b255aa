// Stand-in for the host application's library torneTec.BusNavigator.MonitoringControl: the monitor's decoders.
using System.Collections.Generic;
using System.Linq;
using System;
using torneTec.BusNavigator.BusNavigatorVirtualTreeListView.DataModel;
using torneTec.BusNavigator.BusNavigatorVirtualTreeListView;

namespace torneTec.BusNavigator.MonitoringControl.Control.DecodingControl.Decoder.SignalDecoder
{
    using torneTec.Common.VariableFramework.VariableDescriptionModel;
    using torneTec.ControlDesk.BusDecoder.Formatter.FrameIdentifierBased.SomeIP.VariableFramework;

    public partial interface IVariableFrameworkAccessDescriptionPart : IVariableFrameworkAccess
    {
        IVariableDescriptionContainerPart DescriptionContainerPart { get; }
    }
}

namespace torneTec.BusNavigator.MonitoringControl
{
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

        public bool Cancelled { get; private set; }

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
            Cancelled = true;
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

    /// <summary>Feeds datagrams of type T into a logger sink; records its sink and whether it runs.</summary>
    public partial class OuterLoggerAdapter<T> : IOuterLoggerAdapter
    {
        public ILoggerSink Sink { get; private set; }

        public bool Running { get; private set; }

        public void Accept(ILoggerSink sink)
        {
            Sink = sink;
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
