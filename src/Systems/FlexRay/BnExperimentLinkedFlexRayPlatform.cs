/*
 * Keeps a bus manager wrapper whose base configuration follows the FlexRay variable description of
 * a project platform, and drives that wrapper from the platform's events. Connect subscribes the
 * handlers and Disconnect removes them. CleanUp closes the wrapper and releases the platform, so
 * the class cannot be used again afterwards. The add, reload, activate and load handlers look up
 * the named description and rebuild the linked description on the platform. They then either load
 * it into a new wrapper or update the existing one, keeping its previous online state. Before an
 * add or a reload, variables described as "generated Variable" are exported to a temporary file,
 * and they are inserted back into the description while it is being added or reloaded.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.DEVICELib;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.VDConverterManager;
using torneTec.Common.VXFConverter;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.FlexRay
{
    /// <summary>
    /// Name and PlatformName come from the wrapped project platform, so this object holds no
    /// identity of its own.
    /// </summary>
    public class BnExperimentLinkedFlexRayPlatform : BusNavigatorConfigurationAdapter.Interfaces.IDeleteable, BusNavigatorConfigurationAdapter.Interfaces.INameable
    {
        /// <summary>
        /// Null means no base configuration is open. Every failed load or update disconnects the
        /// wrapper and sets this back to null. A non-null value therefore means Connect was called
        /// and the last load or update returned true. Every use of the wrapper is guarded by a null
        /// check.
        /// </summary>
        private UltimateBusManagerWrapper ultimateBusManagerWrapper = null;
        /// <summary>
        /// Source of the name, the events and the linked description. CleanUp sets it to null, so
        /// Disconnect must run before CleanUp. After CleanUp, any handler still attached would
        /// throw.
        /// </summary>
        private BnProjectFlexRayPlatform bnProjectPlatform;

        /// <summary>
        /// Only stores the platform. No events are hooked until Connect, and no wrapper exists
        /// until a handler or LoadGenericVariableDescriptionForPlatform loads a description.
        /// </summary>
        public BnExperimentLinkedFlexRayPlatform(BnProjectFlexRayPlatform bnProjectPlatform)
        {
            this.bnProjectPlatform = bnProjectPlatform;    
        }

        /// <summary>
        /// Get platform name from automation
        /// </summary>
        public string PlatformName
        {
            // Used to build the key of the generic description and passed to
            // EnsureGenericSerializationRemoved during Save.
            get { return bnProjectPlatform.PlatformName; }
        }

        public void Delete ()
	    {

	    }

        public string Name
        {
            // Compared case-insensitively with the deviceName carried by the events to decide
            // whether a delta backup belongs to this platform.
            get { return bnProjectPlatform.Name; }
        }
        
        /// <summary>
        /// Does no setup and always returns true. The wrapper is created later, when a description
        /// is loaded.
        /// </summary>
        public bool Init()
        {
            return true;
        }
        /// <summary>
        /// Does not save. Call Save first if base configuration changes must persist. The linked
        /// description is cleared before the wrapper is closed, and the platform reference is
        /// dropped last.
        /// </summary>
        public bool CleanUp()
        {
            bnProjectPlatform.BnFlexRayLinkedVariableDescription = null;
            if (ultimateBusManagerWrapper != null)
            {
                // Same close-then-disconnect order that the activation and load handlers use when
                // they tear down a wrapper.
                ultimateBusManagerWrapper.CloseBaseConfiguration();
                ultimateBusManagerWrapper.Disconnect();
                ultimateBusManagerWrapper = null;
            }
            bnProjectPlatform = null;
            return true;
        }


        /// <summary>
        /// Substrucutre is ready, we may connect to the controlposition-defining events.
        /// This is where we need to FlexRay import.
        /// </summary>
        public void Connect()
        {
            // Hooks 11 handlers. Calling Connect twice subscribes each handler twice, so every
            // event would then be handled twice.
            bnProjectPlatform.PlatformConnected += new System.EventHandler(this.OnPlatformConnected);
            bnProjectPlatform.PlatformDisconnected += new System.EventHandler(this.OnPlatformDisconnected);
            bnProjectPlatform.VariableDescriptionToBeReloadedForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.BnProjectPlatformVariableDescriptionToBeReloadedForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionReloadingForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.BnProjectPlatformVariableDescriptionReloadingForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionReloadedForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.VariableDescriptionReloadedForPlatform);
            bnProjectPlatform.VariableDescriptionActivatedForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.VariableDescriptionActivatedForPlatform);
            bnProjectPlatform.VariableDescriptionToBeAddedForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.BnProjectPlatformVariableDescriptionToBeAddedForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionAddingForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.BnProjectPlatformVariableDescriptionAddingForGlobalPlatform); ;
            bnProjectPlatform.VariableDescriptionAddedForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.VariableDescriptionAddedForPlatform);
            bnProjectPlatform.VariableDescriptionNewlyCreatedForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.VariableDescriptionNewlyCreatedForPlatform);
            bnProjectPlatform.VariableDescriptionLoadedForForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.VariableDescriptionLoadedForForGlobalPlatform);
        }


        /// <summary>
        /// Disconnect the Platform Instance. The Experiment is already disconnected or in Shutdown and therefore no 
        /// Experiment activity is possible and needed anymore. Unhook all event handler and remove the import.
        /// </summary>
        public void Disconnect()
        {
            // Removing a freshly constructed delegate works because delegates compare equal by
            // target and method. This list must match Connect's list exactly, or a handler stays
            // attached and keeps this instance reachable from the platform. The wrapper is left
            // alone here and is released by CleanUp.
            bnProjectPlatform.PlatformConnected -= new System.EventHandler(this.OnPlatformConnected);
            bnProjectPlatform.PlatformDisconnected -= new System.EventHandler(this.OnPlatformDisconnected);
            bnProjectPlatform.VariableDescriptionToBeReloadedForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.BnProjectPlatformVariableDescriptionToBeReloadedForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionReloadingForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.BnProjectPlatformVariableDescriptionReloadingForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionReloadedForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.VariableDescriptionReloadedForPlatform);
            bnProjectPlatform.VariableDescriptionActivatedForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.VariableDescriptionActivatedForPlatform);
            bnProjectPlatform.VariableDescriptionToBeAddedForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.BnProjectPlatformVariableDescriptionToBeAddedForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionAddingForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.BnProjectPlatformVariableDescriptionAddingForGlobalPlatform); ;
            bnProjectPlatform.VariableDescriptionAddedForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.VariableDescriptionAddedForPlatform);
            bnProjectPlatform.VariableDescriptionNewlyCreatedForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.VariableDescriptionNewlyCreatedForPlatform);
            bnProjectPlatform.VariableDescriptionLoadedForForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(this.VariableDescriptionLoadedForForGlobalPlatform);
        }

        /// <summary>
        /// Saves the base configuration  if any.
        /// </summary>
        public void Save()
        {
            // Writes nothing unless both a wrapper and a linked description exist. When the
            // description is not generic, the platform's generic serialization is removed first.
            // Then the description is saved, and the base configuration is saved last.
            if (ultimateBusManagerWrapper != null && bnProjectPlatform.BnFlexRayLinkedVariableDescription != null)
            {
                if (!bnProjectPlatform.BnFlexRayLinkedVariableDescription.IsGeneric)
                {
                    Helper.ProjectExperimentHelper.EnsureGenericSerializationRemoved(this.PlatformName);
                }
                bnProjectPlatform.BnFlexRayLinkedVariableDescription.Save();
                ultimateBusManagerWrapper.SaveBaseConfiguration();
            }
        }

        /// <summary>
        /// handle WentOffline event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlatformWentOffline(object sender, System.EventArgs e)
        {
            if (ultimateBusManagerWrapper != null)
                ultimateBusManagerWrapper.SetOffline();
        }

        /// <summary>
        /// handle WentOnline event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlatformWentOnline(object sender, System.EventArgs e)
        {
            if (ultimateBusManagerWrapper != null)
                ultimateBusManagerWrapper.SetOnline();
        }

        /// <summary>
        /// handle Connected event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPlatformConnected(object sender, System.EventArgs e)
        {
            // Only switches an existing wrapper. The connected state is not recorded anywhere, so
            // a wrapper created later by a load handler is not set online by this event.
            if (ultimateBusManagerWrapper != null)
                ultimateBusManagerWrapper.SetOnline();
        }

        /// <summary>
        /// handle Disconnected event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPlatformDisconnected(object sender, System.EventArgs e)
        {
            // Mirror of the connected handler: an existing wrapper goes offline, and with no
            // wrapper nothing happens.
            if (ultimateBusManagerWrapper != null)
                ultimateBusManagerWrapper.SetOffline();
        }

        /// <summary>
        /// Loads the platform's generic description, keyed by PlatformName plus "GenericVarDescBn".
        /// For example, platform "FR1" looks up "FR1GenericVarDescBn". A wrapper is created only
        /// when none exists. If one already exists, the linked description is replaced but the
        /// wrapper keeps its current base configuration.
        /// </summary>
        public void LoadGenericVariableDescriptionForPlatform()
        {
            if (torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Adapter.Instance.LoadBNVConfigurations)
            {
                // get the generic flexray variable description of the platform
                BnFlexRayVariableDescription bnflexRayVariableDescription = null;
                // When the lookup yields null, neither the linked description nor the wrapper
                // changes.
                bnflexRayVariableDescription = this.bnProjectPlatform.BnProject.BnFlexRayVariableDescriptions.Item(this.bnProjectPlatform.PlatformName + "GenericVarDescBn");
                if (bnflexRayVariableDescription != null)
                {
                    bnProjectPlatform.BnFlexRayLinkedVariableDescription = null;
                    bnProjectPlatform.BnFlexRayLinkedVariableDescription = new BnFlexRayLinkedVariableDescription(bnflexRayVariableDescription);

                    //First import the FlexRay configuration into the base configuration
                    if (ultimateBusManagerWrapper == null)
                    {
                        ultimateBusManagerWrapper = new UltimateBusManagerWrapper(bnProjectPlatform);
                        ultimateBusManagerWrapper.Connect();

                        // Uses the generic load variant. On failure the wrapper is dropped, so the
                        // field stays null and a later event can create a new one.
                        if (!ultimateBusManagerWrapper.LoadGenericBaseFlexRayConfiguration(bnProjectPlatform.BnFlexRayLinkedVariableDescription.Configuration))
                        {
                            ultimateBusManagerWrapper.Disconnect();
                            ultimateBusManagerWrapper = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// handle BnProjectPlatform.VariableDescriptionNewlyCreated event
        /// ultimete manager need to create or update the base configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescriptionEventArgs"></param>
        private void VariableDescriptionNewlyCreatedForPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            // Central rebuild routine, also called by the added, activated and reloaded handlers.
            // It looks up the description by the event's description name. With no wrapper it
            // creates one and loads the configuration. With an existing wrapper it updates that
            // wrapper in place while offline.
            if (torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Adapter.Instance.LoadBNVConfigurations)
            {
                bool isOnline = false;

                BnFlexRayVariableDescription bnflexRayVariableDescription = null;

                bnflexRayVariableDescription = this.bnProjectPlatform.BnProject.BnFlexRayVariableDescriptions.Item(variableDescriptionEventArgs.variableDescription.Information.Name);

                if (bnflexRayVariableDescription != null)
                {
                    bnProjectPlatform.BnFlexRayLinkedVariableDescription = null;
                    bnProjectPlatform.BnFlexRayLinkedVariableDescription = new BnFlexRayLinkedVariableDescription(bnflexRayVariableDescription);

                    //First import the FlexRay configuration into the base configuration
                    if (ultimateBusManagerWrapper == null)
                    {
                        ultimateBusManagerWrapper = new UltimateBusManagerWrapper(bnProjectPlatform);
                        ultimateBusManagerWrapper.Connect();

                        if (!ultimateBusManagerWrapper.LoadBaseFlexRayConfiguration(bnProjectPlatform.BnFlexRayLinkedVariableDescription.Configuration))
                        {
                            ultimateBusManagerWrapper.Disconnect();
                            ultimateBusManagerWrapper = null;
                        }
                    }
                    else
                    {
                        // The wrapper is taken offline for the update, and its prior state is
                        // recorded so it can be restored afterwards.
                        isOnline = ultimateBusManagerWrapper.IsOnline();
                        ultimateBusManagerWrapper.SetOffline();

                        // On success the recorded state is reapplied: a wrapper that was online
                        // goes online again, otherwise it stays offline.
                        if (ultimateBusManagerWrapper.UpdateBaseFlexRayConfiguration(bnProjectPlatform.BnFlexRayLinkedVariableDescription.Configuration))
                        {
                            if (isOnline)
                                ultimateBusManagerWrapper.SetOnline();
                            else
                                ultimateBusManagerWrapper.SetOffline();
                        }
                        else
                        {
                            // A failed update drops the whole wrapper. The next event that reaches
                            // this routine then takes the create-and-load path instead of
                            // updating.
                            ultimateBusManagerWrapper.Disconnect();
                            ultimateBusManagerWrapper = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// handle BnProjectPlatform.VariableDescriptionToBeAddedForGlobalPlatform event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescriptionEventArgs"></param>
        private void BnProjectPlatformVariableDescriptionToBeAddedForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            // First half of a pair: the generated variables of the current description are written
            // to the temporary file before the add. The adding handler inserts them back.
            GenerateVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
            return;
        }

        /// <summary>
        /// handle BnProjectPlatform.VariableDescriptionAdding event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescriptionEventArgs"></param>
        private void BnProjectPlatformVariableDescriptionAddingForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            // Second half of the add pair: inserts the backed-up generated variables into the
            // description being added, if the backup file exists.
            RestoreVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
            return;
        }

        /// <summary>
        /// handle BnProjectPlatform.VariableDescriptionAdded event
        /// ultimete manager reset
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescriptionEventArgs"></param>
        private void VariableDescriptionAddedForPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            // Saves the current description and base configuration before the rebuild. The rebuild
            // then replaces the linked description and updates the existing wrapper in place.
            if (torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Adapter.Instance.LoadBNVConfigurations)
            {
                if (this.ultimateBusManagerWrapper != null)
                    this.Save();
                VariableDescriptionNewlyCreatedForPlatform(sender, variableDescriptionEventArgs);
            }
        }

        /// <summary>
        /// handle BnProjectPlatform.VariableDescriptionActivated event
        /// if the base vd name is null
        /// ultimate manager reset
        /// if the base vd name is not null
        /// delta import with existed configuration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescriptionEventArgs"></param>
        private void VariableDescriptionActivatedForPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            // Unlike the added handler, this tears the wrapper down completely. It goes offline,
            // saves, closes and disconnects, so the rebuild takes the create-and-load path. The
            // recorded online state is reapplied to the new wrapper afterwards.
            if (torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Adapter.Instance.LoadBNVConfigurations)
            {
                bool isOnline = false;

                if (ultimateBusManagerWrapper != null)
                {
                    isOnline = ultimateBusManagerWrapper.IsOnline();
                    ultimateBusManagerWrapper.SetOffline();
                    // Runs while the old linked description is still set, so the previous
                    // description is what gets saved.
                    this.Save();
                    ultimateBusManagerWrapper.CloseBaseConfiguration();
                    ultimateBusManagerWrapper.Disconnect();
                    ultimateBusManagerWrapper = null;
                }

                VariableDescriptionNewlyCreatedForPlatform(sender, variableDescriptionEventArgs);

                // If the new description is not found or its load fails, the wrapper stays null
                // and the recorded online state is lost.
                if (ultimateBusManagerWrapper != null)
                {
                    if (isOnline)
                        ultimateBusManagerWrapper.SetOnline();
                    else
                        ultimateBusManagerWrapper.SetOffline();
                }
            }
        }

        /// <summary>
        /// handle BnProjectPlatform.VariableDescriptionToBeReloaded event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescriptionEventArgs"></param>
        private void BnProjectPlatformVariableDescriptionToBeReloadedForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            // First half of the reload pair: exports generated variables before the reload
            // replaces the description.
            GenerateVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
            return;
        }

        /// <summary>
        /// handle BnProjectPlatform.VariableDescriptionReloading event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescriptionEventArgs"></param>
        private void BnProjectPlatformVariableDescriptionReloadingForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            // Second half of the reload pair: inserts the exported generated variables into the
            // description being reloaded.
            RestoreVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
            return;
        }

        /// <summary>
        /// handle BnProjectPlatform.VariableDescriptionReloaded event
        /// ultimete manager reset
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescriptionEventArgs"></param>
        private void VariableDescriptionReloadedForPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            // Calls the rebuild without saving first. An existing wrapper is therefore updated in
            // place, and the previous state is not written out.
            if (torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Adapter.Instance.LoadBNVConfigurations)
            {
                VariableDescriptionNewlyCreatedForPlatform(sender, variableDescriptionEventArgs);
            }
        }

        /// <summary>
        /// handle BnProjectPlatform.VariableDescriptionLoadedFor event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescriptionEventArgs"></param>
        private void VariableDescriptionLoadedForForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            // Like the activation handler, this always replaces an existing wrapper, but without
            // saving. It also only acts when the named description is found. If the lookup yields
            // null, any existing wrapper is left untouched.
            if (torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Adapter.Instance.LoadBNVConfigurations)
            {
                bool isOnline = false;

                BnFlexRayVariableDescription bnflexRayVariableDescription = null;

                bnflexRayVariableDescription = this.bnProjectPlatform.BnProject.BnFlexRayVariableDescriptions.Item(variableDescriptionEventArgs.variableDescription.Information.Name);

                if (bnflexRayVariableDescription != null)
                {
                    bnProjectPlatform.BnFlexRayLinkedVariableDescription = null;
                    bnProjectPlatform.BnFlexRayLinkedVariableDescription = new BnFlexRayLinkedVariableDescription(bnflexRayVariableDescription);

                    //First import the FlexRay configuration into the base configuration
                    if (ultimateBusManagerWrapper != null)
                    {
                        // Records the state of the old wrapper before closing it. For example, an
                        // online old wrapper gives isOnline true, so the new wrapper is set online
                        // after a successful load.
                        isOnline = ultimateBusManagerWrapper.IsOnline();
                        ultimateBusManagerWrapper.SetOffline();
                        ultimateBusManagerWrapper.CloseBaseConfiguration();
                        ultimateBusManagerWrapper.Disconnect();
                        ultimateBusManagerWrapper = null;
                    }

                    if (ultimateBusManagerWrapper == null)
                    {
                        ultimateBusManagerWrapper = new UltimateBusManagerWrapper(bnProjectPlatform);
                        ultimateBusManagerWrapper.Connect();

                        // With no previous wrapper, isOnline stays false, so a successful load
                        // leaves the new wrapper set offline.
                        if (ultimateBusManagerWrapper.LoadBaseFlexRayConfiguration(bnProjectPlatform.BnFlexRayLinkedVariableDescription.Configuration))
                        {
                            if (isOnline)
                                ultimateBusManagerWrapper.SetOnline();
                            else
                                ultimateBusManagerWrapper.SetOffline();
                        }
                        else
                        {
                            // A failed load leaves no wrapper, even when one existed before this
                            // event.
                            ultimateBusManagerWrapper.Disconnect();
                            ultimateBusManagerWrapper = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// create and write the delta variable description in the temporary directory
        /// </summary>
        /// <param name="variableDescription"></param>
        /// <param name="deviceName"></param>
        private void GenerateVariableDesciptionDeltaBackup(IVDVariableDescription variableDescription, string deviceName)
        {
            // Any exception from creating the converter, reading variables or exporting is caught
            // and ignored. The add or reload that raised the event then proceeds without a backup.
            try
            {
                if (Adapter.Instance.LoadBNVConfigurations)
                {
                    // Current-culture, case-insensitive match, so a deviceName of "fr1" matches a
                    // platform named "FR1".
                    if (this.bnProjectPlatform.Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The converter manager is a COM object, created from its class id on each
                        // call.
                        IVDConverterManager manager = (IVDConverterManager)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("EB57E5D9-C90B-4AFE-8FE7-39AEBDA9A822")));

                        // Export and restore share one fixed file name in the user's temp
                        // directory, so a second export before a restore overwrites the first.
                        // GetTempPath ends with a directory separator, which is why plain
                        // concatenation gives a valid path.
                        IVDImportExportOptions options = manager.GetConverterOptions(System.IO.Path.GetTempPath() + "BnExport.vxf", CMParserTypeConstants.cmptcExport, "");
                        VariablesClass variables = new VariablesClass();
                        foreach (IVDVariable variable in variableDescription.Variables)
                        {
                            // Case-sensitive exact comparison, so only variables whose description
                            // is exactly "generated Variable" are backed up.
                            if (variable.Description == "generated Variable")
                                variables.Add(variable);
                        }
                        // With no matching variables, no file is written by this call. Restore
                        // only acts when the file exists.
                        if (variables.Count > 0)
                            manager.Export(variables, System.IO.Path.GetTempPath() + "BnExport.vxf", options);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// reset and insert the delta variable descrition from a temporary directory
        /// </summary>
        /// <param name="variableDescription"></param>
        /// <param name="deviceName"></param>
        private void RestoreVariableDesciptionDeltaBackup(IVDVariableDescription variableDescription, string deviceName)
        {
            // Exceptions are caught and ignored here as well. If Insert throws, the delete below
            // is skipped and the backup file stays in the temp directory.
            try
            {
                if (Adapter.Instance.LoadBNVConfigurations)
                {
                    // Needs both a matching device name and an existing backup file. Otherwise the
                    // description is left unchanged.
                    if (this.bnProjectPlatform.Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase) && File.Exists(System.IO.Path.GetTempPath() + "BnExport.vxf"))
                    {
                        IVDConverterManager manager = (IVDConverterManager)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("EB57E5D9-C90B-4AFE-8FE7-39AEBDA9A822")));

                        IVDImportExportOptions importOptions = manager.GetConverterOptions(System.IO.Path.GetTempPath() + "BnExport.vxf", CMParserTypeConstants.cmptcInsert, "");
                        // Inserts only when the options object supports VXF insert options. It
                        // sets the fixed option value on that object before inserting.
                        if (importOptions != null && importOptions is IVDVXFInsertOptions)
                        {
                            (importOptions as IVDVXFInsertOptions).VXFInsertOptions = 208;
                            // The cast requires the concrete VariableDescription type. Any other
                            // implementation throws, and the exception is caught below.
                            manager.Insert((VariableDescription)variableDescription, System.IO.Path.GetTempPath() + "BnExport.vxf", importOptions);
                        }
                        // Deleted once the insert attempt finishes, even when the options were not
                        // of the insert type, so each backup is inserted at most once.
                        File.Delete(System.IO.Path.GetTempPath() + "BnExport.vxf");
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
