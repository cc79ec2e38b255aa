using System;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.BusNavigator.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.Common.MessageHandler;
using torneTec.Common.BasicVarDesc;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.FlexRay
{
    /// <summary>
    /// Platform for FlexRay systems that pairs the base platform's linked variable description with
    /// a bus-manager wrapper, and rebuilds that wrapper as variable descriptions change.
    /// </summary>
    public class BnExperimentFlexRayPlatform : BnPlatformBase, IInternalExperimentPlatform
    {
        /// <summary>
        /// Null means no bus-manager session is open. Every method checks it before use and resets
        /// it to null after a failed configuration step, so the next event starts over with a fresh
        /// wrapper.
        /// </summary>
        private UltimateBusManagerWrapper _busManagerWrapper = null;

        /// <summary>
        /// Passes null as the base class's fourth constructor argument. No wrapper exists until a
        /// variable-description event or LoadGenericVariableDescriptionForPlatform creates one.
        /// </summary>
        public BnExperimentFlexRayPlatform(BnExperiment experiment, string platformName, SystemType systemType)
            : base(experiment, platformName, systemType, null)
        {
        }

        #region BnPlatformBase implementation

        /// <summary>
        /// Shuts the session down in the order close configuration, go offline, disconnect, then
        /// drops the reference. The null check makes a second call do nothing.
        /// </summary>
        public override void PrepareCleanUp()
        {
            if (_busManagerWrapper != null)
            {
                _busManagerWrapper.CloseBaseConfiguration();
                _busManagerWrapper.SetOffline();
                _busManagerWrapper.Disconnect();
                _busManagerWrapper = null;
            }
        }

        /// <summary>
        /// Each call adds one more subscription to every event, because C# events accept duplicate
        /// handlers. It must therefore be paired with one Disconnect, or each handler runs once per
        /// extra call.
        /// </summary>
        public override void Connect()
        {
            PlatformManagementHelper.GetPlatformByName(Name).PlatformConnected += new EventHandler<EventArgs>(OnPlatformConnected);
            PlatformManagementHelper.GetPlatformByName(Name).PlatformDisconnected += new EventHandler<EventArgs>(OnPlatformDisconnected);

            Adapter.Instance.EventSourceBase.VariableDescrNewlyCreated
                += new VariableDescrEventHandler(OnVariableDescriptionNewlyCreatedForPlatform);
            Adapter.Instance.EventSourceBase.VariableDescrToBeReloaded
                += new VariableDescrEventHandler(OnVariableDescriptionToBeReloaded);
            Adapter.Instance.EventSourceBase.VariableDescrReloading
                += new VariableDescrEventHandler(OnVariableDescriptionReloading);
            Adapter.Instance.EventSourceBase.VariableDescrReloaded
                += new VariableDescrEventHandler(OnVariableDescriptionReloaded);
            Adapter.Instance.EventSourceBase.VariableDescrToBeAdded
                += new VariableDescrEventHandler(OnVariableDescriptionToBeAdded);
            Adapter.Instance.EventSourceBase.VariableDescrAdding
                += new VariableDescrEventHandler(OnVariableDescriptionAdding);
            Adapter.Instance.EventSourceBase.VariableDescrAdded
                += new VariableDescrEventHandler(OnVariableDescriptionAdded);
            Adapter.Instance.EventSourceBase.VariableDescrToBeActivated +=
                new VariableDescrEventHandler(OnVariableDescrToBeActivated);
            Adapter.Instance.EventSourceBase.VariableDescrActivating +=
                new VariableDescrEventHandler(OnVariableDescrActivating);
            Adapter.Instance.EventSourceBase.VariableDescrActivated +=
                new VariableDescrEventHandler(OnVariableDescrActivated);
        }

        /// <summary>
        /// Removal works with freshly created delegates because delegate equality compares the
        /// target object and the method, not the delegate instance.
        /// </summary>
        public override void Disconnect()
        {
            PlatformManagementHelper.GetPlatformByName(Name).PlatformConnected -= new EventHandler<EventArgs>(OnPlatformConnected);
            PlatformManagementHelper.GetPlatformByName(Name).PlatformDisconnected -= new EventHandler<EventArgs>(OnPlatformDisconnected);

            Adapter.Instance.EventSourceBase.VariableDescrNewlyCreated
                -= new VariableDescrEventHandler(OnVariableDescriptionNewlyCreatedForPlatform);
            Adapter.Instance.EventSourceBase.VariableDescrToBeReloaded
                -= new VariableDescrEventHandler(OnVariableDescriptionToBeReloaded);
            Adapter.Instance.EventSourceBase.VariableDescrReloading
                -= new VariableDescrEventHandler(OnVariableDescriptionReloading);
            Adapter.Instance.EventSourceBase.VariableDescrReloaded
                -= new VariableDescrEventHandler(OnVariableDescriptionReloaded);
            Adapter.Instance.EventSourceBase.VariableDescrToBeAdded
                -= new VariableDescrEventHandler(OnVariableDescriptionToBeAdded);
            Adapter.Instance.EventSourceBase.VariableDescrAdding
                -= new VariableDescrEventHandler(OnVariableDescriptionAdding);
            Adapter.Instance.EventSourceBase.VariableDescrAdded
                -= new VariableDescrEventHandler(OnVariableDescriptionAdded);
            Adapter.Instance.EventSourceBase.VariableDescrToBeActivated -=
                new VariableDescrEventHandler(OnVariableDescrToBeActivated);
            Adapter.Instance.EventSourceBase.VariableDescrActivating -=
                new VariableDescrEventHandler(OnVariableDescrActivating);
            Adapter.Instance.EventSourceBase.VariableDescrActivated -=
                new VariableDescrEventHandler(OnVariableDescrActivated);      
        }

        /// <summary>
        /// Saves the linked variable description only after the bus manager's base configuration
        /// saved successfully. With no wrapper, no link, or a failed base save, nothing is written.
        /// </summary>
        public void Save()
        {
            if (_busManagerWrapper != null)
            {
                if (BnLinkedVariableDescription != null)
                {
                    if (_busManagerWrapper.SaveBaseConfiguration())
                    {
                        BnLinkedVariableDescription.Save();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Forwards a platform state change straight to the wrapper. Like the other platform
        /// handlers below, it does nothing while no session exists.
        /// </summary>
        private void OnPlatformWentOffline(object sender, EventArgs e)
        {
            if (_busManagerWrapper != null)
            {
                _busManagerWrapper.SetOffline();
            }
        }

        private void OnPlatformWentOnline(object sender, EventArgs e)
        {
            if (_busManagerWrapper != null)
            {
                _busManagerWrapper.SetOnline();
            }
        }

        private void OnPlatformGoingOffline(object sender, EventArgs e)
        {
            if (_busManagerWrapper != null)
            {
                _busManagerWrapper.GoingOffline();
            }
        }

        /// <summary>
        /// A platform connection is treated as going online, and a disconnection as going offline.
        /// </summary>
        private void OnPlatformConnected(object sender, EventArgs e)
        {
            if (_busManagerWrapper != null)
            {
                _busManagerWrapper.SetOnline();
            }
        }

        private void OnPlatformDisconnected(object sender, EventArgs e)
        {
            if (_busManagerWrapper != null)
            {
                _busManagerWrapper.SetOffline();
            }
        }

        /// <summary>
        /// Builds the link and the bus-manager session from the description named after the
        /// platform plus "GenericVarDescBn"; for a platform named "FR1" the lookup key is
        /// "FR1GenericVarDescBn".
        /// </summary>
        public void LoadGenericVariableDescriptionForPlatform()
        {
            if (Adapter.Instance.LoadBNVConfigurations)
            {
                IInternalVariableDescription bnvGeneric = BnExperiment.VariableDescriptions[SystemType].Item(this.Name + "GenericVarDescBn");

                // If the generic description is not present, neither the link nor the wrapper is
                // touched.
                if (bnvGeneric != null)
                {
                    // create base configuration
                    UpdateVariableDescriptionLink(
                        (ILinkedVariableDescription)BnVariableDescriptionsHelper.CreateLinkedVariableDescriptionByType(
                        SystemType, bnvGeneric));

                    // The link is replaced even when a wrapper already exists, but an existing
                    // wrapper is not given the new configuration here.
                    if (_busManagerWrapper == null)
                    {
                        _busManagerWrapper = new UltimateBusManagerWrapper(this);
                        _busManagerWrapper.Connect();
                        
                        // Reads BnLinkedVariableDescription.Configuration after the link update
                        // above. If the generic load fails, the wrapper is disconnected and
                        // discarded so that a later call can try again.
                        if (!_busManagerWrapper.LoadGenericConfiguration(SystemType, BnLinkedVariableDescription.Configuration))
                        {
                            _busManagerWrapper.Disconnect();
                            _busManagerWrapper = null;
                        }
                    }
                }
            }
        }

        #region EventHandlers

        /// <summary>
        /// Handles a description that was created, and also backs the activated path. It needs a
        /// successful event and a description that the experiment knows under the given name for
        /// this system type.
        /// </summary>
        private void OnVariableDescriptionNewlyCreatedForPlatform(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (Adapter.Instance.LoadBNVConfigurations &&
                Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (succeeded)
                {
                    IInternalVariableDescription flexRayVarDesc = null;
                    flexRayVarDesc = (BnExperiment.VariableDescriptions[SystemType].Item(variableDescription.Information.Name));

                    if (flexRayVarDesc != null)
                    {
                        this.UpdateVariableDescriptionLink(
                            (ILinkedVariableDescription)BnVariableDescriptionsHelper.CreateLinkedVariableDescriptionByType(
                            SystemType, flexRayVarDesc));

                        // With no session, it connects a new wrapper and creates the base
                        // configuration. With a session, it takes the bus manager offline first
                        // and then updates the existing configuration in place.
                        if (_busManagerWrapper == null)
                        {
                            _busManagerWrapper = new UltimateBusManagerWrapper(this);
                            _busManagerWrapper.Connect();
                            if (_busManagerWrapper.CreateBaseConfiguration(SystemType,
                                                                           BnLinkedVariableDescription.Configuration))
                            {
                                // After a successful create, it checks for serialized user data
                                // and goes online only if the platform is online at that moment.
                                // Otherwise the session stays offline until a connected event
                                // arrives.
                                _busManagerWrapper.CheckForSerializedUserData();
                                if (PlatformManagementHelper.IsPlatformOnline(this.Name))
                                {
                                    _busManagerWrapper.SetOnline();
                                }
                                
                            } else
                            {
                                _busManagerWrapper.Disconnect();
                                _busManagerWrapper = null;
                            }
                        } else
                        {
                            // Going offline before the update keeps the bus manager off the bus
                            // while its configuration changes. The platform's current online state
                            // decides whether it comes back online.
                            _busManagerWrapper.SetOffline();
                            if (_busManagerWrapper.UpdateBaseConfiguration(SystemType,
                                                                           BnLinkedVariableDescription.Configuration))
                            {
                                _busManagerWrapper.CheckForSerializedUserData();
                                if (PlatformManagementHelper.IsPlatformOnline(this.Name))
                                {
                                    _busManagerWrapper.SetOnline();
                                }

                            }
                            else
                            {
                                // A failed update ends the whole session rather than keeping a
                                // wrapper with a stale configuration.
                                _busManagerWrapper.Disconnect();
                                _busManagerWrapper = null;
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// The UDDB backup is generated for every matching reload, even when BNV configurations are
        /// not loaded. Only the bus-manager steps depend on that flag and on an open session.
        /// </summary>
        private void OnVariableDescriptionToBeReloaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {

                VariableDescriptionConsistencyHelper.GenerateUDDBBackup(deviceName, variableDescription, VariableDescriptionOperation.Reload);
                
                if (Adapter.Instance.LoadBNVConfigurations &&
                    _busManagerWrapper != null)
                {
                    // Settings are backed up before the user objects are closed, so that
                    // OnVariableDescriptionReloaded can bring them back with RestoreUserSettings
                    // once the configuration is updated.
                    _busManagerWrapper.BackupSettings();
                    _busManagerWrapper.CloseUserObjects();
                    _busManagerWrapper.SetOffline();
                }
            }
        }

        /// <summary>
        /// Middle phase of a reload: it restores the UDDB backup taken in
        /// OnVariableDescriptionToBeReloaded, using the same device name, description and
        /// operation.
        /// </summary>
        private void OnVariableDescriptionReloading(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                VariableDescriptionConsistencyHelper.RestoreUDDBBackup(deviceName, variableDescription, VariableDescriptionOperation.Reload);
            }
        }

        /// <summary>
        /// Unlike the created handler, this one does not check the succeeded flag. It also does not
        /// go offline before updating, because in the normal sequence
        /// OnVariableDescriptionToBeReloaded has already done so.
        /// </summary>
        private void OnVariableDescriptionReloaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (Adapter.Instance.LoadBNVConfigurations &&
                Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                IInternalVariableDescription flexRayVarDesc = null;
                flexRayVarDesc = (BnExperiment.VariableDescriptions[SystemType].Item(variableDescription.Information.Name));
                if (flexRayVarDesc != null)
                {
                    this.UpdateVariableDescriptionLink(
                        (ILinkedVariableDescription) BnVariableDescriptionsHelper.CreateLinkedVariableDescriptionByType(
                        SystemType, flexRayVarDesc));

                    if (_busManagerWrapper == null)
                    {
                        _busManagerWrapper = new UltimateBusManagerWrapper(this);
                        _busManagerWrapper.Connect();
                        if (_busManagerWrapper.CreateBaseConfiguration(SystemType,
                                                                       BnLinkedVariableDescription.Configuration))
                        {
                            _busManagerWrapper.CheckForSerializedUserData();
                            if (PlatformManagementHelper.IsPlatformOnline(this.Name))
                            {
                                _busManagerWrapper.SetOnline();
                            }
                        }
                        else
                        {
                            _busManagerWrapper.Disconnect();
                            _busManagerWrapper = null;
                        }

                    }
                    else
                    {
                        // An existing session keeps its wrapper and reapplies the settings backed
                        // up in the "to be" phase. A new session checks for serialized user data
                        // instead.
                        if (_busManagerWrapper.UpdateBaseConfiguration(SystemType,
                                                                       BnLinkedVariableDescription.Configuration))
                        {
                            _busManagerWrapper.RestoreUserSettings();
                            if (PlatformManagementHelper.IsPlatformOnline(this.Name))
                            {
                                _busManagerWrapper.SetOnline();
                            }
                        }
                        else
                        {
                            _busManagerWrapper.Disconnect();
                            _busManagerWrapper = null;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Same preparation as a reload, but the UDDB backup is tagged as an add operation.
        /// </summary>
        private void OnVariableDescriptionToBeAdded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                VariableDescriptionConsistencyHelper.GenerateUDDBBackup(deviceName, variableDescription, VariableDescriptionOperation.Add);
                if (Adapter.Instance.LoadBNVConfigurations &&
                    _busManagerWrapper != null)
                {
                    _busManagerWrapper.BackupSettings();
                    _busManagerWrapper.CloseUserObjects();
                    _busManagerWrapper.SetOffline();
                }
            }
        }

        /// <summary>
        /// Restores the add-tagged UDDB backup generated in OnVariableDescriptionToBeAdded.
        /// </summary>
        private void OnVariableDescriptionAdding(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                VariableDescriptionConsistencyHelper.RestoreUDDBBackup(deviceName, variableDescription, VariableDescriptionOperation.Add);
            }
        }

        /// <summary>
        /// A successful add is rebuilt exactly like a reload, so both operations go through one
        /// code path. The flag and name checks inside OnVariableDescriptionReloaded then run a
        /// second time.
        /// </summary>
        private void OnVariableDescriptionAdded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (Adapter.Instance.LoadBNVConfigurations &&
                Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (succeeded)
                {
                    OnVariableDescriptionReloaded(sender, variableDescription, deviceName, succeeded);
                }
            }
        }

        /// <summary>
        /// Before activation, it saves while the session still exists, because Save does nothing
        /// once the wrapper is null. It then fully tears down the session, so that
        /// OnVariableDescrActivated always takes the create branch.
        /// </summary>
        private void OnVariableDescrToBeActivated(object sender, IVDVariableDescription variableDescription,
                                                  string deviceName, bool succeeded)
        {
            if (Adapter.Instance.LoadBNVConfigurations && 
                Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase) &&
                _busManagerWrapper != null)
            {
                this.Save();
                _busManagerWrapper.CloseUserObjects();
                _busManagerWrapper.CloseBaseConfiguration();
                _busManagerWrapper.SetOffline();
                _busManagerWrapper.Disconnect();
                _busManagerWrapper = null;
            }
        }
        
        void OnVariableDescrActivating(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            
        }

        /// <summary>
        /// A successful activation reuses the created handler, which builds a new wrapper because
        /// the "to be activated" step set it to null.
        /// </summary>
        private void OnVariableDescrActivated(object sender, IVDVariableDescription variableDescription,
                                                  string deviceName, bool succeeded)
        {
            if (Adapter.Instance.LoadBNVConfigurations &&
               Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (succeeded)
                {
                    OnVariableDescriptionNewlyCreatedForPlatform(sender, variableDescription, deviceName, succeeded);
                }
            }
        }

        #endregion EventHandlers
    }
}
