/*
 * Links each logger or monitor configuration object to a monitoring client and a control object,
 * and reacts to lifecycle calls for loggers and monitors. Activating a logger or adding a monitor
 * creates the control, registers its client with the bus configuration's monitoring
 * data-acquisition object and stores all three in a shared container. Start, stop, load, save and
 * highlight calls look the stored entry up, and deactivating or removing takes it out, unregisters
 * the client and disposes the control. Start and stop calls therefore need the matching activate
 * or add call to have run first. Every replay call does nothing and returns false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Interfaces;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.Logger;
using torneTec.BusNavigator.MonitoringControl;
using torneTec.BusNavigator.MonitoringControl.Control;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ErrorMessageService
{
    public class LoggerMonitorReplayService : ILoggerMonitorReplayService
    {
        #region private
        /// <summary>
        /// Looked up with the configuration provider, with the control object (an event sender) or
        /// with a window handle; most callers treat a null result as no registered entry.
        /// </summary>
        private MonitoringContainer monitoringContainer;
        #endregion

        #region ILoggerService
        /// <summary>
        /// Adding or removing a logger needs no work here, because the control is created on
        /// activation instead; both calls report success.
        /// </summary>
        public bool LoggerAdded(IBnLogging logging)
        {
            return true;
        }

        public bool LoggerRemoved(IBnLogging logging)
        {
            return true;
        }

        /// <summary>
        /// Starts the logger control, then asks the data-acquisition object to start feeding its
        /// client with the pass and block infos from the provider's monitoring config.
        /// LoggerActivated must have stored an entry for this provider, because the lookup result
        /// is used directly.
        /// </summary>
        public bool LoggerStarted(IBnLogging logging)
        {
            IBnMonitoringConfigurationProvider bnMonitoringProvider = (logging as IBnMonitoringConfigurationProvider);
            // Every handler here resolves its wrapper from the bus configuration that is the
            // parent of the logging or monitor object.
            UltimateBusManagerWrapper adapter = BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().
                GetBusconfigurationBusConfiguration(ConfigurationHelper.GetParent<IBnBusConfiguration>(logging));

            MonitoringEntity monitoringEntity = monitoringContainer[bnMonitoringProvider];
            ((INewLogger)monitoringEntity.Object).Start();

            adapter.BusConfigurationEventHandler.
                BusNavigatorMonitoringDAQ.StartMonitoring
                (monitoringEntity.MonitoringClient,
                bnMonitoringProvider.MonitoringConfig.MonitoringPassInfos, bnMonitoringProvider.MonitoringConfig.MonitoringBlockInfos);
            return true;
        }

        /// <summary>
        /// Reverses the order of LoggerStarted: the data-acquisition object stops feeding the
        /// client before the logger control itself is stopped.
        /// </summary>
        public bool LoggerStoped(IBnLogging logging)
        {
            IBnMonitoringConfigurationProvider bnMonitoringProvider = (logging as IBnMonitoringConfigurationProvider);
            UltimateBusManagerWrapper adapter = BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().
               GetBusconfigurationBusConfiguration(ConfigurationHelper.GetParent<IBnBusConfiguration>(logging));

            MonitoringEntity monitoringEntity = monitoringContainer[bnMonitoringProvider];
            adapter.BusConfigurationEventHandler.
                BusNavigatorMonitoringDAQ.StopMonitoring(monitoringEntity.MonitoringClient);
            ((INewLogger)monitoringEntity.Object).Stop();
            return true;
        }

        public bool LoggerActivated(IBnLogging logging)
        {
            IBnMonitoringConfigurationProvider bnMonitoringProvider = (logging as IBnMonitoringConfigurationProvider);
            UltimateBusManagerWrapper adapter = BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().
               GetBusconfigurationBusConfiguration(ConfigurationHelper.GetParent<IBnBusConfiguration>(logging));

            // Builds a new logger control, configures it from the host logging options, subscribes
            // to Finished, registers its client and stores the entry for later calls.
            INewLogger loggerControl = new Logger.Logger();
            // Timed logging passes the duration, while continuous logging uses the overload
            // without one. Both pass the negation of OverwriteEnabled, so OverwriteEnabled true
            // becomes false.
            if (logging.HostLoggingOptions.ContinousLogging == false)
            {
                loggerControl.Configure(
                logging.ProtocolType.Convert(),
                logging.HostLoggingOptions.Duration,
               !logging.HostLoggingOptions.OverwriteEnabled,
                logging.HostLoggingOptions.LogFileFullPath);
            }
            else
            {
                loggerControl.Configure(
                logging.ProtocolType.Convert(),
                !logging.HostLoggingOptions.OverwriteEnabled,
                logging.HostLoggingOptions.LogFileFullPath);
            }

            loggerControl.Finished += new EventHandler(loggerControl_Finished);
            IBnMonitoringClient monitoringClient = loggerControl.MonitoringClient;

            adapter.BusConfigurationEventHandler.
                BusNavigatorMonitoringDAQ.AddMonitoringClient(bnMonitoringProvider.MonitoringConfig, monitoringClient);

            monitoringContainer.Add(new MonitoringEntity(bnMonitoringProvider, monitoringClient, loggerControl));
            return true;
        }

        /// <summary>
        /// If no entry exists, because the logger was never activated or was already deactivated,
        /// nothing else happens and the call still returns true.
        /// </summary>
        public bool LoggerDeactivated(IBnLogging logging)
        {
            IBnMonitoringConfigurationProvider bnMonitoringProvider = (logging as IBnMonitoringConfigurationProvider);
            UltimateBusManagerWrapper adapter = BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().
               GetBusconfigurationBusConfiguration(ConfigurationHelper.GetParent<IBnBusConfiguration>(logging));

            MonitoringEntity monitoringEntity = monitoringContainer.Remove(bnMonitoringProvider);
            if (monitoringEntity != null)
            {
                INewLogger loggerControl = (INewLogger)monitoringEntity.Object;

                // A new delegate for the same target and method compares equal, so this detaches
                // the handler added in LoggerActivated.
                loggerControl.Finished -= new EventHandler(loggerControl_Finished);

                adapter.BusConfigurationEventHandler.
                    BusNavigatorMonitoringDAQ.RemoveMonitoringClient(monitoringEntity.MonitoringClient);

                ((IDisposable)loggerControl).Dispose();
            }
            return true;
        }

        /// <summary>
        /// Finds the entry through the control-object key and clears IsLoggingRunning on its
        /// logging object. Senders of other types, unknown loggers and providers that are not
        /// IBnLogging are ignored.
        /// </summary>
        private void loggerControl_Finished(object sender, EventArgs e)
        {
            if (sender is INewLogger)
            {
                INewLogger logger = (INewLogger)sender;
                MonitoringEntity entity = monitoringContainer[logger];
                if (entity != null && entity.MonitoringConfigurationProvider is IBnLogging)
                {
                    IBnLogging logging = (IBnLogging)(entity.MonitoringConfigurationProvider);
                    logging.IsLoggingRunning = false;
                }
            }
        }
        #endregion

        #region IMonitorService
        /// <summary>
        /// Passes the file path to the monitor control stored by MonitorAdded, which must already
        /// have run for this monitor.
        /// </summary>
        public bool LoadMonitoringData(IBnMonitor monitor,string filePath)
        {
            IBnMonitoringConfigurationProvider bnMonitoringProvider = (monitor as IBnMonitoringConfigurationProvider);
            UltimateBusManagerWrapper adapter = BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().
               GetBusconfigurationBusConfiguration(ConfigurationHelper.GetParent<IBnBusConfiguration>(monitor));

            INewMonitorControl monitorControl = (INewMonitorControl)monitoringContainer[bnMonitoringProvider].Object;

            monitorControl.LoadData(filePath);
            return true;
        }

        /// <summary>
        /// Like LoadMonitoringData, this needs an entry from MonitorAdded.
        /// </summary>
        public bool SaveMonitoringData(IBnMonitor monitor, string filePath)
        {
            IBnMonitoringConfigurationProvider bnMonitoringProvider = (monitor as IBnMonitoringConfigurationProvider);
            UltimateBusManagerWrapper adapter = BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().
               GetBusconfigurationBusConfiguration(ConfigurationHelper.GetParent<IBnBusConfiguration>(monitor));
            INewMonitorControl monitorControl = (INewMonitorControl)monitoringContainer[bnMonitoringProvider].Object;
            monitorControl.SaveData(filePath);
            return true;
        }

        /// <summary>
        /// Creates a monitor control, hooks its state-change requests and the monitor's name and
        /// option events, reports the control's window handle to the parent, configures the
        /// control, and then registers the client and stores the entry.
        /// </summary>
        public bool MonitorAdded(IBnMonitor monitor)
        {
            IBnMonitoringConfigurationProvider bnMonitoringProvider = (monitor as IBnMonitoringConfigurationProvider);
            UltimateBusManagerWrapper adapter = BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().
               GetBusconfigurationBusConfiguration(ConfigurationHelper.GetParent<IBnBusConfiguration>(monitor));

            IMonitorInternal m = (monitor as IMonitorInternal);
            INewMonitorControl monitorControl = new BusMonitoringControl();

            monitorControl.StateChangedRequest += new StateChangedRequestEventHandler(OnControlStateChangedRequest);
            m.MonitorNameChanged += OnMonitorNameChanged;
            m.HostMonitoringOptionsChanged += OnHostMonitoringOptionsChanged;

            Adapter.Instance.Parent.MonitoringWindowOpenedByOOModel(adapter.BusConfiguration.PlatformName, monitor.Name, monitorControl.Handle);
            // Cyclic ring buffer mode becomes true, RingBufferSize is cast to int, and the online
            // flag comes from the bus configuration's internal interface.
            monitorControl.Configure(
                                        monitor.ProtocolType.Convert(),
                                        monitor.HostMonitoringOptions.RingBufferMode == Automation.RingBufferMode.Cyclic,
                                        monitor.HostMonitoringOptions.UseJ1939PGNResolving,
                                        (int)monitor.HostMonitoringOptions.RingBufferSize,
                                        monitor.Parent,
                                        (adapter.BusConfiguration as IBusConfigurationInternal).IsOnline);
            IBnMonitoringClient monitoringClient = monitorControl.MonitoringClient;
            adapter.BusConfigurationEventHandler.
                BusNavigatorMonitoringDAQ.AddMonitoringClient(bnMonitoringProvider.MonitoringConfig, monitoringClient);

            monitoringContainer.Add(new MonitoringEntity(bnMonitoringProvider, monitoringClient, monitorControl));
            return true;
        }

        /// <summary>
        /// Reconfigures the control with the same arguments as MonitorAdded for every changed
        /// option except SyncMonitoringWithParent. The cast expects PropertyChangedEventArgs; any
        /// other args type throws InvalidCastException.
        /// </summary>
        private void OnHostMonitoringOptionsChanged(object sender, EventArgs e)
        {
            IBnMonitor m = (sender as IBnMonitor);
            if(((System.ComponentModel.PropertyChangedEventArgs)(object)e).PropertyName != "SyncMonitoringWithParent")
            {
                IBnMonitoringConfigurationProvider bnMonitoringProvider = (m as IBnMonitoringConfigurationProvider);
                UltimateBusManagerWrapper adapter = BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().
                   GetBusconfigurationBusConfiguration(ConfigurationHelper.GetParent<IBnBusConfiguration>(m));

                MonitoringEntity monitoringEntity = monitoringContainer[bnMonitoringProvider];
                if (monitoringEntity != null)
                {
                    ((INewMonitorControl)monitoringEntity.Object).Configure(
                        m.ProtocolType.Convert(),
                        m.HostMonitoringOptions.RingBufferMode == Automation.RingBufferMode.Cyclic,
                        m.HostMonitoringOptions.UseJ1939PGNResolving,
                        (int)m.HostMonitoringOptions.RingBufferSize,
                        m.Parent,
                        (adapter.BusConfiguration as IBusConfigurationInternal).IsOnline);
                }
            }
       }

        /// <summary>
        /// Reports the monitor's new name to the parent for the control's window handle; monitors
        /// without an entry are ignored.
        /// </summary>
        private void OnMonitorNameChanged(object sender, EventArgs e)
        {
            IBnMonitor m = (sender as IBnMonitor);
            IBnMonitoringConfigurationProvider bnMonitoringProvider = (m as IBnMonitoringConfigurationProvider);
            UltimateBusManagerWrapper adapter = BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().
               GetBusconfigurationBusConfiguration(ConfigurationHelper.GetParent<IBnBusConfiguration>(m));

            MonitoringEntity monitoringEntity = monitoringContainer[bnMonitoringProvider];
            if (monitoringEntity != null)
            {
                Adapter.Instance.Parent.MonitoringViewNameChangedByOOModel(adapter.BusConfiguration.PlatformName, m.Name,((INewMonitorControl)monitoringEntity.Object).Handle );
            }
        }

        /// <summary>
        /// Takes the entry out, detaches the state-request and name handlers, reports the window
        /// closed, unregisters the client and disposes the control. Without an entry it only
        /// returns true.
        /// </summary>
        public bool MonitorRemoved(IBnMonitor monitor)
        {
            IBnMonitoringConfigurationProvider bnMonitoringProvider = (monitor as IBnMonitoringConfigurationProvider);
            UltimateBusManagerWrapper adapter = BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().
               GetBusconfigurationBusConfiguration(ConfigurationHelper.GetParent<IBnBusConfiguration>(monitor));

            IMonitorInternal m = (monitor as IMonitorInternal);

            MonitoringEntity monitoringEntity = monitoringContainer.Remove(bnMonitoringProvider);
            if (monitoringEntity != null)
            {
                INewMonitorControl monitorControl = (INewMonitorControl)monitoringEntity.Object;
                monitorControl.StateChangedRequest -= new StateChangedRequestEventHandler(OnControlStateChangedRequest);
                m.MonitorNameChanged -= OnMonitorNameChanged;
                Adapter.Instance.Parent.MonitoringWindowClosedByOOModel(adapter.BusConfiguration.PlatformName, monitorControl.Handle);
                adapter.BusConfigurationEventHandler.
                    BusNavigatorMonitoringDAQ.RemoveMonitoringClient(monitoringEntity.MonitoringClient);
                ((IDisposable)monitorControl).Dispose();
            }
            return true;
        }

        /// <summary>
        /// Turns control state requests into the monitor's IsMonitoring flag: Running clears it and
        /// Monitoring sets it. NoBusmasterSpecified is passed back to the control as an external
        /// state, and other states or unknown senders are ignored.
        /// </summary>
        private void OnControlStateChangedRequest(object sender, StateChangedRequestEventArgs args)
        {
            if (monitoringContainer != null)
            {
                MonitoringEntity monitoringEntity = monitoringContainer[sender];
                if (monitoringEntity != null)
                {
                    IBnMonitor bnMonitor = (IBnMonitor)monitoringEntity.MonitoringConfigurationProvider;

                    if (args.NewState == torneTec.BusNavigator.BusMonitoringControl.DataProviders.MonitorState.Running)
                    {
                        bnMonitor.IsMonitoring = false;
                    }
                    else if (args.NewState == torneTec.BusNavigator.BusMonitoringControl.DataProviders.MonitorState.Monitoring)
                    {
                        bnMonitor.IsMonitoring = true;
                    }
                    else if (args.NewState == torneTec.BusNavigator.BusMonitoringControl.DataProviders.MonitorState.NoBusmasterSpecified)
                    {
                        ((INewMonitorControl)monitoringEntity.Object).ExternalStateChanged
                            (torneTec.BusNavigator.BusMonitoringControl.DataProviders.MonitorState.NoBusmasterSpecified);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the parent to highlight the view for this monitor's window handle if an entry
        /// exists; the call returns true either way.
        /// </summary>
        public bool HighlightMonitoringView(IBnMonitor monitor)
        {
            IBnMonitoringConfigurationProvider bnMonitoringProvider = (monitor as IBnMonitoringConfigurationProvider);
            UltimateBusManagerWrapper adapter = BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().
               GetBusconfigurationBusConfiguration(ConfigurationHelper.GetParent<IBnBusConfiguration>(monitor));
            MonitoringEntity monitoringEntity = monitoringContainer[bnMonitoringProvider];
            if (monitoringEntity != null)
            {
                Adapter.Instance.Parent.HighlightMonitoringView(adapter.BusConfiguration.PlatformName,
                    monitor.Name, ((INewMonitorControl)monitoringEntity.Object).Handle);
            }
            return true;
        }



        /// <summary>
        /// Handles a close request for a window handle, and unknown handles return true. It returns
        /// false when OperatorTest reports that not all are placeholders, so the view stays open.
        /// Otherwise the user is asked a yes/no question naming the monitor, and Yes removes the
        /// monitor from its parent's Monitors collection.
        /// </summary>
        public bool CloseMonitor(string platformName, IntPtr handle)
        {
            MonitoringEntity monitorEntity = monitoringContainer[handle];
            if (monitorEntity != null)
            {
                IBnMonitor m = (IBnMonitor)monitorEntity.MonitoringConfigurationProvider;

                bool allArePlaceHolders;
                Monitors.OperatorTest(
                    skipQuestion: false,
                    parent: m.Parent,
                    protocolType: m.ProtocolType,
                    flagIsPlacholder: out allArePlaceHolders);

                //inform the GUI that this monitor should not be deleted
                if (allArePlaceHolders == false)
                {
                    return false;
                }

                DialogResultCode dr = BusNavigatorServiceProvider.GetService<IErrorMessageService>().ShowQuestion(1124,
                    DialogFormat.YesNo, new string[] { m.Name });
                if (dr == DialogResultCode.Yes)
                {
                    ((IMonitorSupport)m.Parent).Monitors.Remove(m);
                }
                else
                {
                    // Any answer other than Yes reaches the caller as an exception, not as a false
                    // result.
                    throw new ArgumentException();
                }
               
            }
            return true;
        }

        /// <summary>
        /// Sets the control to Monitoring before the data-acquisition object starts feeding its
        /// client; the entry from MonitorAdded must exist.
        /// </summary>
        public bool MonitorStarted(IBnMonitor monitor)
        {
            IBnMonitoringConfigurationProvider bnMonitoringProvider = (monitor as IBnMonitoringConfigurationProvider);
            UltimateBusManagerWrapper adapter = BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().
                GetBusconfigurationBusConfiguration(ConfigurationHelper.GetParent<IBnBusConfiguration>(monitor));
            MonitoringEntity monitoringEntity = monitoringContainer[bnMonitoringProvider];

            ((INewMonitorControl)monitoringEntity.Object).ExternalStateChanged
                (torneTec.BusNavigator.BusMonitoringControl.DataProviders.MonitorState.Monitoring);

            adapter.BusConfigurationEventHandler.
                BusNavigatorMonitoringDAQ.StartMonitoring
                (monitoringEntity.MonitoringClient,
                bnMonitoringProvider.MonitoringConfig.MonitoringPassInfos, bnMonitoringProvider.MonitoringConfig.MonitoringBlockInfos);
            return true;
        }

        /// <summary>
        /// Stops the feed first, then sets the control back to Running; the entry must exist.
        /// </summary>
        public bool MonitorStoped(IBnMonitor monitor)
        {
            IBnMonitoringConfigurationProvider bnMonitoringProvider = (monitor as IBnMonitoringConfigurationProvider);
            UltimateBusManagerWrapper adapter = BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().
               GetBusconfigurationBusConfiguration(ConfigurationHelper.GetParent<IBnBusConfiguration>(monitor));
            MonitoringEntity monitoringEntity = monitoringContainer[bnMonitoringProvider];
            adapter.BusConfigurationEventHandler.BusNavigatorMonitoringDAQ.StopMonitoring(monitoringEntity.MonitoringClient);

            ((INewMonitorControl)monitoringEntity.Object).ExternalStateChanged
                (torneTec.BusNavigator.BusMonitoringControl.DataProviders.MonitorState.Running);
            return true;
        }
        #endregion

        #region IReplayService

        /// <summary>
        /// Replay is not handled by this service; each replay call returns false.
        /// </summary>
        public bool ReplayAdded(IBnReplay replay)
        {
            return false;
        }

        public bool ReplayRemoved(IBnReplay replay)
        {
            return false;
        }

        public bool ReplayStarted(IBnReplay replay)
        {
            return false;
        }

        public bool ReplayStoped(IBnReplay replay)
        {
            return false;
        }

        public bool ReplayActivated(IBnReplay replay)
        {
            return false;
        }

        public bool ReplayDeactivated(IBnReplay replay)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// Registers this instance as the ILoggerMonitorReplayService, then creates the empty
        /// container that every handler reads.
        /// </summary>
        public LoggerMonitorReplayService()
        {
            new BusNavigatorServiceProvider().TryAddService(this, typeof(ILoggerMonitorReplayService));
            this.monitoringContainer = new MonitoringContainer();
        }
    }
}
