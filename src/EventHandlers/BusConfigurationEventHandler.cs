using System;
using System.Threading;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.Data.Model.Base;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Extensions;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.BusNavigatorScriptEngine.Interfaces;
using torneTec.BusNavigator.BusNavigatorScriptEngine.PcInterfaceReplay.Replay;
using torneTec.BusNavigator.BusNavigatorScriptEngine.PcInterfaceReplay.Util;
using torneTec.BusNavigator.BusNavigatorScriptEngine.ReplayScriptEngine;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Validators;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.MessageHandler;
using torneTec.Common.ServiceProvider;
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.ControlDesk.VariablesManagementInterfaces;
using System.Linq;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigatorBusNavigatorCommonTypes.Services.MonitorService.Validators;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
    /// <summary>
    /// This class handles mainly the communication with the <see cref="PcInterfaceReplayManager"/> and <see cref="DsBusNavigatorScriptEngine"/>.
    /// </summary>
    public class BusConfigurationEventHandler : IBusConfigurationEvents, IBusConfigurationReplayEvents,
        IBusNavigatorScriptEngine
    {
        /// <summary>
        /// Fixed at construction; its name selects both the platform type and the settings used by
        /// the script engine.
        /// </summary>
        private IInternalPlatform platform;

        private PcInterfaceReplayManager interfaceReplayManager;
        private IBusNavigatorScriptEngine busNavigatorScriptEngine;

        #region Bus Configuration Handling

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="platform">Platform</param>
        public BusConfigurationEventHandler(IInternalPlatform platform)
        {
            this.platform = platform;
        }

        /// <summary>
        /// The method is called  if the dirty flag of a platform has changed
        /// </summary>
        /// <remarks>
        /// DocumentObserver_ModifiedStateChanged
        /// </remarks>
        public void ModifiedStateChanged()
        {
            ProjectExperimentHelper.SetActiveExperimentDirty();
        }

        /// <summary>
        /// The method is called by the CommonDataSource to check if a platform is connected
        /// </summary>
        /// <param name="thePlatform">The PlatformObject of the platform to be checked. It must be
        /// cast to an IPlatformObject</param>
        /// <returns>true if the platform is connected, otherwise false</returns>
        public bool IsPlatformOnline(object thePlatform)
        {
            // The cast throws InvalidCastException if the caller passes anything other than an
            // IPlatformObject.
            return PlatformManagementHelper.IsPlatformOnline((IPlatformObject) thePlatform);
        }

        /// <summary>
        /// The method is called if the selection of an tree/list item has changed
        /// </summary>
        /// <remarks>
        /// Is called every time if the selection changes (even if the item is not specified)
        /// </remarks>
        /// <param name="item">The item that is selected</param>
        public void OnItemSelected(object item)
        {
        }

        private IBusNavigatorScriptEngineSettings GetBusScriptEngineSettings(string boardName)
        {
            return new BusNavigatorScriptEngineSettings(boardName);
        }

        #endregion

        #region Bus Replay

        /// <summary>
        /// Initialize interface replay manager
        /// </summary>
        public PcInterfaceReplayManager InterfaceReplayManager
        {
            get
            {
                // Created lazily on first use and kept until Disconnect, so every replay on this
                // platform shares one manager.
                if (interfaceReplayManager == null)
                {
                    var platformAccess = ServiceProviderHelper.GetService<IExperimentPlatformAccess>();
                    // The message handler and the diagnostic writer are built once here together
                    // with the manager.
                    var messageHandler = MessageHandlerFactory.CreateMessageHandler(71, 530, "BusNavigatorScriptEngine");
                    // SynchronizationContext.Current is captured on the thread that first reads
                    // this property, so the error logger posts back to that context; it is null if
                    // the first read happens off a UI thread.
                    interfaceReplayManager = new PcInterfaceReplayManager(
                        new ReplayDeviceInfoProvider(platformAccess,
                            new DiagnosticWriter(new ErrorLogger(SynchronizationContext.Current))),
                        messageHandler)
                    {
                        PlatformName = platform.Name, PlatformDisplayName = platform.Name.GetPlatformDisplayName()
                    };
                }

                return interfaceReplayManager;
            }
        }

        /// <summary>
        /// Reference to the script engine. .
        /// </summary>
        private IBusNavigatorScriptEngine BusNavigatorScriptEngine
        {
            get
            {
                // The engine is only created and initialised when a replay actually needs it, for
                // platforms not handled by the interface replay manager.
                if (busNavigatorScriptEngine == null)
                {
                    var busNavigatorScriptEngineLocal = new DsBusNavigatorScriptEngine();
                    busNavigatorScriptEngineLocal.InitScriptEngine(GetBusScriptEngineSettings(platform.Name),
                        new PlatformHelper());
                    // Assigned only after InitScriptEngine returns, so a failed initialisation
                    // leaves the field null and the next access tries again.
                    busNavigatorScriptEngine = busNavigatorScriptEngineLocal;
                }

                return busNavigatorScriptEngine;
            }
        }

        /// <summary>
        /// Connect the platform.
        /// </summary>
        public void Connect()
        {
        }

        /// <summary>
        /// Disconnect the platform.
        /// </summary>
        public void Disconnect()
        {
            // The engine is reset to null only when it is disposable; an engine without
            // IDisposable stays cached after disconnect.
            if (busNavigatorScriptEngine is IDisposable disposableScriptEngine)
            {
                disposableScriptEngine.Dispose();
                busNavigatorScriptEngine = null;
            }

            IDisposable disposableReplayManager = interfaceReplayManager;
            if (disposableReplayManager != null)
            {
                disposableReplayManager.Dispose();
                // Clearing the field lets the next InterfaceReplayManager access build a fresh
                // manager on reconnect.
                interfaceReplayManager = null;
            }
        }

        /// <summary>
        /// Add the replay into the list of replays in the script engine.
        /// </summary>
        /// <param name="item">Replay to add.</param>
        /// <returns>True if the replay was added.</returns>
        public bool AddReplay(IReplay item)
        {
            // The validator passed here is not used by AddReplayClient; CAN replays get their
            // validator from ContextValidatorFactory instead.
            return AddReplayClient(item, new CanFdFeatureValidator(item));
        }

        /// <summary>
        /// Returns the status of the replay. Did the replay running state change to running?
        /// </summary>
        /// <param name="item">Replay to start.</param>
        /// <returns>Trur if the replay is running.</returns>
        public bool IsReplayRunning(IReplay item)
        {
            return item.IsReplayRunning;
        }

        /// <summary>
        /// Remove the replay from the bus replay manager.
        /// </summary>
        /// <param name="item">Replay to remove.</param>
        /// <returns>True if the replay was removed succesful.</returns>
        public bool RemoveReplay(IReplay item)
        {
            return RemoveReplayClient(item);
        }

        /// <summary>
        /// Change the replay configuration.
        /// </summary>
        /// <param name="item">Replay to change the configuration for.</param>
        public void ReplayConfigurationChanged(IReplay item)
        {
            this.GetScriptEngine(item).ReplayConfigurationChanged(item);
        }

        /// <summary>
        /// Change the replay configuration.
        /// </summary>
        /// <param name="item">Replay to change the configuration for.</param>
        public void ReplayConfigurationChanging(IReplay item)
        {
            this.GetScriptEngine(item).ReplayConfigurationChanging(item);
        }

        /// <summary>
        /// Deactivate a part of the replay.
        /// </summary>
        /// <param name="item">Replay clients to deactivate.</param>
        public bool ReplayDisabled(IReplay item)
        {
            return this.GetScriptEngine(item).StopReplayForClient(item);
        }

        /// <summary>
        /// Activate a part of the replay.
        /// </summary>
        /// <param name="item">Replay clients to deactivate.</param>
        public bool ReplayEnabled(IReplay item)
        {
            return this.GetScriptEngine(item).StartReplayForClient(item);
        }

        /// <summary>
        /// Add the replay into the list of replays in the client script engine.
        /// </summary>
        /// <param name="replayInfo">Replay to add.</param>
        /// <returns>True if the replay was added.</returns>
        public bool AddReplayClient(IReplay replayInfo, ICanFdFeatureValidator canFdFeatureValidator)
        {
            // Only CAN, CAN FD and FlexRay replays are accepted; any other protocol type throws.
            switch (replayInfo.ProtocolType)
            {
                case ProtocolType.CAN:
                case ProtocolType.CANFD:
                    return this.GetScriptEngine(replayInfo)
                        .AddReplayClient(replayInfo,
                            ContextValidatorFactory.Instance.GetCanFdValidator(replayInfo));
                case ProtocolType.FlexRay:
                    // FlexRay replays are added without a CAN FD validator.
                    return this.GetScriptEngine(replayInfo).AddReplayClient(replayInfo, null);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Every replay operation goes through this method, so a given replay is always routed to
        /// the same engine for add, change, enable, disable and remove.
        /// </summary>
        private IBusNavigatorScriptEngine GetScriptEngine(IReplay replayInfo)
        {
            // Assumes the replay has a controller parent; the bus type is read from it.
            var busName = replayInfo.GetParent<IController>();
            var busType = busName.GetBusType();
            // logging replays have virtual BusManagers
            if (busName is IBmIdentifier && busType == BusType.FlexRay)
            {
                return InterfaceReplayManager;
            }

            var platformType = this.platform.Name.GetPlatformTypeByName();
            // DS1103 and MicroAutoBox3 platforms always use the interface replay manager, whatever
            // the bus type.
            if (platformType == PfmPlatformType.DS1103 || platformType == PfmPlatformType.MicroAutoBox3)
            {
                return InterfaceReplayManager;
            }

            return this.BusNavigatorScriptEngine;
        }

        /// <summary>
        /// Remove the replay from the client script engine.
        /// </summary>
        /// <param name="replayInfo">Replay to remove.</param>
        /// <returns>True if the replay was removed.</returns>
        public bool RemoveReplayClient(IReplay replayInfo)
        {
            return this.GetScriptEngine(replayInfo).RemoveReplayClient(replayInfo);
        }

        //The following replay related methods are not supported in the current version
        /// <summary>
        /// Initialize data for replay start.
        /// </summary>
        /// <param name="replayInfo">ReplayInfo identifier</param>
        /// <returns>true if the initialization was successful</returns>
        public bool StartReplayForClient(IReplay replayInfo)
        {
            // Starting and stopping go through ReplayEnabled and ReplayDisabled, which forward to
            // the engine chosen for the replay; calling these methods directly always throws.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Stops the Replay in client script. Sets the ReplayState property to False.
        /// </summary>
        /// <param name="replayInfo">ReplayInfo identifier</param>
        /// <returns>true if the replay stop was successful</returns>
        public bool StopReplayForClient(IReplay replayInfo)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
