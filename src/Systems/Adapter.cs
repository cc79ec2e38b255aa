/*
 * Holds the process-wide BusNavigator adapter: a lazily created singleton that builds and owns the
 * adapter's services and the automation root. Init must run first: it connects an event source,
 * subscribes the project lifecycle handlers, constructs the services, and wires the
 * BusAccessManager and BnBusNavigator to each other. InitializationCompleted runs afterwards to
 * create ApplicationAccessService and connect the visualization service. DeInit tears the services
 * down again and dereferences objects created by both earlier calls, so it needs both to have run.
 * The current BnProject is created in OnProjectToBeAdded and disconnected in OnProjectToBeClosed,
 * and CreateAutomationFacade forwards to the BusAccessManager.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems
{
    using System;
    using torneTec.BusNavigator.Accessor;
    using torneTec.BusNavigator.BusNavigatorCommonTypes;
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService;
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ProgressbarService;
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.VariableClipBoardService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ErrorMessageService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FeatureInfoService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.GlobalSettingsService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.InternalConfigurationService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.LayoutMacroProviderService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Access;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.NameResolutionProviderService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.PlatformInfoService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ProgressbarService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.PropertyGridService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ResourceService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.TimeCursorService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ValueAccessService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableClipBoardService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableInfoService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VisualizationInfoService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ApplicationAccessService;
    using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
    using torneTec.BusNavigator.Data.Model.Base.Interfaces;
    using torneTec.BusNavigator.Internal.Options;
    using torneTec.BusNavigator.BusNavigatorInterfaces.Automation.Internal;
    using torneTec.Common.Automation;
    using torneTec.Common.Configuration;
    using torneTec.Common.Help;
    using torneTec.Common.ServiceProvider;
    using torneTec.ToolAutomation.ControlDeskNG.Internal;
    using torneTec.Common.Types.Utilities;
    using torneTec.Common.MessageHandler;
    using torneTec.Common.VariableAccessLib;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor;

    /// <summary>
    ///     Represents the BusNavigator Controller.
    /// </summary>
    internal sealed class Adapter
    {
        /// <summary>
        /// Volatile so that the unlocked null check in Instance never sees a reference to a partly
        /// constructed Adapter written by another thread.
        /// </summary>
        private static volatile Adapter instance;

        /// <summary>
        /// Lock object that serialises creation of the singleton in Instance; it is used for
        /// nothing else.
        /// </summary>
        private static object syncRoot = new object();

        /// <summary>
        /// Created with the object and never replaced, so the monitor and logger access services
        /// built in Init and the TimeSynchronizationProvider property all share this single
        /// provider.
        /// </summary>
        private readonly ITimeSynchronizationProvider timeSynchronizationProvider = new Services.MonitorService.TimeSynchronizationProvider();

        /// <summary>
        /// Starts as true. In this class it is only read and written through LoadBNVConfigurations.
        /// </summary>
        private bool loadBnvConfigurations = true;

        /// <summary>
        ///     The event handlers for the automation.
        /// </summary>
        private EventSourceBase eventSourceBase;

        /// <summary>
        ///     The project.
        /// </summary>
        private BnProject project;

        /// <summary>
        ///  The adapters manager.
        /// </summary>
        private AdaptersManager parent;

        /// <summary>
        /// FeatureInfo Service instance;
        /// </summary>
        private FeatureInfoService featureInfoService;

        /// <summary>
        /// Resource Service Instance;
        /// </summary>
        private ResourceService resourceService;

        /// <summary>
        /// ErrorMessage Service Instance;
        /// </summary>
        private ErrorMessageService errorMessageService;

        /// <summary>
        /// Created in Init; DeInit calls its own DeInit before dropping the reference.
        /// </summary>
        private ExperimentalMessagesService experimentalMessagesService;

        /// <summary>
        /// BusAccessManagerInstance;
        /// </summary>
        private BusAccessManager busAccessManager;

        /// <summary>
        /// MonitorLoggerReplay service instance
        /// </summary>
        private MonitorLoggerReplayService monitorLoggerReplayService;

        /// <summary>
        /// ConfigurationService service instance
        /// </summary>
        private ConfigurationService configurationService;

        /// <summary>
        /// Name resolution service instance
        /// </summary>
        private NameResolutionProviderService nameResolutionProviderService;

        /// <summary>
        /// VariableDescriptionInfoService service instance
        /// </summary>
        private IFlexRayVariableDescriptionInfoService variableDescriptionInfoService;

        /// <summary>
        /// unique object identifier service
        /// </summary>
        private UniqueObjectIdentifierService uniqueObjectIdentifierService;

        /// <summary>
        /// internal configuration service (the wrappers behind the automation bridge's configurations)
        /// </summary>
        private InternalConfigurationService internalConfigurationService;

        /// <summary>
        /// Bus Navigator automation instance.
        /// </summary>
        private BnBusNavigator automationInstance;

        /// <summary>
        /// Access to runtime values
        /// </summary>
        private ValueAccessService valueAccessService;

        /// <summary>
        /// VariableInfoService service instance
        /// </summary>
        private VariableInfoService variableInfoService;

        /// <summary>
        /// Clipboard handling for variables/virtuals
        /// </summary>
        private IVariableClipBoardService variableClipBoardService;

        /// <summary>
        /// Visualisation service
        /// </summary>
        private VisualizationInfoService visualizationService;

        /// <summary>
        /// OperationRequest Service
        /// </summary>
        private OperationRequestService operationRequestService;

        /// <summary>
        /// ProgressBarService
        /// </summary>
        private IProgressBarService progressBarService;

        /// <summary>
        /// PropertyGridService
        /// </summary>
        private PropertyGridService propertyGridService;

        /// <summary>
        /// ProgressWindowFactory
        /// </summary>
        private IProgressWindowFactory progressWindowFactory;

        /// <summary>
        /// Global settings service
        /// </summary>
        private GlobalSettingsService globalSettingsService;
        /// <summary>
        /// Created in Init and disconnected and cleared in DeInit.
        /// </summary>
        private TimeCursorServiceLazyInitFacade timeCursorServiceLazyInitFacade;

        /// <summary>
        ///  Controller LayoutMacroProviderService
        /// </summary>
        public LayoutGenerationOptionsProviderService LayoutGenerationOptionsProviderService { get; set; }

        /// <summary>
        /// Assigned only in InitializationCompleted, so it is null after Init alone. DeInit
        /// dereferences it.
        /// </summary>
        public ApplicationAccessService ApplicationAccessService { get; set; }


        /// <summary>
        /// Controller PlatFormInfoService
        /// </summary>
        public PlatformInfoService PlatformInfoService { get; set; }

        /// <summary>
        /// Bus Navigator automation instance.
        /// </summary>
        public BnBusNavigator AutomationInstance
        {
            // Null until Init has passed the point where BnBusNavigator is constructed.
            get { return automationInstance; }
        }

        /// <summary>
        /// Gets the Controller.Current Object
        /// </summary>
        public static Adapter Instance
        {
            get
            {
                // Double-checked locking: the first check avoids taking the lock once the instance
                // exists. The second check, inside the lock, stops two threads that both saw null
                // from each creating an Adapter.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new Adapter();
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Gets or sets the adapters manager.
        /// </summary>
        public AdaptersManager Parent
        {
            get
            {
                return this.parent;
            }

            set
            {
                this.parent = value;
            }
        }

        /// <summary>
        ///  Gets the event source for the model.
        /// </summary>
        public EventSourceBase EventSourceBase
        {
            get { return this.eventSourceBase; }
        }

        /// <summary>
        /// the Project of Controller;
        /// </summary>
        public BnProject Project
        {
            get
            {
                return this.project;
            }
        }

        /// <summary>
        /// Gets the default ControlDeskCAN schema location.
        /// </summary>
        public string CANXsdFile
        {
            get
            {
                // A fresh ServiceProvider is asked for the environment accessor on every read, so
                // the path follows the current installation set. The verbatim suffix is appended
                // as written, including its doubled forward slashes. If no accessor is available
                // the result is an empty string, not null.
                var environmentAccessor = new ServiceProvider().GetService(typeof(IEnvironmentAccessor).GUID) as IEnvironmentAccessor;
                if (environmentAccessor != null)
                {
                    return environmentAccessor.InstallationSetPath + @"//Config//BnCANSchema.xsd";
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the default LIN schema location.
        /// </summary>
        public string LINXsdFile
        {
            get
            {
                // Same lookup as CANXsdFile, differing only in the schema file name. It also falls
                // back to an empty string.
                var environmentAccessor = new ServiceProvider().GetService(typeof(IEnvironmentAccessor).GUID) as IEnvironmentAccessor;
                if (environmentAccessor != null)
                {
                    return environmentAccessor.InstallationSetPath + @"//Config//BnLINSchema.xsd";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the default FlexRay schema location.
        /// </summary>
        public string FLXXsdFile
        {
            get
            {
                // Same lookup as CANXsdFile with the FlexRay schema file name. It returns an empty
                // string when no environment accessor is available.
                var environmentAccessor = new ServiceProvider().GetService(typeof(IEnvironmentAccessor).GUID) as IEnvironmentAccessor;
                if (environmentAccessor != null)
                {
                    return environmentAccessor.InstallationSetPath + @"//Config//expSWCfg4FlexRay.xsd";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to load BNV configurations.
        /// </summary>
        public bool LoadBNVConfigurations
        {
            get { return this.loadBnvConfigurations; }
            set { this.loadBnvConfigurations = value; }
        }

        /// <summary>
        /// Monitoring and replay service access facade
        /// </summary>
        public MonitorLoggerReplayService LoggerMonitorReplayService
        {
            get { return monitorLoggerReplayService; }
        }

        /// <summary>
        /// Configuration service access facade;
        /// </summary>
        public ConfigurationService ConfigurationService
        {
            get { return configurationService; }
        }

        /// <summary>
        /// Constructed in Init but only connected and refreshed in InitializationCompleted, then
        /// disconnected in DeInit.
        /// </summary>
        public VisualizationInfoService VisualizationService
        {
            get { return visualizationService; }
        }

        /// <summary>
        /// Returns the same provider instance that Init hands to the monitor and logger access
        /// services.
        /// </summary>
        public ITimeSynchronizationProvider TimeSynchronizationProvider
        {
            get { return timeSynchronizationProvider; }
        }

        /// <summary>
        /// Perform all necessary steps to initialize the service.
        /// </summary>
        /// <returns>A value indicating if the initialization was successful.</returns>
        public bool Init(IBusNavigatorOptionsUpdater busNavigatorOptionsUpdater)
        {
            // The event source is connected before any handler is attached, so subscriptions are
            // made on a live source.
            this.eventSourceBase = new EventSourceBase();
            this.EventSourceBase.Connect();

            // These handlers keep the project field in step with the application: a new project is
            // created before one is added, and it is cleaned up before one is closed.
            this.EventSourceBase.ProjectToBeAdded += this.OnProjectToBeAdded;
            this.EventSourceBase.ProjectAdded += this.OnProjectAdded;
            this.EventSourceBase.ProjectToBeClosed += this.OnProjectToBeClosed;
            this.EventSourceBase.ProjectClosed += this.OnProjectClosed;
            this.EventSourceBase.ProjectSaved += this.OnProjectSaved;

            // The lambda is evaluated each time the service invokes it, so the service sees the
            // automation flag as it is at that moment, not as it was during Init.
            this.errorMessageService = new ErrorMessageService(
                MessageHandlerFactory.CreateMessageHandler(71, 510, "Bus Navigator"),
                ServiceProviderHelper.GetService<IHelpDesk>(),
                () => AutomationFlag.IsAutomated);

            this.featureInfoService = new FeatureInfoService();
            this.operationRequestService = new OperationRequestService();
            this.valueAccessService = new ValueAccessService();
            this.LayoutGenerationOptionsProviderService = new LayoutGenerationOptionsProviderService();
            this.PlatformInfoService = new PlatformInfoService();
            this.variableInfoService = new VariableInfoService();
            this.visualizationService = new VisualizationInfoService();

            this.resourceService = new ResourceService();

            // Monitor and logger access share the single time synchronization provider field.
            // Replay access is constructed without it.
            var monitorAccessService = new MonitorAccessService(this.timeSynchronizationProvider);
            var loggerAccessService = new LoggerAccessService(this.timeSynchronizationProvider);
            var replayAccessService = new ReplayAccessService();
            this.monitorLoggerReplayService = new MonitorLoggerReplayService(monitorAccessService, loggerAccessService, replayAccessService);

            this.variableDescriptionInfoService = new VariableDescriptionInfoService();
            this.experimentalMessagesService = new ExperimentalMessagesService();
            this.progressBarService = new ProgressBarService();
            this.propertyGridService = new PropertyGridService();
            // The ControlDesk progress window factory is wrapped and then offered to
            // BusNavigatorServiceProvider under IProgressWindowFactory. The boolean result of
            // TryAddService is not checked.
            this.progressWindowFactory = new ProgressWindowFactory(ServiceAccess.GetService<torneTec.ControlDesk.ProgressBar.IProgressWindowFactory>());
            new BusNavigatorServiceProvider().TryAddService(this.progressWindowFactory, typeof(IProgressWindowFactory));

            this.globalSettingsService = new GlobalSettingsService();
            this.timeCursorServiceLazyInitFacade = new TimeCursorServiceLazyInitFacade();

            this.uniqueObjectIdentifierService = new UniqueObjectIdentifierService();
            // Must be created before the BusAccessManager and BnBusNavigator below, because both
            // take ConfigurationService.Root from it.
            this.configurationService = new ConfigurationService();
            this.internalConfigurationService = new InternalConfigurationService();
            // automationInstance is still null at this point because it is created below; it is
            // handed to the BusAccessManager once it exists.
            this.busAccessManager = new BusAccessManager(this.ConfigurationService.Root, this.automationInstance);
            // Depends on busAccessManager, so it has to follow that construction. It also takes
            // the variable access manager from the service provider.
            this.variableClipBoardService = new VariableClipBoardService(
                this.busAccessManager,
                ServiceProviderHelper.GetService<IVaVariableAccessManager>());

            // Each settings object wraps one updater from the argument. busNavigatorOptionsUpdater
            // is dereferenced directly, so Init needs a non-null argument.
            var busNavigatorCommonSettings = new BnGeneralSettings(busNavigatorOptionsUpdater.GeneralOptionsUpdater);
            var busNavigatorLayoutGenerationSettings = new BnLayoutGenerationSettings(busNavigatorOptionsUpdater.LayoutGenerationOptionsUpdater);
            var busNavigatorCANSettings = new BnCANSettings(busNavigatorOptionsUpdater.CanOptionsUpdater);
            var busNavigatorLINSettings = new BnLINSettings(busNavigatorOptionsUpdater.LinOptionsUpdater);
            var busNavigatorEthernetSettings = new BnEthernetSettings(busNavigatorOptionsUpdater.EthernetOptionsUpdater);

            // The automation root gets the same configuration root and BusAccessManager as above,
            // plus the five settings objects.
            this.automationInstance = new BnBusNavigator(
                this.ConfigurationService.Root, this.busAccessManager, busNavigatorCommonSettings, busNavigatorLayoutGenerationSettings, busNavigatorCANSettings, busNavigatorLINSettings, busNavigatorEthernetSettings);
            // BnBusNavigator already holds the BusAccessManager; this assignment gives the manager
            // the reverse reference, closing the cycle.
            this.busAccessManager.AutomationRoot = this.automationInstance;

            this.nameResolutionProviderService = new NameResolutionProviderService();

            // There is no false path. Init returns true, and a failure in any constructor above
            // propagates as an exception instead.
            return true;
        }

        /// <summary>
        /// Expected after Init, because it uses visualizationService created there. Connect runs
        /// before Refresh so that the refresh works on a connected service.
        /// </summary>
        public void InitializationCompleted()
        {
            this.ApplicationAccessService = new ApplicationAccessService();

            visualizationService.Connect();
            visualizationService.Refresh();
        }

        /// <summary>
        /// The de init.
        /// </summary>
        /// <returns>
        /// the result
        /// </returns>
        public bool DeInit()
        {
            this.eventSourceBase.ProjectToBeAdded -= this.OnProjectToBeAdded;
            this.eventSourceBase.ProjectClosed -= this.OnProjectClosed;
            this.eventSourceBase.ProjectSaved -= this.OnProjectSaved;
            // Goes through the EventSourceBase property, so it must run before the field is
            // cleared on the next line.
            this.EventSourceBase.Disconnect();
            this.eventSourceBase = null;

            this.configurationService = null;
            this.featureInfoService = null;
            this.valueAccessService = null;
            this.LayoutGenerationOptionsProviderService = null;
            // LayoutManagement is cleared on the application access service before the adapter
            // drops its own reference to that service.
            this.ApplicationAccessService.LayoutManagement = null;
            this.ApplicationAccessService = null;
            this.busAccessManager = null;
            this.resourceService = null;
            this.progressBarService = null;
            this.propertyGridService = null;
            this.progressWindowFactory = null;

            // Shutdown of the error message service goes through its DeInit method. The field
            // keeps its reference afterwards.
            errorMessageService.DeInit();

            monitorLoggerReplayService = null;
            configurationService = null;
            variableDescriptionInfoService = null;
            experimentalMessagesService.DeInit();
            experimentalMessagesService = null;
            uniqueObjectIdentifierService = null;
            // The visualization service is disconnected before it is released, matching the
            // Connect in InitializationCompleted.
            visualizationService.Disconnect();
            visualizationService = null;
            this.timeCursorServiceLazyInitFacade.Disconnect();
            this.timeCursorServiceLazyInitFacade = null;

            return true;
        }

        /// <summary>
        /// Builds and connects a fresh BnProject before a project is added. From then on the
        /// Project property returns it, until OnProjectToBeClosed clears it.
        /// </summary>
        public void OnProjectToBeAdded(object sender, EventArgs e)
        {
            this.project = new BnProject();
            this.project.Connect();
        }

        /// <summary>
        /// Subscribed in Init but empty, so a project-added event causes no action here.
        /// </summary>
        public void OnProjectAdded(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The null-conditional calls make a close without a current project a no-op.
        /// PrepareCleanUp runs before Disconnect, and the field is cleared afterwards in either
        /// case.
        /// </summary>
        public void OnProjectToBeClosed(object sender, EventArgs e)
        {
            project?.PrepareCleanUp();
            project?.Disconnect();

            this.project = null;
        }

        /// <summary>
        /// Subscribed in Init; empty, so nothing happens here after a project has closed.
        /// </summary>
        public void OnProjectClosed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Subscribed in Init; empty, so saving a project triggers no work in the adapter.
        /// </summary>
        public void OnProjectSaved(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only usable between Init and DeInit, because busAccessManager is null before the one and
        /// after the other.
        /// </summary>
        public object CreateAutomationFacade(IBnObject @object)
        {
            return busAccessManager.CreateAutomationFacade(@object);
        }
    }
}
