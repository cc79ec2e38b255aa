/*
 * Defines the COM-visible surface through which a host drives the monitoring adapters. It covers
 * lifecycle calls, write-only layout and display settings, and monitoring settings per bus type as
 * XML or as objects. Events ask the host to open, close, rename, highlight or save monitoring
 * views. IAdaptersManagerEvent repeats the events except the window-position one, so code holding
 * only that interface cannot subscribe to it.
 */
using System;
using System.Runtime.InteropServices;
using torneTec.BusNavigator.BusConfigurationManager.SerializationV4;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces
{
    using ControlDesk = torneTec.ToolAutomation.ControlDeskNG;

    public delegate void MonitoringViewNameChangedHandler(MonitoringViewEventArgs monitoringViewEventArgs);
    public delegate void OpenMonitoringViewEventHandler(MonitoringViewEventArgs monitoringViewEventArgs);
    public delegate void CloseMonitoringViewEventHandler(MonitoringViewEventArgs monitoringViewEventArgs);
    public delegate void HighlightMonitoringViewHandler(MonitoringViewEventArgs monitoringViewEventArgs);
    public delegate void SaveMonitoringSettingsEventHandler(string settings);
    /// <summary>
    /// Unlike the other view handlers it returns a string; with several handlers attached, the
    /// caller gets only the value returned by the last one invoked.
    /// </summary>
    public delegate string SaveMonitorWindowPositionEventHandler(MonitoringViewEventArgs monitoringViewEventArgs);

    public interface IAdaptersManagerEvent
    {
        event CloseMonitoringViewEventHandler CloseMonitoringView;
        event HighlightMonitoringViewHandler DoHighlightMonitoringView;
        event MonitoringViewNameChangedHandler MonitoringViewNameChanged;
        event OpenMonitoringViewEventHandler OpenMonitoringView;
        event SaveMonitoringSettingsEventHandler SaveMonitoringSettings;
    }

    /// <summary>
    /// With InterfaceIsIUnknown, COM clients reach members through a vtable in declaration order,
    /// without IDispatch late binding, so adding, removing or reordering members moves slots for
    /// compiled clients.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAdaptersManagerInterface
    {
        event CloseMonitoringViewEventHandler CloseMonitoringView;
        event HighlightMonitoringViewHandler DoHighlightMonitoringView;
        event MonitoringViewNameChangedHandler MonitoringViewNameChanged;
        event OpenMonitoringViewEventHandler OpenMonitoringView;
        event SaveMonitorWindowPositionEventHandler OnSaveMonitorPosition;
        event SaveMonitoringSettingsEventHandler SaveMonitoringSettings;

        // Windows.Forms hWND = from the monitoring window created by BN with help of the BusDataWindow
        bool MonitoringWindowClosed(string deviceName, IntPtr handle);

        object CreateAutomationFacade(torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject busObject);

        ControlDesk.IBnBusNavigator BusNavigator { get; }

        void DeInitialize();
        void Initialize(torneTec.BusNavigator.Internal.Options.IBusNavigatorOptionsUpdater busNavigatorUpdater);

        // Traffic window macro paths
        string TxLayoutMacro { set; }
        string RxLayoutMacro { set; }
        bool IncludeAllSignalsInRxLayouts { set; }
        string InspectionLayoutMacro { set; }
        string ManipulationLayoutMacro { set; }
        string CompactLayoutMacro { set; }
        string StatusLayoutMacro { set; }

        // Layout generator configuration
        string CustomFolderPath { set; }
        string GatewayLayoutMacro { set; }
        bool EnableTimeSyncMonitoring { set; }

        // Additonal LG configuration
        bool EnableWidthAdjustment { set; }
        bool EnableHeightAdjustment { set; }
        bool LoadBnvConfigurations { set; }

        /// <summary>
        /// The only property in these settings that can also be read.
        /// </summary>
        string DefaultMonitoringSettings { get; set; }
        int MinimumInstrumentWidth { set; }
        int MinimumInstrumentHeight { set; }
        bool IdFormatHex { set; }
        bool DataByteFormatHex { set; }

        /// <summary>
        /// Settings for each bus type come in two forms, an XML string and a MonitoringViewSettings
        /// object, each with a matching setter below.
        /// </summary>
        string GetMonitoringSettingsAsXml(ControlDesk.BusType busType);
        MonitoringViewSettings GetMonitoringViewSettingsForBusType(ControlDesk.BusType busType);

        void SetMonitoringSettingsByXml(ControlDesk.BusType busType, string monitoringSettings);
        void SetMonitoringViewSettingsForBusType(ControlDesk.BusType busType, MonitoringViewSettings monitorSettings);
        void StartupCompleted();
        void InitializationCompleted();
    }
}
