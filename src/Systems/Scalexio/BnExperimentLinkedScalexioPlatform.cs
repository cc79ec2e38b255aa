/*
 * Keeps an experiment in step with a project Scalexio platform by listening to that platform's
 * online/offline and variable-description events between Connect and Disconnect. When a
 * description is created, added, activated, reloaded or loaded and
 * Adapter.Instance.LoadBNVConfigurations is set, the matching BN variable description is wrapped
 * in a BnScalexioLinkedVariableDescription stored on the project platform. Its Configuration is
 * then loaded into, or updated in, an UltimateBusManagerWrapper. Around adds and reloads, scalar
 * variables marked "BNV Generated" are exported to a temp VXF file and inserted back afterwards.
 * The wrapper field is the shared state: null means no base configuration is open.
 */
using System;
using System.IO;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.SP;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.MessageHandler;
using torneTec.Common.VDConverterManager;
using VariableDescription = torneTec.Common.BasicVarDesc.VariableDescription;
using VDVariableDescription = torneTec.Common.BasicVarDesc.VDVariableDescriptionTypeConstants;
using VDScalar = torneTec.Common.BasicVarDesc.IVDScalar;
using VDVariable = torneTec.Common.BasicVarDesc.IVDVariable;
using VDVariables = torneTec.Common.BasicVarDesc.IVDVariables;
using VDVXFInsertOptions = torneTec.Common.VXFConverter.IVDVXFInsertOptions;
using VDBnVariableDescription = torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.SP.IBnVariableDescription;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.Scalexio
{
    public class BnExperimentLinkedScalexioPlatform: IDeleteable, INameable
    {
        /// <summary>
        /// Source of names, events and the BN project; CleanUp sets it to null, so Connect,
        /// Disconnect, Name, PlatformName and the event handlers must not run afterwards or they
        /// throw NullReferenceException.
        /// </summary>
        private BnProjectScalexioPlatform bnProjectPlatform;
        /// <summary>
        /// Created lazily by the variable-description handlers, never by Init; set back to null
        /// whenever loading or updating a base configuration fails or the configuration is closed,
        /// which is why every use checks it for null first.
        /// </summary>
        private UltimateBusManagerWrapper ultimateBusManagerWrapper;

        public BnExperimentLinkedScalexioPlatform(BnProjectScalexioPlatform bnProjectPlatform)
        {
            this.bnProjectPlatform = bnProjectPlatform;
        }

        public string PlatformName
        {
            get { return bnProjectPlatform.PlatformName; }
        }

        public void Delete()
        {
        }

        public String Name
        {
            get { return bnProjectPlatform.Name; }
        }

        /// <summary>
        /// Succeeds without doing anything; the wrapper only appears once a variable-description
        /// event arrives.
        /// </summary>
        public Boolean Init()
        {
            return true;
        }

        /// <summary>
        /// Teardown order matters: the linked description is cleared, the base configuration is
        /// closed before the wrapper disconnects, then both references are dropped. Nothing is
        /// saved here, so call Save first to keep changes, and call Disconnect before CleanUp
        /// because Disconnect dereferences bnProjectPlatform.
        /// </summary>
        public Boolean CleanUp()
        {
            bnProjectPlatform.BnScalexioLinkedVariableDescription = null;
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
        /// Each call adds another subscription, so calling Connect twice without Disconnect runs
        /// every handler twice per event; pair it with exactly one Disconnect.
        /// </summary>
        public void Connect()
        {
            bnProjectPlatform.PlatformWentOffline += new EventHandler(PlatformWentOffline);
            bnProjectPlatform.PlatformWentOnline += new EventHandler(PlatformWentOnline);
            bnProjectPlatform.VariableDescriptionToBeReloadedForGlobalPlatform +=
                BnProjectPlatformVariableDescriptionToBeReloadedForGlobalPlatform;
            bnProjectPlatform.VariableDescriptionReloadingForGlobalPlatform +=
                BnProjectPlatformVariableDescriptionReloadingForGlobalPlatform;
            bnProjectPlatform.VariableDescriptionReloadedForGlobalPlatform +=
                VariableDescriptionReloadedForPlatform;
            bnProjectPlatform.VariableDescriptionActivatedForGlobalPlatform +=
                VariableDescriptionActivatedForPlatform;
            bnProjectPlatform.VariableDescriptionToBeAddedForGlobalPlatform +=
                BnProjectPlatformVariableDescriptionToBeAddedForGlobalPlatform;
            bnProjectPlatform.VariableDescriptionAddingForGlobalPlatform +=
                BnProjectPlatformVariableDescriptionAddingForGlobalPlatform;
            bnProjectPlatform.VariableDescriptionAddedForGlobalPlatform +=
                VariableDescriptionAddedForPlatform;
            bnProjectPlatform.VariableDescriptionNewlyCreatedForGlobalPlatform +=
                VariableDescriptionNewlyCreatedForPlatform;
            bnProjectPlatform.VariableDescriptionLoadedForForGlobalPlatform +=
                VariableDescriptionLoadedForForGlobalPlatform;
        }

        /// <summary>
        /// Unsubscribing with new EventHandler instances works because delegates compare equal by
        /// target and method; this list must stay in step with Connect or a handler keeps this
        /// object alive and running.
        /// </summary>
        public void Disconnect()
        {
            bnProjectPlatform.PlatformWentOffline -= new EventHandler(PlatformWentOffline);
            bnProjectPlatform.PlatformWentOnline -= new EventHandler(PlatformWentOnline);
            bnProjectPlatform.VariableDescriptionToBeReloadedForGlobalPlatform -=
                BnProjectPlatformVariableDescriptionToBeReloadedForGlobalPlatform;
            bnProjectPlatform.VariableDescriptionReloadingForGlobalPlatform -=
                BnProjectPlatformVariableDescriptionReloadingForGlobalPlatform;
            bnProjectPlatform.VariableDescriptionReloadedForGlobalPlatform -=
                VariableDescriptionReloadedForPlatform;
            bnProjectPlatform.VariableDescriptionActivatedForGlobalPlatform -=
                VariableDescriptionActivatedForPlatform;
            bnProjectPlatform.VariableDescriptionToBeAddedForGlobalPlatform -=
                BnProjectPlatformVariableDescriptionToBeAddedForGlobalPlatform;
            bnProjectPlatform.VariableDescriptionAddingForGlobalPlatform -=
                BnProjectPlatformVariableDescriptionAddingForGlobalPlatform;
            bnProjectPlatform.VariableDescriptionAddedForGlobalPlatform -=
                VariableDescriptionAddedForPlatform;
            bnProjectPlatform.VariableDescriptionNewlyCreatedForGlobalPlatform -=
                VariableDescriptionNewlyCreatedForPlatform;
            bnProjectPlatform.VariableDescriptionLoadedForForGlobalPlatform -=
                VariableDescriptionLoadedForForGlobalPlatform;
        }

        /// <summary>
        /// Does nothing unless both a wrapper and a linked description exist; the linked
        /// description is saved before the wrapper's base configuration.
        /// </summary>
        public void Save()
        {
            if (this.ultimateBusManagerWrapper != null && bnProjectPlatform.BnScalexioLinkedVariableDescription != null)
            {
                this.bnProjectPlatform.BnScalexioLinkedVariableDescription.Save();
                this.ultimateBusManagerWrapper.SaveBaseConfiguration();
            }
        }

        /// <summary>
        /// Mirrors the platform's offline state into the wrapper; ignored while no base
        /// configuration is open.
        /// </summary>
        private void PlatformWentOffline(object sender, EventArgs e)
        {
            if (ultimateBusManagerWrapper != null)
            {
                ultimateBusManagerWrapper.SetOffline();
            }
        }

        /// <summary>
        /// Counterpart of PlatformWentOffline for the online state.
        /// </summary>
        private void PlatformWentOnline(object sender, EventArgs e)
        {
            if (ultimateBusManagerWrapper != null)
            {
                ultimateBusManagerWrapper.SetOnline();
            }
        }

        private void OnPlatformConnected(object sender, EventArgs e)
        {
            if (ultimateBusManagerWrapper != null)
            {
                ultimateBusManagerWrapper.SetOnline();
            }
        }

        private void OnPlatformDisconnected(object sender, EventArgs e)
        {
            if (ultimateBusManagerWrapper != null)
            {
                ultimateBusManagerWrapper.SetOffline();
            }
        }

        public void LoadGenericVariableDescriptionForPlatform()
        {
        }

        /// <summary>
        /// Shared rebuild step for the created, added, activated and reloaded paths. The BN
        /// description is looked up by name in BnSpVariableDescriptions or BnMpVariableDescriptions
        /// depending on the description type; any other type, or a lookup returning null, leaves it
        /// null and nothing changes. Otherwise the linked description is replaced, and an existing
        /// wrapper gets UpdateBaseConfiguration while a missing one is created, connected and given
        /// LoadBaseConfiguration.
        /// </summary>
        private void VariableDescriptionNewlyCreatedForPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            if (Adapter.Instance.LoadBNVConfigurations)
            {
                VDBnVariableDescription bnVariableDescription = null;
                if (variableDescriptionEventArgs.variableDescription.Information.Type == VDVariableDescription.vdtModelPartVariableDescription)
                    bnVariableDescription = bnProjectPlatform.BnProject.BnSpVariableDescriptions.Item(variableDescriptionEventArgs.variableDescription.Information.Name);
                else if (variableDescriptionEventArgs.variableDescription.Information.Type == VDVariableDescription.vdtSupportPackageVariableDescription)
                    bnVariableDescription = bnProjectPlatform.BnProject.BnMpVariableDescriptions.Item(variableDescriptionEventArgs.variableDescription.Information.Name);
                if (bnVariableDescription != null)
                {
                    bnProjectPlatform.BnScalexioLinkedVariableDescription = null;
                    bnProjectPlatform.BnScalexioLinkedVariableDescription = new BnScalexioLinkedVariableDescription(bnVariableDescription);
                    // No wrapper yet: build and connect one; if loading fails it is disconnected
                    // and dropped, so the next event starts over.
                    if (ultimateBusManagerWrapper == null)
                    {
                        ultimateBusManagerWrapper = new UltimateBusManagerWrapper(bnProjectPlatform);
                        ultimateBusManagerWrapper.Connect();
                        if(!ultimateBusManagerWrapper.LoadBaseConfiguration(bnProjectPlatform.BnScalexioLinkedVariableDescription.Configuration))
                        {
                            ultimateBusManagerWrapper.Disconnect();
                            ultimateBusManagerWrapper = null;
                        }
                    }
                    else
                    {
                        // An update failure disconnects and drops the wrapper without
                        // CloseBaseConfiguration; the next event then creates a fresh one.
                        if (!ultimateBusManagerWrapper.UpdateBaseConfiguration(bnProjectPlatform.BnScalexioLinkedVariableDescription.Configuration))
                        {
                            ultimateBusManagerWrapper.Disconnect();
                            ultimateBusManagerWrapper = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Backs up generated variables before the add; RestoreVariableDesciptionDeltaBackup in the
        /// Adding handler reads the same temp file, so this must fire first for anything to be
        /// restored.
        /// </summary>
        private void BnProjectPlatformVariableDescriptionToBeAddedForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            GenerateVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
        }

        private void BnProjectPlatformVariableDescriptionAddingForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            RestoreVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
        }

        /// <summary>
        /// Saves the open configuration, then rebuilds while keeping the wrapper, so the rebuild
        /// takes the update path.
        /// </summary>
        private void VariableDescriptionAddedForPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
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
        /// Unlike the add path, the wrapper is saved, closed and discarded first, so the rebuild
        /// always creates a new wrapper and loads the configuration from scratch.
        /// </summary>
        private void VariableDescriptionActivatedForPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            if (Adapter.Instance.LoadBNVConfigurations)
            {
                if (this.ultimateBusManagerWrapper != null)
                {
                    this.Save();
                    this.ultimateBusManagerWrapper.CloseBaseConfiguration();
                    ultimateBusManagerWrapper.Disconnect();
                    ultimateBusManagerWrapper = null;
                }
                VariableDescriptionNewlyCreatedForPlatform(sender, variableDescriptionEventArgs);
            }
        }

        /// <summary>
        /// Same backup/restore pairing as for adds, keyed to the reload events.
        /// </summary>
        private void BnProjectPlatformVariableDescriptionToBeReloadedForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            GenerateVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
        }

        private void BnProjectPlatformVariableDescriptionReloadingForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            RestoreVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
        }

        /// <summary>
        /// Rebuilds without saving first; with an open wrapper this updates its configuration in
        /// place.
        /// </summary>
        private void VariableDescriptionReloadedForPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            if (Adapter.Instance.LoadBNVConfigurations)
            {
                VariableDescriptionNewlyCreatedForPlatform(sender, variableDescriptionEventArgs);
            }
        }

        /// <summary>
        /// Same lookup and linked-description replacement as
        /// VariableDescriptionNewlyCreatedForPlatform, but any open wrapper is closed and discarded
        /// without saving, so a load always starts a fresh wrapper with LoadBaseConfiguration.
        /// </summary>
        private void VariableDescriptionLoadedForForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            if (Adapter.Instance.LoadBNVConfigurations)
            {
                VDBnVariableDescription bnVariableDescription = null;
                if (variableDescriptionEventArgs.variableDescription.Information.Type == VDVariableDescription.vdtModelPartVariableDescription)
                    bnVariableDescription = bnProjectPlatform.BnProject.BnSpVariableDescriptions.Item(variableDescriptionEventArgs.variableDescription.Information.Name);
                else if (variableDescriptionEventArgs.variableDescription.Information.Type == VDVariableDescription.vdtSupportPackageVariableDescription)
                    bnVariableDescription = bnProjectPlatform.BnProject.BnMpVariableDescriptions.Item(variableDescriptionEventArgs.variableDescription.Information.Name);
                if (bnVariableDescription != null)
                {
                    bnProjectPlatform.BnScalexioLinkedVariableDescription = null;

                    this.bnProjectPlatform.BnScalexioLinkedVariableDescription =
                       new BnScalexioLinkedVariableDescription(bnVariableDescription);
                    if (ultimateBusManagerWrapper != null)
                    {
                        ultimateBusManagerWrapper.CloseBaseConfiguration();
                        ultimateBusManagerWrapper.Disconnect();
                        ultimateBusManagerWrapper = null;
                    }
                    // Always true here, since the block above clears any existing wrapper.
                    if (ultimateBusManagerWrapper == null)
                    {
                        ultimateBusManagerWrapper = new UltimateBusManagerWrapper(bnProjectPlatform);
                        ultimateBusManagerWrapper.Connect();
                        if (!ultimateBusManagerWrapper.LoadBaseConfiguration(bnProjectPlatform.BnScalexioLinkedVariableDescription.Configuration))
                        {
                            ultimateBusManagerWrapper.Disconnect();
                            ultimateBusManagerWrapper = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only when the flag is set and the event's device name matches this platform's Name,
        /// ignoring case under the current culture. Scalar variables whose Description is exactly
        /// "BNV Generated" are exported to BnExport.vxf in the temp directory; with no matches
        /// nothing is written and an older file there is left as is. Any exception is swallowed, so
        /// a failed backup is silent.
        /// </summary>
        private void GenerateVariableDesciptionDeltaBackup(IVDVariableDescription variableDescription, String deviceName)
        {
            try
            {
                if (Adapter.Instance.LoadBNVConfigurations && bnProjectPlatform.Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
                {
                    IVDConverterManager converterManager;
                    converterManager = new VDConverterManager();
                    // Path.GetTempPath ends with a separator, so plain concatenation yields a file
                    // directly in the temp folder; the restore uses the same path.
                    IVDImportExportOptions converterOptions = converterManager.GetConverterOptions(@Path.GetTempPath() + "BnExport.vxf", CMParserTypeConstants.cmptcExport, "");
                    VariablesClass variablesClass = new VariablesClass();
                    foreach (VDVariable variable in (VDVariables)variableDescription.Variables)
                    {
                        if (variable.Description == @"BNV Generated" && variable is VDScalar)
                        {
                            variablesClass.Add(variable);
                        }
                    }
                    if (variablesClass.Count > 0)
                    {
                        converterManager.Export(variablesClass, @Path.GetTempPath() + "BnExport.vxf", converterOptions);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Inserts the backed-up variables into the given description when the flag is set, the
        /// device name matches and the temp file exists. Insertion happens only if the converter
        /// returns VXF insert options; the file is deleted afterwards either way, so a backup is
        /// applied at most once. If Insert throws, the delete is skipped and the file stays for the
        /// next restore, since exceptions are swallowed.
        /// </summary>
        private void RestoreVariableDesciptionDeltaBackup(IVDVariableDescription variableDescription, String deviceName)
        {
            try
            {
                if (Adapter.Instance.LoadBNVConfigurations && bnProjectPlatform.Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase) && File.Exists(@Path.GetTempPath() + "BnExport.vxf"))
                {
                    IVDConverterManager converterManager;
                    converterManager = new VDConverterManager();
                    IVDImportExportOptions converterOptions = converterManager.GetConverterOptions(@Path.GetTempPath() + "BnExport.vxf", CMParserTypeConstants.cmptcInsert, "");
                    if (converterOptions != null)
                    {
                        if (converterOptions is VDVXFInsertOptions)
                        {
                            (converterOptions as VDVXFInsertOptions).VXFInsertOptions = 16 + 64 + 128;
                            converterManager.Insert((VariableDescription)variableDescription, @Path.GetTempPath() + "BnExport.vxf", converterOptions);
                        }
                    }
                    File.Delete(@Path.GetTempPath() + "BnExport.vxf");
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
