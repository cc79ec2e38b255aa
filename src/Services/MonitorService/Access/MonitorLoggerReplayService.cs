/*
 * Bundles the monitor, logger and replay access services behind one ILoggerMonitorReplayService,
 * which it registers with BusNavigatorServiceProvider on construction. Add and remove
 * notifications are routed by their UserObject kind to the matching service, with the object cast
 * to that service's interface. The access services' return values are discarded, and any other
 * kind is ignored.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Access
{
    using torneTec.BusNavigator.BusNavigatorCommonTypes;
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Validators;
    using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;

    internal class MonitorLoggerReplayService : ILoggerMonitorReplayService
    {
        private readonly IMonitorAccessService monitorAccessService;
        private readonly ILoggerAccessService loggerAccessService;
        private readonly IReplayAccessService replayAccessService;

        internal MonitorLoggerReplayService(IMonitorAccessService monitorAccessService, ILoggerAccessService loggerAccessService, IReplayAccessService replayAccessService)
        {
            var serviceProvider = new BusNavigatorServiceProvider();
            // Registration is attempted before the fields are assigned, so the instance is offered
            // to the provider while its three services are still null.
            serviceProvider.TryAddService(this, typeof(ILoggerMonitorReplayService));

            this.monitorAccessService = monitorAccessService;
            this.loggerAccessService = loggerAccessService;
            this.replayAccessService = replayAccessService;
        }

        public ILoggerAccessService LoggerAccessService => loggerAccessService;

        public IMonitorAccessService MonitorAccessService => monitorAccessService;

        public IReplayAccessService ReplayAccessService => replayAccessService;

        public torneTec.BusNavigatorBusNavigatorCommonTypes.Services.MonitorService.Validators.IContextValidatorFactory GetFeatureValidatorFactory()
        {
            // Returns the shared factory singleton rather than a new instance on each call.
            return ContextValidatorFactory.Instance;
        }

        public void UserObjectAdded(IUserObject userObject, UserObject type)
        {
            switch (type)
            {
                case UserObject.Monitor:
                    // A user object whose kind does not match its real type throws
                    // InvalidCastException here, and this method does not catch it.
                    this.monitorAccessService.MonitorAdded((IMonitor)userObject);
                    break;
                case UserObject.Logger:
                    this.loggerAccessService.LoggerAdded((ILogging)userObject);
                    break;
                case UserObject.Replay:
                    this.replayAccessService.ReplayAdded((IReplay)userObject);
                    break;
            }
        }

        public void UserObjectRemoved(IUserObject userObject, UserObject type)
        {
            switch (type)
            {
                case UserObject.Monitor:
                    // The monitor must have been routed through MonitorAdded earlier; otherwise
                    // MonitorRemoved reports an error and returns false.
                    this.monitorAccessService.MonitorRemoved((IMonitor)userObject);
                    break;
                case UserObject.Logger:
                    this.loggerAccessService.LoggerRemoved((ILogging)userObject);
                    break;
                case UserObject.Replay:
                    this.replayAccessService.ReplayRemoved((IReplay)userObject);
                    break;
            }
        }
    }
}
