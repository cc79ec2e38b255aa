/*
 * Connects the object model's loggers and monitors to the monitoring data acquisition (DAQ) of
 * their bus configuration and to the on-screen monitoring controls. Activating a logger or adding
 * a monitor creates a Logger or BusMonitoringControl and configures it from the model's host
 * options. It then registers the object's monitoring client with the DAQ of the owning bus
 * configuration and stores provider, client and object together in a shared MonitoringContainer.
 * Start and stop calls look that entry up again, ask the DAQ to start or stop feeding the client
 * and, on success, pass the new state to the logger or control; deactivation and removal take the
 * entry out, unhook events, drop the client from the DAQ and dispose the object. Events from
 * controls and loggers are mapped back to the model through the same container, looked up by
 * sender or by window handle, while replay calls do nothing and report false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.InternalConfigurationService;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.Logger;
using torneTec.BusNavigator.MonitoringControl;
using torneTec.BusNavigator.BusMonitoringControl.DataProviders;
using torneTec.BusNavigator.BusConfigurationManager.SerializationV2;
using torneTec.BusNavigator.BusNavigatorVirtualTreeListView.VirtualTreeListView;
using torneTec.BusNavigator.MonitoringControl.Control;
using torneTec.BusNavigator.BusConfigurationDocument.SerializationV2.Interfaces;
using torneTec.BusNavigator.BusNavigatorVirtualTreeListView.DataModel;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService
{
    /// <summary>
    /// The logger and monitor callbacks that touch the DAQ or the host window cast the model object
    /// to IBnMonitoringConfigurationProvider, which is the container key, and resolve the
    /// UltimateBusManagerWrapper of its parent IBnBusConfiguration through
    /// IInternalConfigurationService; the wrapper's BusConfigurationEventHandler gives access to
    /// BusNavigatorMonitoringDAQ.
    /// </summary>
    public class LoggerMonitorReplayService : ILoggerMonitorReplayService
    {
        /// <summary>
        /// Holds one MonitoringEntity per activated logger or added monitor: the provider, the
        /// monitoring client handed to the DAQ, and the logger or control in Object. Entries are
        /// found by provider, by that object, or by the control's window handle. Start, stop, load,
        /// save and resync therefore need a prior activation or add for the same provider.
        /// </summary>
        private MonitoringContainer monitoringContainer;

        public LoggerMonitorReplayService()
        {
            // A new provider instance is created only to register this object; the rest of the
            // class resolves services through the static BusNavigatorServiceProvider.GetService.
            BusNavigatorServiceProvider provider = new BusNavigatorServiceProvider();
            provider.TryAddService(this as ILoggerMonitorReplayService, typeof(ILoggerMonitorReplayService));   // Add own generic logger provider
            monitoringContainer = new MonitoringContainer();                    // Init monitoring container
        }

        #region Monitoring default settings

        /// <summary>
        /// Stays null until SetMonitoringViewDefaultSettings runs; GetMonitoringViewDefaultSettings
        /// and MonitorAdded read it without a null check, so the setter must be called first.
        /// </summary>
        private MonitoringViewDefaultSettings monitoringViewDefaultSettings;
        /// <summary>
        /// Gets the monitoring view default settings.
        /// </summary>
        /// <value>
        /// The monitoring view default settings.
        /// </value>
        public MonitoringViewDefaultSettings MonitoringViewDefaultSettings
        {
            get { return monitoringViewDefaultSettings; }
        }

        /// <summary>
        /// Sets the monitoring view default settings.
        /// </summary>
        /// <param name="ucdPropertyValue">The ucd property value.</param>
        public void SetMonitoringViewDefaultSettings(String ucdPropertyValue)
        {
            // Each call replaces the previous settings object with a new one before deserialising,
            // so an earlier instance is discarded rather than updated.
            monitoringViewDefaultSettings = new MonitoringViewDefaultSettings();
            MonitoringViewDefaultSettings.Deserialize(ucdPropertyValue);
        }

        /// <summary>
        /// Gets the monitoring view default settings.
        /// </summary>
        /// <returns></returns>
        public String GetMonitoringViewDefaultSettings()
        {
            // Serialize is read as a property, not called as a method; its string is what this
            // method hands back.
            return MonitoringViewDefaultSettings.Serialize;
        }
        #endregion

        #region Logging

        /// <summary>
        /// Raised when logger has been added.
        /// </summary>
        /// <param name="logging">The logging.</param>
        /// <returns></returns>
        public bool LoggerAdded(IBnLogging logging)
        {
            // Adding a logger needs no work here; the logger object and its DAQ client are set up
            // only in LoggerActivated and torn down in LoggerDeactivated.
            return true;
        }

        /// <summary>
        /// Raised when logger has been removed.
        /// </summary>
        /// <param name="logging">The logging.</param>
        /// <returns></returns>
        public bool LoggerRemoved(IBnLogging logging)
        {
            return true;
        }

        /// <summary>
        /// Raised when the logger has been started.
        /// </summary>
        /// <param name="logging">The logging.</param>
        /// <returns></returns>
        public bool LoggerStarted(IBnLogging logging)
        {
            // Stays false for protocol types the switch does not list, so such a logger is neither
            // started on the DAQ nor told to start.
            bool retval = false;
            // The logging object must also implement IBnMonitoringConfigurationProvider; this is
            // the key LoggerActivated stored the entry under, and the entry must exist because the
            // indexer result is dereferenced directly.
            IBnMonitoringConfigurationProvider p = (IBnMonitoringConfigurationProvider)logging;
            UltimateBusManagerWrapper w =
                BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().GetBusconfigurationBusConfiguration(logging.GetParent<IBnBusConfiguration>());
            // CAN, LIN and J1939 share the standard MonitoringConfig pass and block infos, while
            // FlexRay uses FlexRayMonitoringConfig and its own start call.
            switch (logging.ProtocolType)
            {
                case torneTec.BusNavigator.Automation.ProtocolType.CAN:
                case torneTec.BusNavigator.Automation.ProtocolType.LIN:
                case torneTec.BusNavigator.Automation.ProtocolType.J1939:
                    // The last argument is a fixed 500 for loggers, where MonitorStarted passes
                    // the monitor's HostMonitoringOptions.UpdateRate in the same position.
                    retval = w.BusConfigurationEventHandler.BusNavigatorMonitoringDAQ.StartMonitoring(monitoringContainer[p].MonitoringClient,
                        p.MonitoringConfig.MonitoringPassInfos, p.MonitoringConfig.MonitoringBlockInfos, 500);
                    break;
                case torneTec.BusNavigator.Automation.ProtocolType.FlexRay:
                    retval = w.BusConfigurationEventHandler.BusNavigatorMonitoringDAQ.StartFlexRayMonitoring(monitoringContainer[p].MonitoringClient,
                        p.FlexRayMonitoringConfig.MonitoringPassInfos, p.FlexRayMonitoringConfig.MonitoringBlockInfos, 500);
                    break;
            }
            // The logger object is started only after the DAQ accepted the start request; a failed
            // start leaves it idle and returns false.
            if (retval)
            {
                ((INewLogger)monitoringContainer[p].Object).Start();
            }
            return retval;
        }

        /// <summary>
        /// Raised when the logger has been stoped.
        /// </summary>
        /// <param name="logging">The logging.</param>
        /// <returns></returns>
        public bool LoggerStoped(IBnLogging logging)
        {
            bool retval = false;
            IBnMonitoringConfigurationProvider p = (IBnMonitoringConfigurationProvider)logging;
            UltimateBusManagerWrapper w =
                BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().GetBusconfigurationBusConfiguration(logging.GetParent<IBnBusConfiguration>());
            // Stopping does not branch on protocol type: the stored client alone tells the DAQ
            // what to stop.
            retval = w.BusConfigurationEventHandler.BusNavigatorMonitoringDAQ.StopMonitoring(monitoringContainer[p].MonitoringClient);
            // The logger is stopped only if the DAQ stop succeeded, mirroring LoggerStarted.
            if (retval)
            {
                ((INewLogger)monitoringContainer[p].Object).Stop();
            }
            return retval;
        }

        /// <summary>
        /// Raised when logger has been activated
        /// </summary>
        /// <param name="logging">The logging.</param>
        /// <returns></returns>
        public bool LoggerActivated(IBnLogging logging)
        {
            IBnMonitoringConfigurationProvider p = (IBnMonitoringConfigurationProvider)logging;
            UltimateBusManagerWrapper w =
                BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().GetBusconfigurationBusConfiguration(logging.GetParent<IBnBusConfiguration>());

            // Every activation creates a new Logger instance, which LoggerDeactivated later
            // disposes.
            INewLogger loggerControl = new Logger.Logger();
            // Without continuous logging the overload taking Duration is used; with continuous
            // logging Duration is not passed at all. In both cases the flag passed is the negation
            // of OverwriteEnabled, so OverwriteEnabled true passes false.
            if (!logging.HostLoggingOptions.ContinousLogging)
            {
                loggerControl.Configure(logging.ProtocolType.Convert(), logging.HostLoggingOptions.Duration, !logging.HostLoggingOptions.OverwriteEnabled, logging.HostLoggingOptions.LogFileFullPath);
            }
            else
            {
                loggerControl.Configure(logging.ProtocolType.Convert(), !logging.HostLoggingOptions.OverwriteEnabled, logging.HostLoggingOptions.LogFileFullPath);
            }
            // Finished lets the logger report its own end; the handler clears IsLoggingRunning on
            // the model, and LoggerDeactivated removes this subscription before disposal.
            loggerControl.Finished += new EventHandler(loggerControl_Finished);
            IBnMonitoringClient monitoringClient = loggerControl.MonitoringClient;
            // The client is registered with the DAQ under the configuration that matches the
            // protocol; for unlisted protocol types no client is registered, yet the entity is
            // still stored below.
            switch (logging.ProtocolType)
            {
                case torneTec.BusNavigator.Automation.ProtocolType.CAN:
                case torneTec.BusNavigator.Automation.ProtocolType.LIN:
                case torneTec.BusNavigator.Automation.ProtocolType.J1939:
                    w.BusConfigurationEventHandler.BusNavigatorMonitoringDAQ.AddMonitoringClient(p.MonitoringConfig, monitoringClient);
                    break;
                case torneTec.BusNavigator.Automation.ProtocolType.FlexRay:
                    w.BusConfigurationEventHandler.BusNavigatorMonitoringDAQ.AddMonitoringClient(p.FlexRayMonitoringConfig, monitoringClient);
                    break;
            }
            // Storing provider, client and logger together is what lets LoggerStarted,
            // LoggerStoped, LoggerDeactivated and the Finished handler find them again.
            monitoringContainer.Add(new MonitoringEntity(p, monitoringClient, loggerControl));
            return true;
        }

        /// <summary>
        /// Raised when the logger has been deactivated.
        /// </summary>
        /// <param name="logging">The logging.</param>
        /// <returns></returns>
        public bool LoggerDeactivated(IBnLogging logging)
        {
            IBnMonitoringConfigurationProvider p = (IBnMonitoringConfigurationProvider)logging;
            UltimateBusManagerWrapper w =
                BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().GetBusconfigurationBusConfiguration(logging.GetParent<IBnBusConfiguration>());
            // When Remove yields null nothing is torn down and true is still returned.
            var entity = monitoringContainer.Remove(p);
            if (entity != null)
            {
                var logger = (INewLogger)entity.Object;
                // The handler is detached first, then the client is taken off the DAQ, and only
                // then is the logger disposed, so the DAQ no longer holds the client when the
                // logger is disposed.
                logger.Finished -= loggerControl_Finished;
                
                w.BusConfigurationEventHandler.BusNavigatorMonitoringDAQ.RemoveMonitoringClient(entity.MonitoringClient);
                logger.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Runs when a logger raises Finished; the sender is the lookup key, so it must be the same
        /// logger object stored by LoggerActivated.
        /// </summary>
        void loggerControl_Finished(object sender, EventArgs e)
        {
            if (sender is INewLogger)
            {
                INewLogger logger = (INewLogger)sender;
                var entity = monitoringContainer[logger];
                if (entity != null)
                {
                    // Only the model's running flag is cleared here; the DAQ client stays
                    // registered until the logger is deactivated.
                    if (entity.MonitoringConfigurationProvider is IBnLogging)
                    {
                        ((IBnLogging)entity.MonitoringConfigurationProvider).IsLoggingRunning = false;
                    }
                }
            }
        }
        #endregion

        #region Monitor

        /// <summary>
        /// Raised when monitoring data should be loaded from a logging file.
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="sectionIndex">The section index.</param>
        /// <returns></returns>
        public bool LoadMonitoringData(IBnMonitor monitor, String filePath, Int32 sectionIndex)
        {
            // The entry's Object is cast to INewMonitorControl, the type MonitorAdded stores, so
            // the monitor must have been added first; true is returned once LoadData returns.
            IBnMonitoringConfigurationProvider p = (IBnMonitoringConfigurationProvider)monitor;
            UltimateBusManagerWrapper w =
                BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().GetBusconfigurationBusConfiguration(monitor.GetParent<IBnBusConfiguration>());
            ((INewMonitorControl)monitoringContainer[p].Object).LoadData(filePath, sectionIndex);
            return true;
        }

        /// <summary>
        /// Raised when monitoring data should be saved into a file.
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        /// <param name="filePath">The file path.</param>
        /// <returns></returns>
        public bool SaveMonitoringData(IBnMonitor monitor, String filePath)
        {
            // Same lookup as LoadMonitoringData; the stored control writes its data to filePath.
            IBnMonitoringConfigurationProvider p = (IBnMonitoringConfigurationProvider)monitor;
            UltimateBusManagerWrapper w =
                BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().GetBusconfigurationBusConfiguration(monitor.GetParent<IBnBusConfiguration>());
            ((INewMonitorControl)monitoringContainer[p].Object).SaveData(filePath);
            return true;
        }

        /// <summary>
        /// Resyncs the view settings from the monitoring control.
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        public void ResyncFromControl(IBnMonitor monitor)
        {
            // Copies the control's current view state back into the model, the reverse of the
            // mapping MonitorAdded performs when it builds ViewSettings; a change to one mapping
            // needs the same change in the other.
            IBnMonitoringConfigurationProvider p = (IBnMonitoringConfigurationProvider)monitor;
            // SerializationInfo is read through a cast to the concrete BusMonitoringControl, which
            // is the type MonitorAdded creates.
            ViewSettings monitoringViewSettings = ((BusMonitoringControl)monitoringContainer[p].Object).SerializationInfo;
            // A new MonitoringViewSettings replaces any existing one, so the settings are rebuilt
            // entirely from the control rather than merged.
            monitor.MonitoringViewSettings = new MonitoringViewSettings(monitor);
            monitor.MonitoringViewSettings.Version = monitoringViewSettings.Version;
            // BNVSerialization.MapEnum converts each control enum value to the matching model enum
            // type; the same helper maps in the opposite direction in MonitorAdded.
            monitor.MonitoringViewSettings.ScrollMode = BNVSerialization.MapEnum<ScrollModeType>(monitoringViewSettings.ScrollMode);
            monitor.MonitoringViewSettings.KernelViewMode = BNVSerialization.MapEnum<KernelViewModeType>(monitoringViewSettings.ViewMode);
            monitor.MonitoringViewSettings.KernelSubViewMode = BNVSerialization.MapEnum<KernelSubViewModeType>(monitoringViewSettings.SubViewMode);
            // The column list is recreated and filled with one ConfiguredColumnsColumnSetting per
            // control column, in the control's order; an empty control list leaves an empty list,
            // not null.
            monitor.MonitoringViewSettings.ConfiguredColumns = new List<IConfiguredColumnsColumnSetting>();
            foreach (ExternalColumnSettings externalColumnSetting in monitoringViewSettings.ConfiguredColumns)
            {
                ConfiguredColumnsColumnSetting configuredColumnsColumnSetting = new ConfiguredColumnsColumnSetting(monitor.MonitoringViewSettings);
                configuredColumnsColumnSetting.ID = externalColumnSetting.ID;
                configuredColumnsColumnSetting.SortOrder = BNVSerialization.MapEnum<SortOrderType>(externalColumnSetting.SortOrder);
                configuredColumnsColumnSetting.Width = externalColumnSetting.Width;
                configuredColumnsColumnSetting.IsConfigured = externalColumnSetting.IsConfigured;
                monitor.MonitoringViewSettings.ConfiguredColumns.Add(configuredColumnsColumnSetting);
            }
        }

        /// <summary>
        /// Raised when monitor has been added to control.
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        /// <returns></returns>
        public bool MonitorAdded(IBnMonitor monitor)
        {
            // Wires up the monitoring window for a new monitor in this order: events, host
            // notification, configuration, DAQ registration, then storage in the container.
            IBnMonitoringConfigurationProvider p = (IBnMonitoringConfigurationProvider)monitor;
            UltimateBusManagerWrapper w =
                BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().GetBusconfigurationBusConfiguration(monitor.GetParent<IBnBusConfiguration>());

            IMonitorInternal m = (IMonitorInternal)monitor;

            // Each added monitor gets its own BusMonitoringControl; its Handle identifies the
            // window to the host and is the key CloseMonitor uses to find the entry.
            INewMonitorControl monitoringControl = new BusMonitoringControl();
            // These subscriptions link control and model: state requests come from the control,
            // name and host option changes from the model.
            monitoringControl.StateChangedRequest += new StateChangedRequestEventHandler(OnControlStateChangedRequest);
            m.MonitorNameChanged += new EventHandler(OnMonitorNameChanged);
            m.HostMonitoringOptionsChanged += new EventHandler(OnHostMonitoringOptionsChanged);

            // The host is told about the new window before the control is configured, with
            // platform name, monitor name and the control's handle.
            Adapter.Instance.Parent.MonitoringWindowOpenedByOOModel(w.BusConfiguration.PlatformName, monitor.Name, monitoringControl.Handle);
            // OnHostMonitoringOptionsChanged builds the same ViewConfiguration field by field;
            // both must stay in step.
            ViewConfiguration viewConfiguration = new ViewConfiguration();
            viewConfiguration.BusType = monitor.ProtocolType.Convert();
            // RingBufferSize is cast to Int32; IsCyclic is true only for RingBufferMode.Cyclic,
            // and any other mode gives a non-cyclic buffer.
            viewConfiguration.BufferSize = (Int32)(monitor.HostMonitoringOptions.RingBufferSize);
            viewConfiguration.IsCyclic = monitor.HostMonitoringOptions.RingBufferMode == torneTec.BusNavigator.Automation.RingBufferMode.Cyclic;
            viewConfiguration.J1939Decoding = monitor.HostMonitoringOptions.UseJ1939PGNResolving;
            viewConfiguration.ParentNode = monitor.Parent;
            viewConfiguration.UpdateRate = monitor.HostMonitoringOptions.UpdateRate;


            // Stays null when the monitor has no stored view settings, so the control then
            // receives only the default settings.
            ViewSettings viewSettings = null;
            if (monitor.MonitoringViewSettings != null)
            {
                viewSettings = new ViewSettings();
                viewSettings.Version = monitor.MonitoringViewSettings.Version;
                viewSettings.ScrollMode = BNVSerialization.MapEnum<ScrollMode>(monitor.MonitoringViewSettings.ScrollMode);
                viewSettings.ViewMode = BNVSerialization.MapEnum<KernelViewMode>(monitor.MonitoringViewSettings.KernelViewMode);
                viewSettings.SubViewMode = BNVSerialization.MapEnum<KernelSubViewMode>(monitor.MonitoringViewSettings.KernelSubViewMode);

                // Each model column becomes an ExternalColumnSettings with ID, width and
                // configured flag copied and the sort order mapped, keeping the model's order.
                List<ExternalColumnSettings> columnSettings = monitor.MonitoringViewSettings.ConfiguredColumns.Select
                    (configuredColumnsColumnSetting => new ExternalColumnSettings()
                    {
                        ID = configuredColumnsColumnSetting.ID,
                        SortOrder = BNVSerialization.MapEnum<SortOrder>(configuredColumnsColumnSetting.SortOrder),
                        Width = configuredColumnsColumnSetting.Width,
                        IsConfigured = configuredColumnsColumnSetting.IsConfigured
                    }
                    ).ToList();
                viewSettings.ConfiguredColumns = columnSettings;
            }

            // Defaults are picked per protocol from MonitoringViewDefaultSettings; J1939 and
            // unlisted types leave defaultSettings null.
            IDefaultSettings defaultSettings = null;
            switch (monitor.ProtocolType)
            {
                case torneTec.BusNavigator.Automation.ProtocolType.FlexRay:
                    defaultSettings = MonitoringViewDefaultSettings.FlexRayMonitoringDefaultSettings;
                    break;
                case torneTec.BusNavigator.Automation.ProtocolType.CAN:
                    defaultSettings = MonitoringViewDefaultSettings.CanMonitoringDefaultSettings;
                    break;
                case torneTec.BusNavigator.Automation.ProtocolType.LIN:
                    defaultSettings = MonitoringViewDefaultSettings.LinMonitoringDefaultSettings;
                    break;
            }

            // IsOnline is read through a cast of the bus configuration to
            // IBusConfigurationInternal and passed to the control with both settings objects.
            monitoringControl.Configure(viewConfiguration, ((IBusConfigurationInternal)w.BusConfiguration).IsOnline, defaultSettings, viewSettings);

            // DAQ registration follows the same protocol split as LoggerActivated; J1939 goes with
            // CAN and LIN here although it got no default settings above.
            IBnMonitoringClient monitoringClient = monitoringControl.MonitoringClient;
            switch (monitor.ProtocolType)
            {
                case torneTec.BusNavigator.Automation.ProtocolType.CAN:
                case torneTec.BusNavigator.Automation.ProtocolType.LIN:
                case torneTec.BusNavigator.Automation.ProtocolType.J1939:
                    w.BusConfigurationEventHandler.BusNavigatorMonitoringDAQ.AddMonitoringClient(p.MonitoringConfig, monitoringClient);
                    break;
                case torneTec.BusNavigator.Automation.ProtocolType.FlexRay:
                    w.BusConfigurationEventHandler.BusNavigatorMonitoringDAQ.AddMonitoringClient(p.FlexRayMonitoringConfig, monitoringClient);
                    break;
            }
            // Only from here on does the entry exist for MonitorStarted, LoadMonitoringData,
            // SaveMonitoringData and the event handlers.
            monitoringContainer.Add(new MonitoringEntity(p, monitoringClient, monitoringControl));
            return true;
        }

        /// <summary>
        /// Reconfigures the stored control when the model's host options change; it expects
        /// PropertyChangedEventArgs, since the result of the as-cast is dereferenced.
        /// </summary>
        void OnHostMonitoringOptionsChanged(object sender, EventArgs e)
        {
            // A change of SyncMonitoringWithParent does not reconfigure the control; any other
            // property name does.
            if ((e as PropertyChangedEventArgs).PropertyName != "SyncMonitoringWithParent")
            {
                IBnMonitor monitor = (IBnMonitor)sender;
                IBnMonitoringConfigurationProvider p = (IBnMonitoringConfigurationProvider)monitor;
                UltimateBusManagerWrapper w =
                BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().GetBusconfigurationBusConfiguration(monitor.GetParent<IBnBusConfiguration>());

                MonitoringEntity entity = monitoringContainer[p];
                if (entity != null)
                {
                    // Only the ViewConfiguration is resent through ReConfigure; the view settings
                    // and default settings passed in MonitorAdded are not sent again.
                    ViewConfiguration viewConfiguration = new ViewConfiguration();
                    viewConfiguration.BusType = monitor.ProtocolType.Convert();
                    viewConfiguration.BufferSize = (Int32)(monitor.HostMonitoringOptions.RingBufferSize);
                    viewConfiguration.IsCyclic = monitor.HostMonitoringOptions.RingBufferMode == torneTec.BusNavigator.Automation.RingBufferMode.Cyclic;
                    viewConfiguration.J1939Decoding = monitor.HostMonitoringOptions.UseJ1939PGNResolving;
                    viewConfiguration.ParentNode = monitor.Parent;
                    viewConfiguration.UpdateRate = monitor.HostMonitoringOptions.UpdateRate;
                    ((INewMonitorControl)entity.Object).ReConfigure(viewConfiguration);
                }
            }
        }

        /// <summary>
        /// Forwards a model rename to the host window identified by the stored control's handle;
        /// nothing happens when the monitor has no entry.
        /// </summary>
        void OnMonitorNameChanged(object sender, EventArgs e)
        {
            IBnMonitor monitor = (IBnMonitor)sender;
            IBnMonitoringConfigurationProvider p = (IBnMonitoringConfigurationProvider)monitor;
            UltimateBusManagerWrapper w =
                BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().GetBusconfigurationBusConfiguration(monitor.GetParent<IBnBusConfiguration>());

            MonitoringEntity entity = monitoringContainer[p];
            if (entity != null)
            {
                Adapter.Instance.Parent.MonitoringViewNameChangedByOOModel(w.BusConfiguration.PlatformName, monitor.Name, ((INewMonitorControl)entity.Object).Handle);
            }
        }

        /// <summary>
        /// Raised when monitor has been removed from control.
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        /// <returns></returns>
        public bool MonitorRemoved(IBnMonitor monitor)
        {
            IBnMonitoringConfigurationProvider p = (IBnMonitoringConfigurationProvider)monitor;
            UltimateBusManagerWrapper w =
                BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().GetBusconfigurationBusConfiguration(monitor.GetParent<IBnBusConfiguration>());

            IMonitorInternal m = (IMonitorInternal)monitor;

            // The entry leaves the container before teardown starts, so handlers that look the
            // monitor up during teardown no longer find it.
            var entity = monitoringContainer.Remove(p);
            if (entity != null)
            {
                var monitorControl = (INewMonitorControl)entity.Object;
                monitorControl.StateChangedRequest -= OnControlStateChangedRequest;
                m.MonitorNameChanged -= OnMonitorNameChanged;

                // The host is told the window closed before the client leaves the DAQ and the
                // control is disposed.
                Adapter.Instance.Parent.MonitoringWindowClosedByOOModel(w.BusConfiguration.PlatformName, monitorControl.Handle);
                w.BusConfigurationEventHandler.BusNavigatorMonitoringDAQ.RemoveMonitoringClient(entity.MonitoringClient);
                monitorControl.Dispose();
            }
            // True is returned even when no entry was found.
            return true;
        }

        /// <summary>
        /// Maps a control's state-change request onto the model's IsMonitoring flag; the sender,
        /// the control itself, is the lookup key.
        /// </summary>
        void OnControlStateChangedRequest(object sender, StateChangedRequestEventArgs args)
        {
            if (monitoringContainer != null)
            {
                var entity = monitoringContainer[sender];
                if (entity != null)
                {
                    // The provider is cast to IBnMonitor, so the entry must belong to a monitor
                    // stored by MonitorAdded.
                    IBnMonitor monitor = (IBnMonitor)entity.MonitoringConfigurationProvider;
                    // Connected clears IsMonitoring and Running sets it; Unknown is handed
                    // straight back to the control through ExternalStateChanged, and any other
                    // state is ignored.
                    if (args.NewState == MonitorState.Connected)
                    {
                        monitor.IsMonitoring = false;
                    }
                    else if (args.NewState == MonitorState.Running)
                    {
                        monitor.IsMonitoring = true;
                    }
                    else if (args.NewState == MonitorState.Unknown)
                    {
                        ((INewMonitorControl)entity.Object).ExternalStateChanged(MonitorState.Unknown);
                    }
                }
            }
        }

        /// <summary>
        /// Raised when monitor should be highlighted.
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        /// <returns></returns>
        public bool HighlightMonitoringView(IBnMonitor monitor)
        {
            // Asks the host to highlight the monitor's window by its stored handle; true is
            // returned whether or not an entry exists.
            IBnMonitoringConfigurationProvider p = (IBnMonitoringConfigurationProvider)monitor;
            UltimateBusManagerWrapper w =
                BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().GetBusconfigurationBusConfiguration(monitor.GetParent<IBnBusConfiguration>());

            MonitoringEntity entity = monitoringContainer[p];
            if (entity != null)
            {
                Adapter.Instance.Parent.HighlightMonitoringView(w.BusConfiguration.PlatformName, monitor.Name, ((INewMonitorControl)entity.Object).Handle);
            }
            return true;
        }

        /// <summary>
        /// Raised when monitoring window should be closed.
        /// </summary>
        /// <param name="platformName">Name of the platform.</param>
        /// <param name="handle">The handle.</param>
        /// <returns></returns>
        public bool CloseMonitor(String platformName, IntPtr handle)
        {
            // The window handle is the lookup key here; an unknown handle closes nothing and
            // returns true.
            var entity = monitoringContainer[handle];
            if (entity != null)
            {
                IBnMonitor monitor = (IBnMonitor)entity.MonitoringConfigurationProvider;
                Boolean b_result = true;
                // OperatorTest fills b_result from the parent and protocol type; when it comes
                // back false the method returns false before any question is shown.
                Monitors.OperatorTest(false, monitor.Parent, monitor.ProtocolType, out b_result);
                if (!b_result)
                {
                    return false;
                }
                // Asks a Yes/No question with the monitor's name filled in.
                DialogResultCode _dialogResult = BusNavigatorServiceProvider.GetService<IErrorMessageService>().ShowQuestion(
                 1124, DialogFormat.Question | DialogFormat.YesNo, monitor.Name);

                // Yes removes the monitor from its parent's Monitors collection, which requires
                // the parent to implement IMonitorSupport.
                if (_dialogResult == DialogResultCode.Yes)
                {
                    ((IMonitorSupport)monitor.Parent).Monitors.Remove(monitor);
                }
                else
                {
                    // Any answer other than Yes ends in an ArgumentException instead of a false
                    // return, so callers must treat that exception as a declined close.
                    throw new ArgumentException();
                }
            }
            return true;
        }

        /// <summary>
        /// Raised when monitor has been started.
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        /// <returns></returns>
        public bool MonitorStarted(IBnMonitor monitor)
        {
            // Starts DAQ delivery to the monitor's stored client using the monitor's own
            // UpdateRate; unlisted protocol types leave retval false and the control untouched.
            bool retval = false;
            IBnMonitoringConfigurationProvider p = (IBnMonitoringConfigurationProvider)monitor;
            UltimateBusManagerWrapper w =
                BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().GetBusconfigurationBusConfiguration(monitor.GetParent<IBnBusConfiguration>());
            switch (monitor.ProtocolType)
            {
                case torneTec.BusNavigator.Automation.ProtocolType.CAN:
                case torneTec.BusNavigator.Automation.ProtocolType.LIN:
                case torneTec.BusNavigator.Automation.ProtocolType.J1939:
                    retval = w.BusConfigurationEventHandler.BusNavigatorMonitoringDAQ.StartMonitoring(monitoringContainer[p].MonitoringClient,
                        p.MonitoringConfig.MonitoringPassInfos, p.MonitoringConfig.MonitoringBlockInfos, monitor.HostMonitoringOptions.UpdateRate);
                    break;
                case torneTec.BusNavigator.Automation.ProtocolType.FlexRay:
                    retval = w.BusConfigurationEventHandler.BusNavigatorMonitoringDAQ.StartFlexRayMonitoring(monitoringContainer[p].MonitoringClient,
                        p.FlexRayMonitoringConfig.MonitoringPassInfos, p.FlexRayMonitoringConfig.MonitoringBlockInfos, monitor.HostMonitoringOptions.UpdateRate);
                    break;
            }
            // On success the control is told it is Running; this carries a model-side start to the
            // control, the reverse of OnControlStateChangedRequest, which carries a control
            // request to the model.
            if (retval)
            {
                ((INewMonitorControl)monitoringContainer[p].Object).ExternalStateChanged(MonitorState.Running);
            }
            return retval;
        }

        /// <summary>
        /// Raised when monitor has been stoped.
        /// </summary>
        /// <param name="monitor">The monitor.</param>
        /// <returns></returns>
        public bool MonitorStoped(IBnMonitor monitor)
        {
            // Stops DAQ delivery for the stored client, whatever the protocol type.
            bool retval = false;
            IBnMonitoringConfigurationProvider p = (IBnMonitoringConfigurationProvider)monitor;
            UltimateBusManagerWrapper w =
                BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().GetBusconfigurationBusConfiguration(monitor.GetParent<IBnBusConfiguration>());
            retval = w.BusConfigurationEventHandler.BusNavigatorMonitoringDAQ.StopMonitoring(monitoringContainer[p].MonitoringClient);
            // On success the control is moved to Connected, the same state whose request from the
            // control clears IsMonitoring in OnControlStateChangedRequest.
            if (retval)
            {
                ((INewMonitorControl)monitoringContainer[p].Object).ExternalStateChanged(MonitorState.Connected);
            }
            return retval;
        }
        #endregion

        #region Replay

        /// <summary>
        /// Raised when replay has been added.
        /// </summary>
        /// <param name="replay">The replay.</param>
        /// <returns></returns>
        public bool ReplayAdded(IBnReplay replay)
        {
            // Replay is not handled: every replay callback returns false and creates no container
            // entry.
            return false;
        }

        /// <summary>
        /// Raised when replay has been removed.
        /// </summary>
        /// <param name="replay">The replay.</param>
        /// <returns></returns>
        public bool ReplayRemoved(IBnReplay replay)
        {
            return false;
        }

        /// <summary>
        /// Raised when replay has been started.
        /// </summary>
        /// <param name="replay">The replay.</param>
        /// <returns></returns>
        public bool ReplayStarted(IBnReplay replay)
        {
            return false;
        }

        /// <summary>
        /// Raised when replay has been stoped.
        /// </summary>
        /// <param name="replay">The replay.</param>
        /// <returns></returns>
        public bool ReplayStoped(IBnReplay replay)
        {
            return false;
        }

        /// <summary>
        /// Raised when replay has been activated.
        /// </summary>
        /// <param name="replay">The replay.</param>
        /// <returns></returns>
        public bool ReplayActivated(IBnReplay replay)
        {
            return false;
        }

        /// <summary>
        /// Raised when replay has been deactivated.
        /// </summary>
        /// <param name="replay">The replay.</param>
        /// <returns></returns>
        public bool ReplayDeactivated(IBnReplay replay)
        {
            return false;
        }
        #endregion
    }
}
