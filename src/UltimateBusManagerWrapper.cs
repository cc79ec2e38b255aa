/*
 * Wraps one BusConfigurationManager for one platform and manages its lifecycle. Connect creates
 * the event and layout-generator handlers, hands them, value access and platform data to the
 * manager, and registers it with the configuration services. Disconnect reverses all of this. The
 * create, update and generic-load methods dispatch on system type to the matching loader, raise
 * the object-model event that matches the outcome, and close a partly loaded base configuration
 * when loading fails. Progress and begin/end logging surround the create, update, save and close
 * operations.
 */
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusConfigurationManager;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Properties;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ProgressbarService;
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.Services.ConfigurationService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.InternalConfigurationService;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;
using torneTec.Common.Performance;
using SystemType = torneTec.BusNavigator.Business.Enums.SystemType;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter
{
    /// <summary>
    /// Wrapper around the UltimateBusManager.
    /// </summary>
    public class UltimateBusManagerWrapper
    {
        /// <summary>
        /// Supplies the platform name and system type copied into the manager, and is passed to
        /// both event handlers.
        /// </summary>
        private readonly IInternalPlatform platform;
        /// <summary>
        /// Created in the constructor and never replaced, so BusConfiguration always returns this
        /// same manager, including to the registration and unregistration calls.
        /// </summary>
        private BusConfigurationManager.BusConfigurationManager busConfigurationManagerRef;
        /// <summary>
        /// Exists only between Connect and Disconnect; both this handler and the event handler
        /// below are recreated on every Connect.
        /// </summary>
        private BusConfigurationLayoutGeneratorEventHandler busConfigurationLayoutGeneratorEventHandler;
        private BusConfigurationEventHandler busConfigurationEventHandler;

        /// <summary>
        /// The constructor only creates the manager. No handlers, value access or platform are set
        /// until Connect runs.
        /// </summary>
        public UltimateBusManagerWrapper(IInternalPlatform platform)
        {
            this.platform = platform;
            busConfigurationManagerRef = new BusConfigurationManager.BusConfigurationManager();
        }

        public IBusConfiguration BusConfiguration
        {
            get
            {
                return busConfigurationManagerRef;
            }
        }

        /// <summary>
        /// Null before Connect and after Disconnect.
        /// </summary>
        public BusConfigurationEventHandler BusConfigurationEventHandler
        {
            get
            {
                return busConfigurationEventHandler;
            }
        }

        /// <summary>
        /// Connects the bus configuration manager.
        /// </summary>
        public void Connect()
        {
            // Each handler is connected before it is given to the manager, so it is live by the
            // time the manager can raise events through it.
            busConfigurationEventHandler = new BusConfigurationEventHandler(platform);
            busConfigurationEventHandler.Connect();

            busConfigurationLayoutGeneratorEventHandler = new BusConfigurationLayoutGeneratorEventHandler(platform);
            busConfigurationLayoutGeneratorEventHandler.Connect();

            busConfigurationManagerRef.SetBusConfigurationEvents(busConfigurationEventHandler);
            // Value access is taken from BusNavigatorServiceProvider at connect time, not held by
            // the wrapper.
            busConfigurationManagerRef.SetValueAccess(BusNavigatorServiceProvider.GetService<IValueAccess>());
            busConfigurationManagerRef.SetLayoutGenerator(busConfigurationLayoutGeneratorEventHandler);

            // The platform object is looked up by name, while PlatformName and SystemType are
            // copied straight from the platform passed to the constructor.
            busConfigurationManagerRef.Platform = PlatformManagementHelper.GetPlatformByName(platform.Name);
            busConfigurationManagerRef.PlatformName = platform.Name;
            busConfigurationManagerRef.SystemType = platform.SystemType;

            // The configuration service registers the manager as an IBusConfiguration, and the
            // internal service registers the wrapper itself. Only the internal service is called
            // through ?., so its absence is skipped.
            BusNavigatorServiceProvider.GetService<IConfigurationService>().AddBusConfiguration(BusConfiguration);
            BusNavigatorServiceProvider.GetService<IInternalConfigurationService>()?.AddBusConfiguration(this);
        }

        /// <summary>
        /// Disconnects the bus configuration manager.
        /// </summary>
        public void Disconnect()
        {
            // The manager's references are cleared before the handlers are disconnected.
            // SystemType keeps its value.
            busConfigurationManagerRef.SetBusConfigurationEvents(null);
            busConfigurationManagerRef.SetValueAccess(null);
            busConfigurationManagerRef.SetLayoutGenerator(null);
            busConfigurationManagerRef.Platform = null;
            busConfigurationManagerRef.PlatformName = null;
            // Dereferences both handlers, so Disconnect needs a preceding Connect.
            busConfigurationEventHandler.Disconnect();
            busConfigurationEventHandler = null;
            busConfigurationLayoutGeneratorEventHandler.Disconnect();
            busConfigurationLayoutGeneratorEventHandler = null;

            // Mirrors the two registrations in Connect, using the same manager and wrapper
            // references.
            BusNavigatorServiceProvider.GetService<IConfigurationService>().RemoveBusConfiguration(BusConfiguration);
            BusNavigatorServiceProvider.GetService<IInternalConfigurationService>()?.RemoveBusConfiguration(this);
        }

        public void BackupSettings()
        {
            busConfigurationManagerRef.BackupSettings();
        }

        public void CloseUserObjects()
        {
            busConfigurationManagerRef.CloseUserObjects();
        }

        public void RestoreUserSettings()
        {
            busConfigurationManagerRef.RestoreUserSettings();
        }

        public bool IsOnline()
        {
            return busConfigurationManagerRef.IsOnline;
        }

        /// <summary>
        /// SetOnline and SetOffline only write the manager's IsOnline flag, whereas GoingOffline
        /// calls into the manager.
        /// </summary>
        public void SetOnline()
        {
            busConfigurationManagerRef.IsOnline = true;
        }

        public void SetOffline()
        {
            busConfigurationManagerRef.IsOnline = false;
        }

        public void GoingOffline()
        {
            busConfigurationManagerRef.GoingOffline();
        }

        /// <summary>
        /// There is no try/finally, so if the save throws, the End message is never logged. The
        /// manager's result is returned unchanged.
        /// </summary>
        public bool SaveBaseConfiguration()
        {
            Logging.WriteMessage("BusNavigator", "SaveBusConfiguration", "Begin");

            bool result = busConfigurationManagerRef.SaveBaseConfiguration();

            Logging.WriteMessage("BusNavigator", "SaveBusConfiguration", "End");

            return result;
        }

        /// <summary>
        /// Does nothing apart from the two log lines when no base configuration is loaded.
        /// </summary>
        public void CloseBaseConfiguration()
        {
            Logging.WriteMessage("BusNavigator", "CloseBusConfiguration", "Begin");

            if (busConfigurationManagerRef.BaseConfiguration != null)
            {
                //remove base configuration from savebuscfgifhanged list
                busConfigurationManagerRef.CloseBaseConfiguration();
                // After closing, the manager is reported as deleted, with the root's
                // Configurations collection as the first argument.
                busConfigurationManagerRef.ObjectModelEvents.OnObjectDeleted(new ObjectModelEventHandlerArgs(Adapter.Instance.ConfigurationService.Root.Configurations, busConfigurationManagerRef));
            }

            Logging.WriteMessage("BusNavigator", "CloseBusConfiguration", "End");
        }

        public bool CreateBaseConfiguration(SystemType systemType, string baseConfig, IErrorMessageDisplayer errorMessageDisplayer)
        {
            // Progress starts with a total of 100 and is stepped once with 90 after the loader
            // returns. The finally block stops it whether the load succeeds, fails or throws.
            IProgress progress = BusNavigatorServiceProvider.GetService<IProgressBarService>().Start(100);
            progress.Description = Resources.LoadBusConfiguration;

            Logging.WriteMessage("BusNavigator", "CreateBaseConfiguration", "Begin");

            // Unlike UpdateBaseConfiguration, creation always skips platform validation. SP,
            // Scalexio, FlexRay and Autosar share the same general loader, which also takes the
            // error displayer.
            const bool doNotValidatePlatform = true;
            bool res = false;

            try
            {
                // A system type without a case leaves res false, so the failure branch below runs
                // and the method returns false.
                switch (systemType)
                {
                    case SystemType.SP:
                    case SystemType.Scalexio:
                    case SystemType.FlexRay:
                        res = busConfigurationManagerRef.LoadBaseConfiguration(baseConfig, doNotValidatePlatform, errorMessageDisplayer);
                        break;
                    case SystemType.CAN:
                        res = busConfigurationManagerRef.LoadBaseDBCConfiguration(baseConfig, doNotValidatePlatform);
                        break;
                    case SystemType.LIN:
                        res = busConfigurationManagerRef.LoadBaseLINConfiguration(baseConfig, doNotValidatePlatform);
                        break;
                    case SystemType.Ethernet:
                        res = busConfigurationManagerRef.LoadBaseEthernetConfiguration(baseConfig, doNotValidatePlatform);
                        break;
                    case SystemType.Autosar:
                        res = busConfigurationManagerRef.LoadBaseConfiguration(baseConfig, doNotValidatePlatform, errorMessageDisplayer);
                        break;
                }
                progress.Step(90);

                Logging.WriteMessage("BusNavigator", "CreateBaseConfiguration", "End");

                if (res)
                {
                    Logging.WriteMessage("BusNavigator", "CreateBusTree", "Begin");

                    // Only a successful load reports the manager as added under the root's
                    // Configurations, logged as the CreateBusTree step.
                    busConfigurationManagerRef.ObjectModelEvents.OnObjectAdded(new ObjectModelEventHandlerArgs(Adapter.Instance.ConfigurationService.Root.Configurations, busConfigurationManagerRef));

                    Logging.WriteMessage("BusNavigator", "CreateBusTree", "End");
                }
                else
                {
                    // On failure, a base configuration that was partly loaded is closed. No
                    // object-model event is raised in this branch.
                    if (busConfigurationManagerRef.BaseConfiguration != null)
                    {
                        //remove base configuration from savebuscfgifhanged list
                        busConfigurationManagerRef.CloseBaseConfiguration();
                    }
                }
            }
            finally
            {
               BusNavigatorServiceProvider.GetService<IProgressBarService>().Stop(progress);
            }

            return res;
        }

        /// <summary>
        /// Unlike the create and update methods, there is no progress bar, no logging and no
        /// try/finally here. Only CAN, LIN and Ethernet call a loader; FlexRay, Autosar and any
        /// other type return false without touching the manager.
        /// </summary>
        public bool LoadGenericConfiguration(torneTec.BusNavigator.Business.Enums.SystemType systemType, string baseConfig)
        {
            var result = false;

            switch (systemType)
            {
                case torneTec.BusNavigator.Business.Enums.SystemType.CAN:
                 result = busConfigurationManagerRef.LoadGenericBaseDBCConfiguration(baseConfig);
                    break;
                case torneTec.BusNavigator.Business.Enums.SystemType.LIN:
                 result = busConfigurationManagerRef.LoadGenericBaseLINConfiguration(baseConfig);
                    break;
                case torneTec.BusNavigator.Business.Enums.SystemType.Ethernet:
                 result = busConfigurationManagerRef.LoadGenericBaseEthernetConfiguration(baseConfig);
                    break;
                case torneTec.BusNavigator.Business.Enums.SystemType.FlexRay:
                    break;
                case torneTec.BusNavigator.Business.Enums.SystemType.Autosar:
                    break;
            }
            if (result)
            {
                // Serialized user data is checked before listeners are told the configuration was
                // added.
                busConfigurationManagerRef.CheckForUserData();
                busConfigurationManagerRef.ObjectModelEvents.OnObjectAdded(new ObjectModelEventHandlerArgs(Adapter.Instance.ConfigurationService.Root.Configurations, busConfigurationManagerRef));
            }
            return result;
        }

        /// <summary>
        /// Same dispatch as CreateBaseConfiguration, but with platform validation requested and the
        /// manager's update methods in place of the load methods.
        /// </summary>
        public bool UpdateBaseConfiguration(SystemType systemType, string baseConfig, IErrorMessageDisplayer errorMessageDisplayer)
        {
            IProgress progress = BusNavigatorServiceProvider.GetService<IProgressBarService>().Start(100);
            progress.Description = Resources.LoadBusConfiguration;

            bool res = false;
            bool validatePlatform = true;

            Logging.WriteMessage("BusNavigator", "UpdateBusConfiguration", "Begin");

            try
            {
                switch (systemType)
                {
                    case SystemType.SP:
                    case SystemType.Scalexio:
                    case SystemType.FlexRay:
                        res = busConfigurationManagerRef.UpdateBaseConfiguration(baseConfig, validatePlatform, errorMessageDisplayer);
                        break;
                    case SystemType.CAN:
                        res = busConfigurationManagerRef.UpdateBaseDBCConfiguration(baseConfig, validatePlatform);
                        break;
                    case SystemType.LIN:
                        res = busConfigurationManagerRef.UpdateBaseLINConfiguration(baseConfig, validatePlatform);
                        break;
                    case SystemType.Ethernet:
                        res = busConfigurationManagerRef.UpdateBaseEthernetConfiguration(baseConfig, validatePlatform);
                        break;
                    case SystemType.Autosar:
                        res = busConfigurationManagerRef.UpdateBaseConfiguration(baseConfig, validatePlatform, errorMessageDisplayer);
                        break;
                }
                progress.Step(90);

                Logging.WriteMessage("BusNavigator", "UpdateBusConfiguration", "End");

                if (res)
                {
                    // A successful update is reported as a structure change, with the manager as
                    // the first argument and null as the second, not as an addition.
                    busConfigurationManagerRef.ObjectModelEvents.OnObjectStructureChanged(new ObjectModelEventHandlerArgs(this.busConfigurationManagerRef, null));
                }
                else
                {
                    // A failed update closes the existing base configuration and reports the
                    // manager deleted from the root's Configurations. An unhandled system type
                    // also ends up here, because res stays false.
                    if (busConfigurationManagerRef.BaseConfiguration != null)
                    {
                        busConfigurationManagerRef.CloseBaseConfiguration();
                        busConfigurationManagerRef.ObjectModelEvents.OnObjectDeleted(new ObjectModelEventHandlerArgs(Adapter.Instance.ConfigurationService.Root.Configurations, busConfigurationManagerRef));
                    }
                }
            }
            finally
            {
                BusNavigatorServiceProvider.GetService<IProgressBarService>().Stop(progress);
            }

            return res;
        }

        public void CheckForSerializedUserData()
        {
            busConfigurationManagerRef.CheckForUserData();
        }

        public bool SerializationExist()
        {
            return busConfigurationManagerRef.SerializationExist();
        }

        public void SetPlatformDisplayName(string id, string oldDisplayName, string newDisplayName)
        {
            busConfigurationManagerRef.SetPlatformDisplayName(id, oldDisplayName, newDisplayName);
            // This goes through the BusConfigurationEventHandler property, which is null before
            // Connect and after Disconnect. The call is only valid while connected. Every platform
            // hears every rename; only its own renames its replay.
            if (id == platform.Name)
            {
                // Goes through the BusConfigurationEventHandler property, so only the matching
                // platform's replay manager receives the new display name.
                BusConfigurationEventHandler.InterfaceReplayManager.PlatformDisplayName = newDisplayName;
            }
        }
    }
}
