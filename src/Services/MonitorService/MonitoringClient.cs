/*
 * Hosts a bus monitoring view control for one monitor object from the configuration model and
 * keeps the two in step. The constructor builds and configures a BusMonitoringControl, subscribes
 * to its state and view-setting events and to the monitor's name and host-option events, and
 * reports the opened window to the parent adapter by its handle. Later, option changes either
 * update the name resolution map or reconfigure the control. State requests from the control are
 * written back to the monitor's IsMonitoring flag. Datagram and event sinks come straight from the
 * control. Deinit reverses each of these subscriptions, reports the window as closed and disposes
 * the validators and the control.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Flow;
using torneTec.BusNavigatorBusNavigatorCommonTypes.Services.MonitorService.Validators;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.VariableInfoService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Validators;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Extensions;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.DataFlow;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.Internal.MonitoringViewSettings;
using torneTec.BusNavigator.MonitoringControl;
using torneTec.BusNavigator.MonitoringControl.Control;
using torneTec.BusNavigator.Services.ConfigurationService;
using torneTec.BusNavigator.Services.LocalExperimentSettingsService;
using torneTec.ControlDesk.BusDecoder.Formatter.FrameIdentifierBased.SomeIP.VariableFramework;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService
{
    public class MonitoringClient : IMonitoringClient
    {
        #region Member

        private readonly IMonitor monitor;

        private readonly INewMonitorControl monitorControl;

        private ICanFdFeatureValidator canFdFeatureValidator;

        private IEthernetAdapterFeatureValidator ethernetCapabilityValidator;

        private IBusStatisticFeatureValidator busStatisticFeatureValidator;

        #endregion Member

        #region Constructor

        public MonitoringClient(IMonitor monitor)
        {
            this.monitor = monitor;

            // The monitor field must be set first, because CreateMonitoringControl reads it
            // through the Monitor property.
            this.monitorControl = this.CreateMonitoringControl();
        }

        public void Deinit()
        {
            // The bus configuration is resolved before anything is torn down, because its
            // PlatformName is needed for the window-closed notification below.
            IBusConfiguration busConfiguration = BusNavigatorServiceProvider.GetService<IConfigurationService>().GetBusConfigWrapperByBusConfiguration(this.Monitor.GetParent<IBusConfiguration>());

            // Removes the same four handlers that CreateMonitoringControl attached, so the control
            // and the monitor keep no reference to this client.
            this.MonitorControl.StateChangedRequest -= this.OnControlStateChangedRequest;
            this.MonitorControl.ViewSettingChanged -= this.OnViewSettingChanged;

            ((IMonitorInternal)this.Monitor).MonitorNameChanged -= OnMonitorNameChanged;
            ((IMonitorInternal)this.Monitor).HostMonitoringOptionsChanged -= this.OnHostMonitoringOptionsChanged;

            // The control's Handle identifies the window. It must be the same handle that was
            // reported as opened in CreateMonitoringControl.
            Systems.Adapter.Instance.Parent.MonitoringWindowClosedByOOModel(busConfiguration.PlatformName, this.MonitorControl.Handle);

            // The validators were created in CreateMonitoringControl during construction. They are
            // nulled after disposal, so Deinit can run only once.
            this.canFdFeatureValidator.Dispose();
            this.canFdFeatureValidator = null;

            this.ethernetCapabilityValidator.Dispose();
            this.ethernetCapabilityValidator = null;

            this.busStatisticFeatureValidator.Dispose();
            this.busStatisticFeatureValidator = null;

            this.MonitorControl.Dispose();
        }

        public void SavePositions()
        {
            IBusConfiguration busConfiguration = BusNavigatorServiceProvider.GetService<IConfigurationService>().GetBusConfigWrapperByBusConfiguration(this.Monitor.GetParent<IBusConfiguration>());

            ILocalExperimentSettingsService es = BusNavigatorServiceProvider.GetService<ILocalExperimentSettingsService>();

            // If the experiment settings service is not available, nothing is stored. Otherwise
            // the placement returned by the parent adapter for this window handle is saved under
            // the monitor's unique identifier.
            es?.SetWindowPlacement(((IBnUniqueIdentifier) this.Monitor).UniqueObjectIdentifier, Systems.Adapter.Instance.Parent.MonitoringWindowOnSavePosition(busConfiguration.PlatformName, this.MonitorControl.Handle));
        }

        #endregion Constructor

        #region IMonitoringClient

        public IMonitor Monitor
        {
            get
            {
                return this.monitor;
            }
        }

        public INewMonitorControl MonitorControl
        {
            get
            {
                return this.monitorControl;
            }
        }

        #endregion IMonitoringClient

        #region IMonitoringClient

        public bool Equals(IMonitoringClient other)
        {
            // base is object here, so this is a reference comparison with other.
            return base.Equals(other);
        }

        public IDataSink<T> GetDatagramSink<T>()
        {
            return this.MonitorControl.GetDatagramSink<T>();
        }

        public IDataSink<MonitoringEvent> GetEventSink()
        {
            return this.MonitorControl.GetEventSink();
        }

        public bool Start()
        {
            // Start and Stop only forward the requested state to the control and report true
            // whatever the control does with it.
            this.MonitorControl.ExternalStateChanged(MonitorState.MonitorStart);

            return true;
        }

        public bool Stop()
        {
            this.MonitorControl.ExternalStateChanged(MonitorState.MonitorStop);

            return true;
        }

        #endregion


        #region Private functions

        /// <summary>
        /// Reads the monitor's parent bus configuration, variable framework access, platform name
        /// and view options. It creates the control, attaches all event handlers, announces the
        /// window, builds the three validators and passes all of these to Configure. The validators
        /// are stored in fields so that Deinit can dispose them.
        /// </summary>
        private INewMonitorControl CreateMonitoringControl()
        {
            IBusConfiguration busConfiguration = BusNavigatorServiceProvider.GetService<IConfigurationService>().GetBusConfigWrapperByBusConfiguration(this.Monitor.GetParent<IBusConfiguration>());


            IVariableFrameworkAccess variableFrameworkAccess = BusNavigatorServiceProvider.GetService<IVariableInfoService>().CreateVariableFrameworkAccess(this.Monitor);

            string platformName = this.Monitor.RetrievePlatformName();

            var monitorControl = new BusMonitoringControl();
            monitorControl.StateChangedRequest += this.OnControlStateChangedRequest;
            monitorControl.ViewSettingChanged += this.OnViewSettingChanged;

            ((IMonitorInternal)this.Monitor).MonitorNameChanged += this.OnMonitorNameChanged;
            ((IMonitorInternal)this.Monitor).HostMonitoringOptionsChanged += this.OnHostMonitoringOptionsChanged;


            // The window is announced with the platform name, the monitor's name, the control
            // handle and the monitor's unique identifier. OnMonitorNameChanged and Deinit later
            // refer to the same window through the handle.
            Systems.Adapter.Instance.Parent.MonitoringWindowOpenedByOOModel(busConfiguration.PlatformName, ((IBnNamedObject) this.Monitor).Name, monitorControl.Handle, ((IBnUniqueIdentifier) this.Monitor).UniqueObjectIdentifier);
            // Can be null when the monitor has no HostMonitoringOptions. The null is passed to
            // Configure unchanged.
            IViewConfiguration configuration = GetViewConfigurationByMonitor(this.Monitor);
            IMonitorSetting monitorSetting = this.Monitor.MonitorSetting;

            Tuple<DateTime, IntegerTimeStamp> givenPerformanceCounterSynchronized = DataAquisition.DatePerformanceCounterSynchronizationPoint;
            // The acquisition synchronization point is copied into a DateTime/long pair. The
            // IntegerTimeStamp is explicitly cast to long, which is the form Configure and
            // ReConfigure take.
            Tuple<DateTime, long> datePerformanceCounterSynchronized = new Tuple<DateTime, long>(givenPerformanceCounterSynchronized.Item1, (long)givenPerformanceCounterSynchronized.Item2);

            IContextValidatorFactory validatorFactory = ContextValidatorFactory.Instance;

            this.canFdFeatureValidator = validatorFactory.GetCanFdValidator(this.Monitor);
            this.ethernetCapabilityValidator = validatorFactory.GetEthernetAdapterFeatureInfo(this.Monitor);
            this.busStatisticFeatureValidator = validatorFactory.GetBusStatisticValidator(this.Monitor);

            // The online state comes from the internal view of the bus configuration wrapper, so
            // the wrapper must implement IBusConfigurationInternal or the cast throws.
            monitorControl.Configure(configuration, ((IBusConfigurationInternal) busConfiguration).IsOnline, datePerformanceCounterSynchronized, this.canFdFeatureValidator,
                                     this.ethernetCapabilityValidator, this.busStatisticFeatureValidator, monitorSetting, this.Monitor, platformName, variableFrameworkAccess);

            return monitorControl;
        }

        private void OnViewSettingChanged(object sender, EventArgs e)
        {
            this.SetModifiedFlag();
        }

        /// <summary>
        /// If the monitor has no IBusConfigurationBase parent, the change is not recorded anywhere.
        /// </summary>
        private void SetModifiedFlag()
        {
            IBusConfigurationBase busConfiguration = this.monitor.GetParent<IBusConfigurationBase>();

            if (busConfiguration != null)
            {
                busConfiguration.Modified = true;
            }
        }

        private void OnHostMonitoringOptionsChanged(object sender, EventArgs e)
        {
            // Assumes the monitor always raises this event with PropertyChangedEventArgs. Any
            // other EventArgs type makes the cast throw.
            string fieldChanged = ((System.ComponentModel.PropertyChangedEventArgs) e).PropertyName;

            // Changes to Name and SyncMonitoringWithParent do not touch the control.
            if (fieldChanged == "Name" || fieldChanged == "SyncMonitoringWithParent")
            {
                return;
            }

            if (fieldChanged == "NameResolutionMap")
            {
                // The map is null if either the monitor or its options are null, and that null is
                // passed on to the control.
                Dictionary<string, string> newNameResolutionMap = this.Monitor?.HostMonitoringOptions?.NameResolutionMap;

                this.MonitorControl.UpdateNameResolutionMap(newNameResolutionMap);

                return;
            }

            // Any other option change rebuilds the whole view configuration from the current
            // options and takes a fresh synchronization point, in the same way as
            // CreateMonitoringControl.
            IViewConfiguration configuration = GetViewConfigurationByMonitor(this.Monitor);

            Tuple<DateTime, IntegerTimeStamp> givenPerformanceCounterSynchronized = DataAquisition.DatePerformanceCounterSynchronizationPoint;
            Tuple<DateTime, long> datePerformanceCounterSynchronized = new Tuple<DateTime, long>(givenPerformanceCounterSynchronized.Item1, (long)givenPerformanceCounterSynchronized.Item2);

            this.MonitorControl.ReConfigure(configuration, datePerformanceCounterSynchronized);
        }

        private void OnMonitorNameChanged(object sender, EventArgs e)
        {
            // The platform name is read from the direct parent here, whereas the constructor and
            // Deinit use the wrapper returned by the configuration service.
            string platformName = this.Monitor.GetParent<IBusConfiguration>().PlatformName;

            Systems.Adapter.Instance.Parent.MonitoringViewNameChangedByOOModel(platformName, ((IBnNamedObject) this.Monitor).Name,this.MonitorControl.Handle);
        }

        private void OnControlStateChangedRequest(object sender, StateChangedRequestEventArgs args)
        {
            // Start and stop requests from the control only update the monitor's IsMonitoring
            // flag. An idle request is sent back to the control as an external state change, and
            // all other states are ignored.
            if (args.NewState == MonitorState.MonitorStop)
            {
                this.Monitor.IsMonitoring = false;
            }
            else if (args.NewState == MonitorState.MonitorStart)
            {
                this.Monitor.IsMonitoring = true;
            }
            else if (args.NewState == MonitorState.IdleState)
            {
                this.MonitorControl.ExternalStateChanged(MonitorState.IdleState);
            }
        }

        /// <summary>
        /// Returns null when the monitor or its HostMonitoringOptions is null. Otherwise it copies
        /// the options into a new ViewConfiguration.
        /// </summary>
        private static IViewConfiguration GetViewConfigurationByMonitor(IMonitor monitor)
        {
            IViewConfiguration configuration = null;

            if (monitor?.HostMonitoringOptions != null)
            {
                // RingBufferSize is cast to int. IsCyclic is true only for RingBufferMode.Cyclic,
                // so any other mode yields false.
                configuration = new ViewConfiguration
                {
                    BusType = MonitoringLoggingExtensionMethods.Convert(monitor.ProtocolType),
                    BufferSize = (int) monitor.HostMonitoringOptions.RingBufferSize,
                    IsCyclic = monitor.HostMonitoringOptions.RingBufferMode == RingBufferMode.Cyclic,
                    J1939Decoding = monitor.HostMonitoringOptions.UseJ1939PGNResolving,
                    NameResolutionMap = monitor.HostMonitoringOptions.NameResolutionMap,
                    UpdateRate = monitor.HostMonitoringOptions.UpdateRate,
                };
            }

            return configuration;
        }

        #endregion private functions
    }
}
