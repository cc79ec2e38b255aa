/*
 * Wraps a platform-management object for one monitor or logger and re-raises its lifecycle as its
 * own events: connection, plug state, online calibration and tool measurement. Construction
 * derives the bus type and a PlatformType classification, builds the data acquisition helper from
 * both, and installs a lazy data source callback on the configuration provider. Connect subscribes
 * to the platform's connection and calibration events when it offers them, and to the adapter-wide
 * measurement events. Disconnect removes the same handlers. InitStates and PrepareRemove replay
 * the platform's current state as start or stop events, so listeners that attach late or detach
 * early stay consistent with it.
 */
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Extensions;
using torneTec.BusNavigator.DataFlow;
using torneTec.BusNavigator.DataFlow.Data.Common;
using torneTec.BusNavigator.DataFlow.PlatformManagement;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.Services.ErrorService;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService;
using torneTec.BusNavigator.Data.Model.UserObjects;
using System;
using torneTec.BusNavigator.Data.Model.Extensions;
using torneTec.BusNavigator.DataFlow.BusInterface;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService
{
    public class Platform:IPlatform, IEquatable<IPlatform>
    {


        /// <summary>
        /// The wrapped platform-management object. Every state query and event subscription goes
        /// through it.
        /// </summary>
        private readonly IPlatformObject platform;
        private readonly IMonitoringConfigurationProvider monitoringConfigurationProvider;
        /// <summary>
        /// Set once during construction by InitializeMembers and only read afterwards, through the
        /// BusType property.
        /// </summary>
        private BusType busType;
        /// <summary>
        /// Built from platform, provider, platformType and busType, so it can only be created after
        /// those two fields are set.
        /// </summary>
        private IDataAquisitionSupport dataAquisitionSupport;
        /// <summary>
        /// Classifies the platform as Device, Platform or BusManager. This decides which state
        /// IsPlatformOrDeviceConnected treats as connected.
        /// </summary>
        private PlatformType platformType;


        /// <summary>
        /// The fields are assigned before InitializeMembers runs because the helpers it calls read
        /// them. A platform type that InitPlatformType does not list throws out of the constructor.
        /// </summary>
        public Platform(IPlatformObject platform, IMonitoringConfigurationProvider monitoringConfigurationProvider)
        {
            this.platform = platform;
            this.monitoringConfigurationProvider = monitoringConfigurationProvider;
            InitializeMembers(monitoringConfigurationProvider);
        }

        private void CalibrationEventsOnPlatformOnlineCalibrationStarted(object sender, EventArgs eventArgs)
        {
            RaisePlatformOnlineCalibrationStarted();
        }

        private void CalibrationEventsOnPlatformOnlineCalibrationStopped(object sender, EventArgs eventArgs)
        {
            RaisePlatformOnlineCalibrationStopped();
        }

        /// <summary>
        /// Each call adds another set of handlers, so calling it twice makes each event fire twice
        /// per source event. Pair every Connect with one Disconnect. While subscribed, the
        /// adapter-wide event source holds a reference to this object.
        /// </summary>
        public void Connect()
        {
            if (platform is IConnectionEvents connectionEvents)
            {
                connectionEvents.PlatformConnected += EvOnPlatformConnected;
                connectionEvents.PlatformDisconnected += EvOnPlatformDisconnected;
                connectionEvents.PlatformUnplugged += EvOnPlatformUnplugged;
                connectionEvents.PlatformPlugged += EvOnPlatformPlugged;
            }

            if (platform is ICalibrationEvents calibrationEvents)
            {
                calibrationEvents.PlatformOnlineCalibrationStarted += CalibrationEventsOnPlatformOnlineCalibrationStarted;
                calibrationEvents.PlatformOnlineCalibrationStopped += CalibrationEventsOnPlatformOnlineCalibrationStopped;
            }

            // Measurement events come from the adapter-wide source, not from the platform, and the
            // handlers ignore the sender. So every connected Platform raises them whenever any
            // measurement starts or stops.
            Systems.Adapter.Instance.EventSourceBase.MeasurementStarted += EventSourceBaseOnMeasurementStarted;
            Systems.Adapter.Instance.EventSourceBase.MeasurementStopped += EventSourceBaseOnMeasurementStopped;
        }

        /// <summary>
        /// Removes the same handlers Connect added, in the same interface-dependent way.
        /// </summary>
        public void Disconnect()
        {
            if (platform is IConnectionEvents connectionEvents)
            {
                connectionEvents.PlatformConnected -= EvOnPlatformConnected;
                connectionEvents.PlatformDisconnected -= EvOnPlatformDisconnected;
                connectionEvents.PlatformPlugged -= EvOnPlatformPlugged;
                connectionEvents.PlatformUnplugged -= EvOnPlatformUnplugged;
            }

            if (platform is ICalibrationEvents calibrationEvents)
            {
                calibrationEvents.PlatformOnlineCalibrationStarted -= CalibrationEventsOnPlatformOnlineCalibrationStarted;
                calibrationEvents.PlatformOnlineCalibrationStopped -= CalibrationEventsOnPlatformOnlineCalibrationStopped;
            }


            Systems.Adapter.Instance.EventSourceBase.MeasurementStarted -= EventSourceBaseOnMeasurementStarted;
            Systems.Adapter.Instance.EventSourceBase.MeasurementStopped -= EventSourceBaseOnMeasurementStopped;
        }

        /// <summary>
        /// Here base is object, so two platforms are equal only when they are the same instance.
        /// </summary>
        public bool Equals(IPlatform other)
        {
            return base.Equals(other);
        }

        private void EvOnPlatformConnected(object sender, EventArgs eventArgs)
        {
            RaisePlatformConnected();
        }

        private void EvOnPlatformDisconnected(object sender, EventArgs eventArgs)
        {
            RaisePlatformDisconnected();
        }

        /// <summary>
        /// Plug and unplug are forwarded directly, with this wrapper as the sender instead of the
        /// platform object.
        /// </summary>
        private void EvOnPlatformUnplugged(object sender, EventArgs e)
        {
            PlatformUnplugged?.Invoke(this, EventArgs.Empty);
        }

        private void EvOnPlatformPlugged(object sender, EventArgs e)
        {
            PlatformPlugged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Replays the platform's present state as start events, in the order connected, online
        /// calibration, measuring. This serves listeners that subscribed after the platform had
        /// already reached those states. The three checks are independent, so each event is raised
        /// only for the state the platform reports.
        /// </summary>
        public void InitStates()
        {
            if (PlatformManagementHelper.IsPlatformInPfmConnected(platform))
            {
                RaisePlatformConnected();
            }

            if (PlatformManagementHelper.IsPlatformInPfmOnline(platform))
            {
                RaisePlatformOnlineCalibrationStarted();
            }

            if (PlatformManagementHelper.IsPlatformInPfmMeasuring(platform))
            {
                RaiseMeasurementStarted();
            }
        }

        private void EventSourceBaseOnMeasurementStarted(object sender, EventArgs eventArgs)
        {
            RaiseMeasurementStarted();
        }

        private void EventSourceBaseOnMeasurementStopped(object sender, EventArgs eventArgs)
        {
            RaiseMeasurementStoped();
        }

        /// <summary>
        /// Maps the platform-management type to Device, Platform or BusManager. For the CAN-capable
        /// boards, the result depends on where the monitor sits. For example, a Ds1006 whose
        /// monitor is a bus object below a bus manager controller, or below a filter of one,
        /// becomes BusManager, and any other Ds1006 becomes Platform. A value not listed throws
        /// ArgumentOutOfRangeException. The parameter shadows the field of the same name.
        /// </summary>
        private void InitPlatformType(IPlatformObject platform, IMonitoringConfigurationProvider monitor)
        {
            var platformTypePfm = platform.ProvidedPlatformType;
            switch (platformTypePfm)
            {
                // DS0000
                case PfmPlatformType.PlugInUnit:
                // DS2xx unit
                case PfmPlatformType.Fiu:
                // RTI-CAN
                case PfmPlatformType.RtiCan:
                    platformType = PlatformType.Device;
                    return;
                // DS1401
                case PfmPlatformType.MicroAutoBox:
                // DS1202
                case PfmPlatformType.MicroLabBox:
                // SCALEXIO and EFRi 
                case PfmPlatformType.ScalexioLabBox:
                // Former pSOS LabBox
                case PfmPlatformType.LabBox:
                    platformType = PlatformType.Platform;
                    return;
                // Source is 'BnPlatformCANRT' in PMs pfm_configs.xml
                // DS1005 can  
                case PfmPlatformType.Ds1005Pci:
                // DS1006 can  
                case PfmPlatformType.Ds1006:
                // SCALEXIO nanoMIO can
                case PfmPlatformType.ScalexioMioNano:
                    if (monitor is IBnObject bnObject && IsBusManagerCase(bnObject))
                    {
                        platformType = PlatformType.BusManager;
                    }
                    else { platformType = PlatformType.Platform; }
                    return;
                case PfmPlatformType.Ds58XOE:
                    if ((monitor is IBnObject { } busObject) && IsBusManagerCase(busObject))
                    {
                        platformType = PlatformType.BusManager;
                        return;
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// True when the object sits directly below a bus manager controller or below one of its
        /// filters.
        /// </summary>
        private static bool IsBusManagerCase(IBnObject busObject)
        {
            return busObject.IsBelowBusManagerController() || busObject.IsBelowFilterOfBusManagerController();
        }

        /// <summary>
        /// Order matters here. busType and platformType must exist before DataAquisitionSupport is
        /// built from them, and the data source callback reads DataAquisitionSupport.
        /// </summary>
        private void InitializeMembers(IMonitoringConfigurationProvider info)
        {
            busType = info.BusType.ToDataFlowBusType();
            InitPlatformType(platform, info);
            dataAquisitionSupport = new DataAquisitionSupport(platform, info, platformType, busType);
            PrepareDataSourceInfo(monitoringConfigurationProvider);
        }
        
        #region Events
        public event EventHandler PlatformConnected;

        public event EventHandler PlatformDisconnected;

        public event EventHandler PlatformUnplugged;

        public event EventHandler PlatformPlugged;

        public event EventHandler PlatformOnlineCalibrationStarted;

        public event EventHandler PlatformOnlineCalibrationStopped;

        public event EventHandler ToolMeasurementStarted;

        public event EventHandler ToolMeasurementStoped;

        /// <summary>
        /// All Raise methods use null-conditional invocation, so raising an event with no
        /// subscribers does nothing.
        /// </summary>
        private void RaiseMeasurementStarted()
        {
            ToolMeasurementStarted?.Invoke(this, EventArgs.Empty);
        }

        private void RaiseMeasurementStoped()
        {
            ToolMeasurementStoped?.Invoke(this, EventArgs.Empty);
        }

        private void RaisePlatformConnected()
        {
            PlatformConnected?.Invoke(this, EventArgs.Empty);
        }

        private void RaisePlatformDisconnected()
        {
            PlatformDisconnected?.Invoke(this, EventArgs.Empty);
        }

        private void RaisePlatformOnlineCalibrationStopped()
        {
            PlatformOnlineCalibrationStopped?.Invoke(this, EventArgs.Empty);
        }
        #endregion
        #region Cleanup
        
     
        /// <summary>
        /// Mirrors InitStates in reverse order: measurement stop, then calibration stop, then
        /// disconnect. Listeners therefore see the platform wind down step by step before the
        /// wrapper is removed. It queries live platform state, so a stop event is raised only if
        /// the platform still reports that state.
        /// </summary>
        public void PrepareRemove()
        {
            if (PlatformManagementHelper.IsPlatformInPfmMeasuring(platform))
            {
                RaiseMeasurementStoped();
            }

            if (PlatformManagementHelper.IsPlatformInPfmOnline(platform))
            {
                RaisePlatformOnlineCalibrationStopped();
            }

            if (PlatformManagementHelper.IsPlatformInPfmConnected(platform))
            {
                RaisePlatformDisconnected();
            }
        }


        #endregion

        public BusType BusType => busType;

        public IDataAquisitionSupport DataAquisitionSupport => dataAquisitionSupport;
       
        public PlatformType PlatformType => platformType;

        /// <summary>
        /// An InterfaceException thrown by a calibration-start handler is caught here and shown as
        /// error 2073. The message parameters are "monitor" or "logger" and the provider's name.
        /// Other exceptions propagate. The provider is cast to IBnNamedObject, so it must implement
        /// that interface for the message to be built.
        /// </summary>
        private void RaisePlatformOnlineCalibrationStarted()
        {
            try
            {
                PlatformOnlineCalibrationStarted?.Invoke(this, EventArgs.Empty);
            }
            catch (InterfaceException)
            {
                var errMessageService = BusNavigatorServiceProvider.GetService<IErrorMessageService>();
                var onlineObjectType = monitoringConfigurationProvider is IMonitor ? "monitor" : "logger";
                var onlinObjectName = ((IBnNamedObject)monitoringConfigurationProvider).Name;
                errMessageService.Show(2073, Severity.Error, DialogFormat.Ok, new string[] { onlineObjectType, onlinObjectName }, true);
            }
        }
        /// <summary>
        /// Installs a callback instead of a value, so each read of DataSourceInfo reflects the
        /// connection state at that moment. The callback returns the interface name and channel
        /// identifier only when the platform counts as connected and its connection identifier is
        /// the extended kind. Otherwise it returns two empty strings.
        /// </summary>
        private void PrepareDataSourceInfo(IMonitoringConfigurationProvider info)
        {
            info.DataSourceInfo = () =>
            {
                var isPlatformConnected = IsPlatformOrDeviceConnected();

                if (isPlatformConnected)
                {
                    if (DataAquisitionSupport.ConnectionIdentifer?.Identifier is IConnectionIdentifierExtended connectionIdentifier)
                    {
                        return (connectionIdentifier.InterfaceName, connectionIdentifier.ChannelIdentifier);
                    }


                }
                return (string.Empty, string.Empty);
            };
        }
        /// <summary>
        /// Platforms and bus managers count as connected only when they are online. Devices count
        /// as connected as soon as they are connected. Any other platformType yields false.
        /// </summary>
        private bool IsPlatformOrDeviceConnected()
        {
            bool isPlatformConnected = false;

            switch (platformType)
            {
                case PlatformType.Platform:
                case PlatformType.BusManager:
                    if (PlatformManagementHelper.IsPlatformInPfmOnline(platform))
                    {
                        isPlatformConnected = true;
                    }
                    break;
                case PlatformType.Device:
                    if (PlatformManagementHelper.IsPlatformInPfmConnected(platform))
                    {
                        isPlatformConnected = true;
                    }
                    break;
            }

            return isPlatformConnected;
        }
    }
}
