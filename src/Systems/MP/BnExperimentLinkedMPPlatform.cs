/*
 * Links a project measurement platform to a bus-manager wrapper and keeps the wrapper's base
 * configuration in step with the platform's variable descriptions. Connect subscribes handlers to
 * the platform's online, offline and variable-description events, and Disconnect removes the same
 * handlers, so calls must be paired and both must precede CleanUp. When a description is created,
 * added, activated, reloaded or loaded, the handlers find the project description of the same
 * name, wrap it as the platform's linked description and create, update or replace the wrapper.
 * Around adds and reloads, generated scalar variables are exported to a temporary file and
 * inserted back.
 */
using System;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.MP
{
    public class BnExperimentLinkedMPPlatform: Interfaces.IDeleteable, Interfaces.INameable
    {
        #region Private Fields

        /// <summary>
        /// Source of events, name, project and linked description; CleanUp sets it to null, so
        /// Connect, Disconnect and the description handlers must not run after CleanUp.
        /// </summary>
        private BnProjectMPPlatform bnProjectPlatform;
        /// <summary>
        /// Null until a description's configuration loads; it is set back to null whenever loading
        /// or updating fails or the wrapper is closed, so members test it for null before use.
        /// </summary>
        private UltimateBusManagerWrapper ultimateBusManagerWrapper;

        #endregion

        #region Public Functions

        /// <summary>
        /// Only stores the platform; no events are subscribed until Connect is called.
        /// </summary>
        public BnExperimentLinkedMPPlatform(BnProjectMPPlatform bnProjectPlatform)
        {
            this.bnProjectPlatform = bnProjectPlatform;
        }

        public string PlatformName
        {
            get
            {
                return bnProjectPlatform.PlatformName;
            }
        }

        /// <summary>
        /// Does nothing, so removing this object from a collection leaves the wrapper and event
        /// subscriptions in place until Disconnect and CleanUp are called.
        /// </summary>
        public void Delete()
        {
        }


        /// <summary>
        /// Uses the platform's name as the INameable key, which is what a BnGenericCollection would
        /// match on, ignoring case.
        /// </summary>
        public string Name
        {
            get
            {
                return bnProjectPlatform.Name;
            }
        }

        /// <summary>
        /// Performs no setup and always reports success.
        /// </summary>
        public bool Init()
        {
            return true;
        }
        /// <summary>
        /// Clears the platform's linked description, closes and disconnects the wrapper if one
        /// exists, then drops the platform reference; it does not unsubscribe events, so Disconnect
        /// has to be called first.
        /// </summary>
        public bool CleanUp()
        {
            bnProjectPlatform.BnMpLinkedVariableDescription = null;
            if (ultimateBusManagerWrapper != null)
            {
                ultimateBusManagerWrapper.CloseBaseConfiguration();
                ultimateBusManagerWrapper.Disconnect();
                ultimateBusManagerWrapper = null;
            }
            bnProjectPlatform = null;
            return true;
        }

        /// <summary>
        /// Subscribes nine variable-description handlers plus the online and offline handlers;
        /// calling it twice subscribes each handler twice, so every Connect needs exactly one
        /// matching Disconnect.
        /// </summary>
        public void Connect()
        {
            bnProjectPlatform.PlatformWentOffline += new EventHandler(PlatformWentOffline);
            bnProjectPlatform.PlatformWentOnline += new EventHandler(PlatformWentOnline);

            bnProjectPlatform.VariableDescriptionToBeReloadedForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionToBeReloadedForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionReloadingForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionReloadingForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionReloadedForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(VariableDescriptionReloadedForPlatform);
            bnProjectPlatform.VariableDescriptionActivatedForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(VariableDescriptionActivatedForPlatform);
            bnProjectPlatform.VariableDescriptionToBeAddedForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionToBeAddedForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionAddingForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionAddingForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionAddedForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(VariableDescriptionAddedForPlatform);
            bnProjectPlatform.VariableDescriptionNewlyCreatedForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(VariableDescriptionNewlyCreatedForPlatform);
            bnProjectPlatform.VariableDescriptionLoadedForForGlobalPlatform += new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(VariableDescriptionLoadedForForGlobalPlatform);
        }

        /// <summary>
        /// A newly built delegate removes the earlier subscription because delegate removal matches
        /// on target and method, so these lines undo exactly what Connect added.
        /// </summary>
        public void Disconnect()
        {
            bnProjectPlatform.PlatformWentOffline -= new EventHandler(PlatformWentOffline);
            bnProjectPlatform.PlatformWentOnline -= new EventHandler(PlatformWentOnline);

            bnProjectPlatform.VariableDescriptionToBeReloadedForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionToBeReloadedForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionReloadingForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionReloadingForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionReloadedForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(VariableDescriptionReloadedForPlatform);
            bnProjectPlatform.VariableDescriptionActivatedForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(VariableDescriptionActivatedForPlatform);
            bnProjectPlatform.VariableDescriptionToBeAddedForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionToBeAddedForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionAddingForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionAddingForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionAddedForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(VariableDescriptionAddedForPlatform);
            bnProjectPlatform.VariableDescriptionNewlyCreatedForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(VariableDescriptionNewlyCreatedForPlatform);
            bnProjectPlatform.VariableDescriptionLoadedForForGlobalPlatform -= new BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventHandler(VariableDescriptionLoadedForForGlobalPlatform);
        }

        /// <summary>
        /// Writes the linked description and then the wrapper's base configuration, and only when
        /// both exist; with no loaded wrapper nothing is saved.
        /// </summary>
        public void Save()
        {
            if (ultimateBusManagerWrapper != null && bnProjectPlatform.BnMpLinkedVariableDescription != null)
            {
                bnProjectPlatform.BnMpLinkedVariableDescription.Save();
                ultimateBusManagerWrapper.SaveBaseConfiguration();
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Forwards the platform state to the wrapper; state changes that arrive before any
        /// configuration loaded are ignored because the wrapper is still null.
        /// </summary>
        private void PlatformWentOffline(object sender, EventArgs e)
        {
            if (ultimateBusManagerWrapper != null)
                ultimateBusManagerWrapper.SetOffline();
        }

        private void PlatformWentOnline(object sender, EventArgs e)
        {
            if (ultimateBusManagerWrapper != null)
                ultimateBusManagerWrapper.SetOnline();
        }

        private void OnPlatformConnected(object sender, System.EventArgs e)
        {
            if (ultimateBusManagerWrapper != null)
                ultimateBusManagerWrapper.SetOnline();
        }

        private void OnPlatformDisconnected(object sender, System.EventArgs e)
        {
            if (ultimateBusManagerWrapper != null)
                ultimateBusManagerWrapper.SetOffline();
        }

        public void LoadGenericVariableDescriptionForPlatform()
        {
        }
        /// <summary>
        /// Looks up the project description whose name equals the event description's name; if
        /// there is none, nothing changes. Otherwise a new linked description replaces the
        /// platform's, and either a new wrapper is created, connected and loaded with its
        /// configuration, or the existing wrapper is updated with it. A false result from the load
        /// or the update disconnects the wrapper and leaves the field null, so the next event
        /// starts over with a fresh wrapper.
        /// </summary>
        void VariableDescriptionNewlyCreatedForPlatform(object sender, BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            if (Adapter.Instance.LoadBNVConfigurations)
            {
                BnMPVariableDescription bnMPVariableDescription = null;

                // If BN5 App VD created
                bnMPVariableDescription = bnProjectPlatform.BnProject.BnMpVariableDescriptions.Item(variableDescriptionEventArgs.variableDescription.Information.Name);
                if (bnMPVariableDescription != null)
                {
                    bnProjectPlatform.BnMpLinkedVariableDescription = null;
                    bnProjectPlatform.BnMpLinkedVariableDescription = new Systems.MP.BnMPLinkedVariableDescription(bnMPVariableDescription);
                    // A new wrapper is connected before LoadBaseConfiguration is called; the other
                    // branch reuses the already connected wrapper and only updates its
                    // configuration.
                    if (ultimateBusManagerWrapper == null)
                    {
                        ultimateBusManagerWrapper = new UltimateBusManagerWrapper(bnProjectPlatform);
                        ultimateBusManagerWrapper.Connect();
                        if (ultimateBusManagerWrapper.LoadBaseConfiguration(bnProjectPlatform.BnMpLinkedVariableDescription.Configuration))// If loading BNV to platform fails, reset the reference.
                        {
                        }
                        else
                        {
                            ultimateBusManagerWrapper.Disconnect();
                            ultimateBusManagerWrapper = null;
                        }
                    }
                    else
                    {
                        if (ultimateBusManagerWrapper.UpdateBaseConfiguration(bnProjectPlatform.BnMpLinkedVariableDescription.Configuration)) // If loading BNV to platform fails, reset the reference.
                        {
                        }
                        else
                        {
                            ultimateBusManagerWrapper.Disconnect();
                            ultimateBusManagerWrapper = null;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Pairs with the Adding handler below: this one writes the backup file, that one inserts
        /// it into the description and deletes the file.
        /// </summary>
        void BnProjectPlatformVariableDescriptionToBeAddedForGlobalPlatform(object sender, BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            GenerateVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
        }

        /// <summary>
        /// Inserts the backup written by the ToBeAdded handler into the event's description, when
        /// the device name matches this platform.
        /// </summary>
        void BnProjectPlatformVariableDescriptionAddingForGlobalPlatform(object sender, BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            RestoreVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
        }

        /// <summary>
        /// Saves the configuration the current wrapper still holds, then re-links through the
        /// created handler, which updates that same wrapper instead of building a new one.
        /// </summary>
        void VariableDescriptionAddedForPlatform(object sender, BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            if (Adapter.Instance.LoadBNVConfigurations)
            {
                if (ultimateBusManagerWrapper != null)
                {
                    Save();
                }
                VariableDescriptionNewlyCreatedForPlatform(sender, variableDescriptionEventArgs);
            }
        }

        /// <summary>
        /// Unlike the added case, an existing wrapper is saved, closed, disconnected and discarded
        /// first, so the created handler builds and loads a fresh wrapper; if no project
        /// description matches, the wrapper stays null after activation.
        /// </summary>
        void VariableDescriptionActivatedForPlatform(object sender, BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            if (Adapter.Instance.LoadBNVConfigurations)
            {
                if (ultimateBusManagerWrapper != null)
                {
                    Save();
                    ultimateBusManagerWrapper.CloseBaseConfiguration();
                    ultimateBusManagerWrapper.Disconnect();
                    ultimateBusManagerWrapper = null;
                }
                VariableDescriptionNewlyCreatedForPlatform(sender, variableDescriptionEventArgs);
            }
        }


        /// <summary>
        /// Writes the backup before a reload, to be inserted again by the Reloading handler below.
        /// </summary>
        void BnProjectPlatformVariableDescriptionToBeReloadedForGlobalPlatform(object sender, BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            GenerateVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
        }

        /// <summary>
        /// Inserts the backup from the ToBeReloaded handler into the event's description and
        /// removes the file.
        /// </summary>
        void BnProjectPlatformVariableDescriptionReloadingForGlobalPlatform(object sender, BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            RestoreVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
        }

        /// <summary>
        /// Does not save first; the created handler updates an existing wrapper in place or creates
        /// one when none exists.
        /// </summary>
        void VariableDescriptionReloadedForPlatform(object sender, BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            if (Adapter.Instance.LoadBNVConfigurations)
            {
                VariableDescriptionNewlyCreatedForPlatform(sender, variableDescriptionEventArgs);
            }
        }
        /// <summary>
        /// Works like the created handler, except that any existing wrapper is closed and
        /// disconnected without saving and a new one is then built, connected and loaded. If no
        /// project description matches the name, the old wrapper is left untouched.
        /// </summary>
        void VariableDescriptionLoadedForForGlobalPlatform(object sender, BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs variableDescriptionEventArgs) 
        {
            if (Adapter.Instance.LoadBNVConfigurations)
            {
                BnMPVariableDescription bnMPVariableDescription = null;

                // If BN5 App VD created
                bnMPVariableDescription = bnProjectPlatform.BnProject.BnMpVariableDescriptions.Item(variableDescriptionEventArgs.variableDescription.Information.Name);
                if (bnMPVariableDescription != null)
                {
                    bnProjectPlatform.BnMpLinkedVariableDescription = null;
                    bnProjectPlatform.BnMpLinkedVariableDescription = new Systems.MP.BnMPLinkedVariableDescription(bnMPVariableDescription);
                    if (ultimateBusManagerWrapper != null)
                    {
                        ultimateBusManagerWrapper.CloseBaseConfiguration();
                        ultimateBusManagerWrapper.Disconnect();
                        ultimateBusManagerWrapper = null;
                    }
                    
                    // Always true here, because the block above has just cleared the field.
                    if (ultimateBusManagerWrapper == null)
                    {
                        ultimateBusManagerWrapper = new UltimateBusManagerWrapper(bnProjectPlatform);
                        ultimateBusManagerWrapper.Connect();
                        
                        if (ultimateBusManagerWrapper.LoadBaseConfiguration(bnProjectPlatform.BnMpLinkedVariableDescription.Configuration))// If loading BNV to platform fails, reset the reference.
                        {
                        }
                        else
                        {
                            ultimateBusManagerWrapper.Disconnect();
                            ultimateBusManagerWrapper = null;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Acts only when loading is enabled and the event's device name equals this platform's
        /// name ignoring case. It collects the variables that are scalars and whose Description is
        /// exactly "BNV Generated", and exports them to BnExport.vxf in the temp folder. When none
        /// match, no file is written, so an earlier file from a failed restore is left as it was.
        /// Any exception is swallowed and the event goes on.
        /// </summary>
        private void GenerateVariableDesciptionDeltaBackup(torneTec.Common.BasicVarDesc.IVDVariableDescription variableDescription, string deviceName)
        {
            try
            {
                if (Adapter.Instance.LoadBNVConfigurations == true && bnProjectPlatform.Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Creates the converter manager through COM from its class ID and casts it to
                    // the concrete VDConverterManager type.
                    torneTec.Common.VDConverterManager.IVDConverterManager converterManager = (torneTec.Common.VDConverterManager.VDConverterManager)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("EB57E5D9-C90B-4AFE-8FE7-39AEBDA9A822")));
                    // Export options are requested for the same temp path that the restore step
                    // checks for and later deletes.
                    torneTec.Common.VDConverterManager.IVDImportExportOptions importExportOptions = converterManager.GetConverterOptions(System.IO.Path.GetTempPath() + "BnExport.vxf", torneTec.Common.VDConverterManager.CMParserTypeConstants.cmptcExport, "");
                    torneTec.Common.BasicVarDesc.VariablesClass variablesToExport = new torneTec.Common.BasicVarDesc.VariablesClass();
                    foreach (torneTec.Common.BasicVarDesc.IVDVariable variable in variableDescription.Variables)
                    {
                        // The description text is compared exactly, so other casing or extra
                        // spaces exclude a variable; tagged variables that are not scalars are
                        // skipped as well.
                        if (variable.Description == "BNV Generated" && variable is torneTec.Common.BasicVarDesc.IVDScalar)
                        {
                            variablesToExport.Add(variable);
                        }
                    }
                    if (variablesToExport.Count > 0) // only export if we have BNV generated variables on the platform
                    {
                        converterManager.Export(variablesToExport, System.IO.Path.GetTempPath() + "BnExport.vxf", importExportOptions);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Uses the same flag and device-name checks as the backup. When the temp file exists,
        /// insert options are fetched, and only when they are VXF insert options is the file
        /// inserted into the event's description. The file is then deleted whether or not the
        /// insert ran, so one backup is restored at most once. Exceptions are swallowed, and one
        /// thrown before the delete leaves the file for a later restore.
        /// </summary>
        private void RestoreVariableDesciptionDeltaBackup(torneTec.Common.BasicVarDesc.IVDVariableDescription variableDescription, string deviceName)
        {
            try
            {
                if (Adapter.Instance.LoadBNVConfigurations == true && bnProjectPlatform.Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
                {
                    // check that we have a backup file
                    if (System.IO.File.Exists(System.IO.Path.GetTempPath() + "BnExport.vxf") == true)
                    {
                        torneTec.Common.VDConverterManager.IVDConverterManager converterManager = (torneTec.Common.VDConverterManager.VDConverterManager)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("EB57E5D9-C90B-4AFE-8FE7-39AEBDA9A822")));
                        torneTec.Common.VDConverterManager.IVDImportExportOptions importExportOptions = converterManager.GetConverterOptions(System.IO.Path.GetTempPath() + "BnExport.vxf", torneTec.Common.VDConverterManager.CMParserTypeConstants.cmptcInsert, "");
                        if (importExportOptions != null && importExportOptions is torneTec.Common.VXFConverter.IVDVXFInsertOptions)
                        {
                            //Force importing with variable replacing
                            (importExportOptions as torneTec.Common.VXFConverter.IVDVXFInsertOptions).VXFInsertOptions = 208; 
                            // The description is cast to the concrete VariableDescription class;
                            // if the cast or the insert throws, the catch below absorbs it and the
                            // delete is skipped.
                            converterManager.Insert((Common.BasicVarDesc.VariableDescription)variableDescription, System.IO.Path.GetTempPath() + "BnExport.vxf", importExportOptions);
                        }
                        System.IO.File.Delete(System.IO.Path.GetTempPath() + "BnExport.vxf");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }

}
