namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems
{
    using torneTec.BusNavigator.Business.Enums;
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ProgressbarService;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
    using torneTec.Common.BasicVarDesc;
    using torneTec.ControlDesk.ProgressBar;
    using System;

    /// <summary>
    /// The platform base class.
    /// </summary>
    public abstract class BnPlatformBase : IInternalPlatform, INameable
    {
        #region Fields
        /// <summary>
        /// Null means this platform has no bus manager. Every use checks for null first, and each
        /// failed create, update or load sets it back to null.
        /// </summary>
        private UltimateBusManagerWrapper busManagerWrapper;
        #endregion

        #region Constructor
        protected BnPlatformBase()
        {
        }

        protected BnPlatformBase(BnExperiment experiment, string name, SystemType systemType, IInternalVariableDescription linkedVariableDescription)
        {
            this.BnExperiment = experiment;
            this.Name = name;
            this.SystemType = systemType;
            this.BnLinkedVariableDescription = linkedVariableDescription;
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Establishes all event connections.
        /// </summary>
        public virtual void Connect()
        {
            // The name provider is requested by its query interface and then cast to its events
            // interface. The subscription depends on that cast succeeding.
            var platformNameProvider = (torneTec.Common.PlatformServices.IPlatformNameProviderEvents)ServiceProviderHelper.GetService<torneTec.Common.PlatformServices.IPlatformNameProvider>();
            platformNameProvider.PlatformRenamed += this.OnPlatformRenamed;

            // The adapter event source is shared by all platforms, so every platform receives
            // every description event. The handlers filter by device name.
            Adapter.Instance.EventSourceBase.VariableDescrToBeReloaded += this.OnVariableDescriptionToBeReloaded;
            Adapter.Instance.EventSourceBase.VariableDescrReloaded += this.OnVariableDescriptionReloaded;
            Adapter.Instance.EventSourceBase.VariableDescrToBeAdded += this.OnVariableDescriptionToBeAdded;
            Adapter.Instance.EventSourceBase.VariableDescrAdded += this.OnVariableDescriptionAdded;
            Adapter.Instance.EventSourceBase.VariableDescrToBeActivated += this.OnVariableDescriptionToBeActivated;
            Adapter.Instance.EventSourceBase.VariableDescrActivated += this.OnVariableDescriptionActivated;
            Adapter.Instance.EventSourceBase.VariableDescriptionLoaded += this.EventSourceBaseOnVariableDescriptionLoaded;
        }

        /// <summary>
        /// Removes all event connections.
        /// </summary>
        public virtual void Disconnect()
        {
            // Each handler removed here must match one added in Connect. A handler left subscribed
            // keeps this platform reachable from the shared event source.
            var platformNameProvider = (torneTec.Common.PlatformServices.IPlatformNameProviderEvents)ServiceProviderHelper.GetService<torneTec.Common.PlatformServices.IPlatformNameProvider>();
            platformNameProvider.PlatformRenamed -= this.OnPlatformRenamed;

            Adapter.Instance.EventSourceBase.VariableDescrToBeReloaded -= this.OnVariableDescriptionToBeReloaded;
            Adapter.Instance.EventSourceBase.VariableDescrReloaded -= this.OnVariableDescriptionReloaded;
            Adapter.Instance.EventSourceBase.VariableDescrToBeAdded -= this.OnVariableDescriptionToBeAdded;
            Adapter.Instance.EventSourceBase.VariableDescrAdded -= this.OnVariableDescriptionAdded;
            Adapter.Instance.EventSourceBase.VariableDescrToBeActivated -= this.OnVariableDescriptionToBeActivated;
            Adapter.Instance.EventSourceBase.VariableDescrActivated -= this.OnVariableDescriptionActivated;
            Adapter.Instance.EventSourceBase.VariableDescriptionLoaded -= this.EventSourceBaseOnVariableDescriptionLoaded;
        }
        #endregion
        #region IInternalPlatform Members

        /// <summary>
        /// Provides access to the owner.
        /// </summary>
        public BnExperiment BnExperiment { get; }

        /// <summary>
        /// Gets the name of the platform.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the type of the platform.
        /// </summary>
        public SystemType SystemType { get; }

        /// <summary>
        /// Provides access to a linked variable description <see cref="BnLinkedVariableDescriptionBase"/> object.
        /// </summary>
        public IInternalVariableDescription BnLinkedVariableDescription { get; private set; }

        /// <summary>
        /// Updates the "real" variable description the platform is connected to.
        /// </summary>
        /// <param name="vd">The "real" variable description object.</param>
        /// <remarks>Necessary when the active variable descriptions changes.</remarks>
        public void UpdateVariableDescriptionLink(IInternalVariableDescription vd)
        {
            this.BnLinkedVariableDescription = vd;
        }

        /// <summary>
        /// Loads an initial 'BusManager' configuration for a platform that is about to be added with the generation of a variable description.
        /// </summary>
        /// <remarks>
        /// Initial equals generic.
        /// </remarks>
        public void LoadGenericVariableDescriptionForPlatform()
        {
            if (!Adapter.Instance.LoadBNVConfigurations)
            {
                return;
            }

            // The generic description is looked up by the platform name followed by the suffix
            // "GenericVarDescBn". For example, platform "Bus1" looks up "Bus1GenericVarDescBn".
            var vd = this.BnExperiment.VariableDescriptions[this.SystemType].Item(this.Name + "GenericVarDescBn");

            if (vd == null)
            {
                return;
            }

            // The link is moved to the generic description even when a bus manager already exists.
            // In that case the existing bus manager does not reload its configuration.
            this.UpdateVariableDescriptionLink(BnVariableDescriptionsHelper.CreateLinkedVariableDescriptionByType(this.SystemType, vd));            

            if (this.busManagerWrapper != null)
            {
                return;
            }

            this.busManagerWrapper = new UltimateBusManagerWrapper(this);
            this.busManagerWrapper.Connect();

            // A failed generic load drops the wrapper, so the next add or activate builds a fresh
            // base configuration.
            if (!this.busManagerWrapper.LoadGenericConfiguration(this.SystemType, this.BnLinkedVariableDescription.Configuration))
            {
                this.busManagerWrapper.Disconnect();
                this.busManagerWrapper = null;
            }
        }

        /// <summary>
        /// Prepares for the platform clean-up.
        /// </summary>
        public virtual void PrepareCleanUp()
        {
            if (this.busManagerWrapper == null)
            {
                return;
            }
            
            // The base configuration is closed before the platform goes offline and before
            // disconnecting, while the wrapper is still connected.
            this.busManagerWrapper.CloseBaseConfiguration();
            this.busManagerWrapper.SetOffline();
            this.busManagerWrapper.Disconnect();
            this.busManagerWrapper = null;
        }

        public virtual void Save()
        {
            // Nothing is saved unless both a bus manager and a linked description exist.
            if (this.busManagerWrapper == null || this.BnLinkedVariableDescription == null)
            {
                return;
            }
            
            // The description is saved only after the bus manager's base configuration has saved,
            // so the description is never stored ahead of its bus configuration.
            if (this.busManagerWrapper.SaveBaseConfiguration())
            {
                this.BnLinkedVariableDescription.Save();
            }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Called from the owner of its platform when a platform is going offline.
        /// </summary>
        /// <param name="sender">The object sender.</param>
        /// <param name="e">The event args <see cref="EventArgs"/>.</param>
        internal void OnPlatformWentOffline(object sender, EventArgs e)
        {
            this.busManagerWrapper?.SetOffline();
        }

        /// <summary>
        /// Called from the owner of its platform when a platform is going online.
        /// </summary>
        /// <param name="sender">The object sender.</param>
        /// <param name="e">The event args <see cref="EventArgs"/>.</param>
        internal void OnPlatformWentOnline(object sender, EventArgs e)
        {
            this.busManagerWrapper?.SetOnline();
        }

        /// <summary>
        /// Called from the owner of its platform when a platform is connected.
        /// </summary>
        /// <param name="sender">The object sender.</param>
        /// <param name="e">The event args <see cref="EventArgs"/>.</param>
        internal void OnPlatformConnected(object sender, EventArgs e)
        {
            this.busManagerWrapper?.SetOnline();
        }

        /// <summary>
        /// Called from the owner of its platform when a platform is going to be disconnected.
        /// </summary>
        /// <param name="sender">The object sender.</param>
        /// <param name="e">The event args <see cref="EventArgs"/>.</param>
        internal void OnPlatformDisconnected(object sender, EventArgs e)
        {
            this.busManagerWrapper?.SetOffline();
        }

        /// <summary>
        /// Called to prepare for a variable description change.
        /// </summary>
        /// <param name="operation">The operation to prepare for.</param>
        /// <param name="deviceName">The name of the device the operation will be applied to.</param>
        internal void PrepareMigration(VdOperation operation, string deviceName)
        {
            // The device name is compared without regard to case under the current culture. Every
            // other handler uses the same comparison.
            if (!this.Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase) || !Adapter.Instance.LoadBNVConfigurations)
            {
                return;
            }

            // Current state is saved before any teardown so that the restore step in
            // HandleVarDescChange has something to restore.
            this.Save();

            switch (operation)
            {
                case VdOperation.AddInitial: // var desc is added initially for the platform
                    // if there is an generic linked var desc, there is a 'busmanager' and a link to a var desc
                    if (this.BnLinkedVariableDescription != null && this.BnLinkedVariableDescription.IsGeneric && this.busManagerWrapper != null)
                    {
                        this.busManagerWrapper.BackupSettings();

                        // clear current configuration
                        this.busManagerWrapper.CloseUserObjects();
                        this.busManagerWrapper.SetOffline();
                    }

                    break;

                case VdOperation.Add: // add new variable description to platform with existing variable description(s)
                    if (this.busManagerWrapper != null)
                    {
                        this.busManagerWrapper.BackupSettings();

                        // clear current configuration
                        this.busManagerWrapper.CloseUserObjects();
                        this.busManagerWrapper.SetOffline();
                    }

                    break;

                // Activate is the only operation that tears the wrapper down completely without a
                // backup. HandleVarDescChange then creates a new one, and settings come only from
                // serialized user data.
                case VdOperation.Activate:
                    // re-load of active variable description && active variable description change
                    if (this.busManagerWrapper != null)
                    {
                        // clear current configuration
                        this.busManagerWrapper.CloseUserObjects();
                        this.busManagerWrapper.CloseBaseConfiguration();
                        this.busManagerWrapper.SetOffline();
                        this.busManagerWrapper.Disconnect();
                        this.busManagerWrapper = null;

                    }

                    break;

                case VdOperation.Reload: // re-load of active variable description
                    if (this.busManagerWrapper != null)
                    {
                        this.busManagerWrapper.BackupSettings();

                        // clear current configuration
                        this.busManagerWrapper.CloseUserObjects();
                        this.busManagerWrapper.SetOffline();
                    }

                    break;
            }
        }

        /// <summary>
        /// Called when a variable description has been changed and the platform needs to update its configuration.
        /// </summary>
        /// <param name="sender">The object sender, currently provided from the <see cref="EventHandlers"/> class.</param>
        /// <param name="operation">The operation that has occured.</param>
        /// <param name="variableDescription">The platform's variable description.</param>
        /// <param name="deviceName">The device name.</param>
        /// <param name="variableDescriptionContext">The variable description context.</param>
        /// <remarks>
        /// Relay function to synchronize a variable description change with the wrapped 'BusManager' object.
        /// </remarks>
        internal void HandleVarDescChange(object sender, VdOperation operation, IVDVariableDescription variableDescription, string deviceName, IVariableDescriptionContext variableDescriptionContext)
        {            
            // The progress context is read before the try block, so a null context throws without
            // clearing the progress bar service.
            IProgressContext progressContext = variableDescriptionContext.ProgressContext;
            try
            {
                // The progress context is stored before the early returns. The finally block
                // clears it on every path.
                StoreProgressContextInProgressBarService(progressContext);
                if (!Adapter.Instance.LoadBNVConfigurations || !this.Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return;
                }

                IInternalVariableDescription vd = null;
                vd = this.BnExperiment.VariableDescriptions[this.SystemType].Item(variableDescription.Information.Name);

                if (vd == null)
                {
                    return;
                }
                // This must be recorded before the link is replaced, because afterwards IsGeneric
                // describes the new description.
                bool wasGenericVd = this.BnLinkedVariableDescription != null && this.BnLinkedVariableDescription.IsGeneric;

                this.UpdateVariableDescriptionLink(BnVariableDescriptionsHelper.CreateLinkedVariableDescriptionByType(this.SystemType, vd));

                // If there is no bus manager (first use, or after Activate tore it down), a fresh
                // base configuration is created and user data is restored only from serialization.
                if (this.busManagerWrapper == null)
                {
                    this.busManagerWrapper = new UltimateBusManagerWrapper(this);
                    this.busManagerWrapper.Connect();

                    // create base-config
                    if (!this.busManagerWrapper.CreateBaseConfiguration(this.SystemType, this.BnLinkedVariableDescription.Configuration, this.BnExperiment.ErrorMessageDisplayer))
                    {
                        this.busManagerWrapper.Disconnect();
                        this.busManagerWrapper = null;
                        return;
                    }

                    switch (operation)
                    {
                        case VdOperation.AddInitial:
                            // restore settings
                            this.busManagerWrapper.CheckForSerializedUserData();
                            break;

                        case VdOperation.Add:
                            // restore settings
                            this.busManagerWrapper.CheckForSerializedUserData();
                            break;

                        case VdOperation.Activate:
                            // restore settings
                            this.busManagerWrapper.CheckForSerializedUserData();
                            break;

                        case VdOperation.Reload:
                            // restore settings
                            this.busManagerWrapper.CheckForSerializedUserData();

                            break;

                        case VdOperation.Load:
                            // restore settings
                            this.busManagerWrapper.CheckForSerializedUserData();

                            break;
                    }

                    // The wrapper is set online only if the platform is already online. Otherwise
                    // the online and connected handlers do it later.
                    if (!PlatformManagementHelper.IsPlatformOnline(this.Name))
                    {
                        return;
                    }

                    this.busManagerWrapper.SetOnline();
                }
                else
                {
                    // there is a connection to a 'busmanager'
                    this.busManagerWrapper.SetOffline();

                    // update base-config
                    if (!this.busManagerWrapper.UpdateBaseConfiguration(this.SystemType, this.BnLinkedVariableDescription.Configuration, this.BnExperiment.ErrorMessageDisplayer))
                    {
                        this.busManagerWrapper.Disconnect();
                        this.busManagerWrapper = null;

                        return;
                    }

                    switch (operation)
                    {
                        // When a real description replaces a generic one, serialized data takes
                        // priority. The settings backed up in PrepareMigration are used only when
                        // no serialization exists.
                        case VdOperation.AddInitial:
                            // If it is a generic Var desc add previously serialized settings don't add again
                            if (wasGenericVd)
                            {
                                if (this.busManagerWrapper.SerializationExist())
                                {
                                    this.busManagerWrapper.CheckForSerializedUserData();
                                }
                                else
                                {
                                    this.busManagerWrapper.RestoreUserSettings();
                                }
                            }
                            else
                            {
                                // restore settings
                                this.busManagerWrapper.CheckForSerializedUserData();
                            }
                            break;

                        // Add and Reload restore the settings backed up in PrepareMigration.
                        // Activate and Load have no backup on this path, so they use serialized
                        // data instead.
                        case VdOperation.Add:
                            // restore settings
                            this.busManagerWrapper.RestoreUserSettings();
                            break;

                        case VdOperation.Activate:
                            // restore settings
                            this.busManagerWrapper.CheckForSerializedUserData();
                            break;

                        case VdOperation.Reload:
                            // restore settings
                            this.busManagerWrapper.RestoreUserSettings();

                            break;

                        case VdOperation.Load:
                            // restore settings
                            this.busManagerWrapper.CheckForSerializedUserData();

                            break;
                    }

                    if (!PlatformManagementHelper.IsPlatformOnline(this.Name))
                    {
                        return;
                    }

                    this.busManagerWrapper.SetOnline();
                }
            }
            finally
            {
                // This always runs, so the shared progress bar service never keeps a context from
                // an earlier operation.
                RemoveProgressContextFromProgressBarService();
            }
        }
        #endregion

        private void OnPlatformRenamed(string id, string oldDisplayName, string newDisplayName)
        {
            if (this.busManagerWrapper == null)
            {
                return;
            }

            this.busManagerWrapper.SetPlatformDisplayName(id, oldDisplayName, newDisplayName);
        }

        
        private void OnVariableDescriptionToBeReloaded(object sender, IVariableDescriptionContext variableDescriptionContext)
        {
            this.PrepareMigration(VdOperation.Reload, variableDescriptionContext.DeviceName);
        }

        private void OnVariableDescriptionReloaded(object sender, IVariableDescriptionContext variableDescriptionContext)
        {
            this.HandleVarDescChange(sender, VdOperation.Reload, variableDescriptionContext.VariableDescription.VarDescWrapper, variableDescriptionContext.DeviceName, variableDescriptionContext);
        }

        private void OnVariableDescriptionToBeAdded(object sender, IVariableDescriptionContext variableDescriptionContext)
        {
            // The same flag that chooses Add or AddInitial here must be used again in
            // OnVariableDescriptionAdded, so the prepare step and the apply step agree.
            this.PrepareMigration(variableDescriptionContext.UpdatingFromPreviousVariableDescription ? VdOperation.Add : VdOperation.AddInitial, variableDescriptionContext.DeviceName);
        }

        private void OnVariableDescriptionAdded(object sender, IVariableDescriptionContext variableDescriptionContext)
        {
            // This repeats the check in HandleVarDescChange. Without it, the progress context
            // would be stored and cleared for every platform, not just the matching one.
            if (Adapter.Instance.LoadBNVConfigurations && this.Name.Equals(variableDescriptionContext.DeviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                this.HandleVarDescChange(sender, variableDescriptionContext.UpdatingFromPreviousVariableDescription ? VdOperation.Add : VdOperation.AddInitial, variableDescriptionContext.VariableDescription.VarDescWrapper, variableDescriptionContext.DeviceName, variableDescriptionContext);
            }
        }

        private void OnVariableDescriptionToBeActivated(object sender, IVariableDescriptionContext variableDescriptionContext)
        {
            this.PrepareMigration(VdOperation.Activate, variableDescriptionContext.DeviceName);
        }

        private void OnVariableDescriptionActivated(object sender, IVariableDescriptionContext variableDescriptionContext)
        {
            if (Adapter.Instance.LoadBNVConfigurations && this.Name.Equals(variableDescriptionContext.DeviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                this.HandleVarDescChange(sender, VdOperation.Activate, variableDescriptionContext.VariableDescription.VarDescWrapper, variableDescriptionContext.DeviceName, variableDescriptionContext);
            }
        }

        private void EventSourceBaseOnVariableDescriptionLoaded(object sender, IVariableDescriptionContext variableDescriptionContext)
        {
            if (Adapter.Instance.LoadBNVConfigurations && this.Name.Equals(variableDescriptionContext.DeviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                this.HandleVarDescChange(sender, VdOperation.Load, variableDescriptionContext.VariableDescription.VarDescWrapper, variableDescriptionContext.DeviceName, variableDescriptionContext);
            }
        }

        /// <summary>
        ///     Passes the given ProgressContext to the progress-bar service.
        /// </summary>
        /// <param name="progressContext">
        ///     The progress context.
        /// </param>
        private static void StoreProgressContextInProgressBarService(IProgressContext progressContext)
        {
            IProgressBarService progressBarService =
                torneTec.BusNavigator.BusNavigatorCommonTypes.BusNavigatorServiceProvider
                    .GetService<IProgressBarService>();
            if (progressBarService != null)
            {
                progressBarService.ProgressContext = progressContext;
            }
        }

        /// <summary>
        ///     Clears the progress-bar service.
        /// </summary>
        private static void RemoveProgressContextFromProgressBarService()
        {
            IProgressBarService progressBarService =
                torneTec.BusNavigator.BusNavigatorCommonTypes.BusNavigatorServiceProvider
                    .GetService<IProgressBarService>();
            if (progressBarService != null)
            {
                progressBarService.ProgressContext = null;
            }
        }
    }
}
