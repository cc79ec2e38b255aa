using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using System;
using System.IO;
using System.Runtime.InteropServices;

using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Types;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.VDConverterManager;
using torneTec.Common.VXFConverter;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.SP
{
	/// <summary>
	/// Links one project platform to a bus configuration wrapper. The wrapper exists only while a
	/// configuration is loaded, and every handler checks it for null before use.
	/// </summary>
	public class BnExperimentLinkedSPPlatform : IDeleteable, INameable
	{
		private BnProjectSPPlatform bnProjectPlatform;
        private UltimateBusManagerWrapper ultimateBusManagerWrapper = null;

		public BnExperimentLinkedSPPlatform(BnProjectSPPlatform bnProjectPlatform)
		{
			this.bnProjectPlatform = bnProjectPlatform;
		}

        /// <summary>
        /// Gets the DVPlatform name.
        /// </summary>
        /// <value>The DVPlatform name.</value>
		public string PlatformName
		{
			get
			{
				return bnProjectPlatform.PlatformName;
			}
		}

        /// <summary>
        /// Deletes this instance.
        /// </summary>
		public void Delete() { }
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
		public string Name
		{
			get
			{
				return bnProjectPlatform.Name;
			}
		}

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <returns></returns>
        public bool Init()
        {
            return true;
        }

        /// <summary>
        /// Cleans up this instance.
        /// </summary>
        /// <returns></returns>
        public bool CleanUp()
        {
            // The linked description is cleared first so the project platform does not keep a
            // configuration this instance is about to close.
            bnProjectPlatform.BnSpLinkedVariableDescription = null;

            if (ultimateBusManagerWrapper != null)
            {
                // The base configuration is closed before disconnecting, the same order used when
                // the active description changes.
                ultimateBusManagerWrapper.CloseBaseConfiguration();
                ultimateBusManagerWrapper.Disconnect();
                ultimateBusManagerWrapper = null;
            }
            // After this the instance cannot be used again. Any later handler or Save call would
            // dereference a null platform.
            bnProjectPlatform = null;

            return true;
        }

        /// <summary>
        /// Connects this instance.
        /// </summary>
        public void Connect()
        {
            // Every handler subscribed here must be removed in Disconnect. Otherwise the project
            // platform keeps this instance alive and calls handlers after CleanUp.
            bnProjectPlatform.PlatformWentOffline += new EventHandler(PlatformWentOffline);
            bnProjectPlatform.PlatformWentOnline += new EventHandler(PlatformWentOnline);
            bnProjectPlatform.PlatformGoingOffline += new EventHandler(bnProjectPlatform_PlatformGoingOffline);
            bnProjectPlatform.VariableDescriptionToBeReloadedForGlobalPlatform += new VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionToBeReloadedForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionReloadingForGlobalPlatform += new VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionReloadingForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionReloadedForGlobalPlatform += new VariableDescriptionEventHandler(VariableDescriptionReloadedForPlatform);
            bnProjectPlatform.VariableDescriptionActivatedForGlobalPlatform += new VariableDescriptionEventHandler(VariableDescriptionActivatedForPlatform);
            bnProjectPlatform.VariableDescriptionToBeAddedForGlobalPlatform += new VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionToBeAddedForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionAddingForGlobalPlatform += new VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionAddingForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionAddedForGlobalPlatform += new VariableDescriptionEventHandler(VariableDescriptionAddedForPlatform);
            bnProjectPlatform.VariableDescriptionNewlyCreatedForGlobalPlatform += new VariableDescriptionEventHandler(VariableDescriptionNewlyCreatedForPlatform);
            bnProjectPlatform.VariableDescriptionLoadedForForGlobalPlatform += new VariableDescriptionEventHandler(VariableDescriptionLoadedForForGlobalPlatform);
        }

        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        public void Disconnect()
        {
            bnProjectPlatform.PlatformWentOffline -= PlatformWentOffline;
            bnProjectPlatform.PlatformWentOnline -= PlatformWentOnline;
			// Removing a newly created delegate still detaches the handler, because delegates
			// compare equal by target and method.
			bnProjectPlatform.PlatformGoingOffline -= new EventHandler(bnProjectPlatform_PlatformGoingOffline);
			bnProjectPlatform.VariableDescriptionToBeReloadedForGlobalPlatform -= new VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionToBeReloadedForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionReloadingForGlobalPlatform -= new VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionReloadingForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionReloadedForGlobalPlatform -= new VariableDescriptionEventHandler(VariableDescriptionReloadedForPlatform);
            bnProjectPlatform.VariableDescriptionActivatedForGlobalPlatform -= new VariableDescriptionEventHandler(VariableDescriptionActivatedForPlatform);
            bnProjectPlatform.VariableDescriptionToBeAddedForGlobalPlatform -= new VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionToBeAddedForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionAddingForGlobalPlatform -= new VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionAddingForGlobalPlatform);
            bnProjectPlatform.VariableDescriptionAddedForGlobalPlatform -= new VariableDescriptionEventHandler(VariableDescriptionAddedForPlatform);
            bnProjectPlatform.VariableDescriptionNewlyCreatedForGlobalPlatform -= new VariableDescriptionEventHandler(VariableDescriptionNewlyCreatedForPlatform);
            bnProjectPlatform.VariableDescriptionLoadedForForGlobalPlatform -= new VariableDescriptionEventHandler(VariableDescriptionLoadedForForGlobalPlatform);
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public void Save()
        {
            // Saving needs both a loaded wrapper and a linked description. If either is missing,
            // nothing is written.
            if (ultimateBusManagerWrapper != null && bnProjectPlatform.BnSpLinkedVariableDescription != null)
            {
                // The variable description is saved before the bus configuration that is built
                // from it.
                bnProjectPlatform.BnSpLinkedVariableDescription.Save();
                ultimateBusManagerWrapper.SaveBaseConfiguration();
            }
        }

        /// <summary>
        /// Occurs, when platform switched from online to offline
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void PlatformWentOffline(object sender, EventArgs e)
        {
            if (ultimateBusManagerWrapper != null)
            {
                ultimateBusManagerWrapper.SetOffline();
            }
        }

        /// <summary>
        /// Occurs, when platform switched to online mode.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void PlatformWentOnline(object sender, EventArgs e)
        {
            if (ultimateBusManagerWrapper != null)
            {
                ultimateBusManagerWrapper.SetOnline();
            }
        }

        /// <summary>
        /// Occurs when platform going offline.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void bnProjectPlatform_PlatformGoingOffline(object sender, System.EventArgs e)
        {
            if (ultimateBusManagerWrapper != null)
            {
                ultimateBusManagerWrapper.GoingOffline();
            }
        }

        /// <summary>
        /// Occurs when platform is connected
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnPlatformConnected(object sender, EventArgs e)
        {
            if (ultimateBusManagerWrapper != null)
            {
                ultimateBusManagerWrapper.SetOnline();
            }
        }

        /// <summary>
        /// Occurs when platform is disconnected
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnPlatformDisconnected(object sender, EventArgs e)
        {
            if (ultimateBusManagerWrapper != null)
            {
                ultimateBusManagerWrapper.SetOffline();
            }
        }

        /// <summary>
        /// Creates a generic variable description
        /// </summary>
        public void LoadGenericVariableDescriptionForPlatform()
        {

        }

        /// <summary>
        /// Occurs when a new variable description is newly created for activated platform.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="variableDescriptionEventArgs">The <see cref="torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs"/> instance containing the event data.</param>
        private void VariableDescriptionNewlyCreatedForPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            // Nothing is linked when bus configurations are not to be loaded. The same flag gates
            // every handler that creates or replaces the wrapper.
            if (Adapter.Instance.LoadBNVConfigurations)
            {
                BnSPVariableDescription bnSPVariableDescription = null;

                // The project description is looked up by the event's description name. If no
                // entry matches, the current link and wrapper stay as they are.
                bnSPVariableDescription = bnProjectPlatform.BnProject.BnSpVariableDescriptions.Item(variableDescriptionEventArgs.variableDescription.Information.Name);

                if (bnSPVariableDescription != null)
                {
                    bnProjectPlatform.BnSpLinkedVariableDescription = null;
                    // The new link is set before the wrapper reads its Configuration, so loading
                    // or updating always uses the new description.
                    bnProjectPlatform.BnSpLinkedVariableDescription = new BnSPLinkedVariableDescription(bnSPVariableDescription);

                    if (ultimateBusManagerWrapper == null)
                    {
                        // A wrapper is created only when none exists. An existing wrapper is
                        // updated in place instead.
                        ultimateBusManagerWrapper = new UltimateBusManagerWrapper(bnProjectPlatform);
                        ultimateBusManagerWrapper.Connect();
                        // If loading fails, the wrapper is disconnected and dropped, so the null
                        // check in the other handlers still means "no usable configuration".
                        if (!ultimateBusManagerWrapper.LoadBaseConfiguration(bnProjectPlatform.BnSpLinkedVariableDescription.Configuration))
                        {
                            ultimateBusManagerWrapper.Disconnect();
                            ultimateBusManagerWrapper = null;
                        }
                    } //if
                    else
                    {
                        // If the update fails, the wrapper is discarded in the same way as a
                        // failed load.
                        if (!ultimateBusManagerWrapper.UpdateBaseConfiguration(bnProjectPlatform.BnSpLinkedVariableDescription.Configuration))
                        {
                            ultimateBusManagerWrapper.Disconnect();
                            ultimateBusManagerWrapper = null;
                        }
                    } //else
                } //if
            } //if
        }

        /// <summary>
        /// Occurs when project platform variable description to be added for global platform.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="variableDescriptionEventArgs">The <see cref="torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs"/> instance containing the event data.</param>
        void BnProjectPlatformVariableDescriptionToBeAddedForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            // Runs before a description is added. It exports the tool-generated variables so the
            // later Adding step can insert them again.
            GenerateVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
        }

        /// <summary>
        /// Occurs when Bus Navigator variable description adding for global platform.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="variableDescriptionEventArgs">The <see cref="torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs"/> instance containing the event data.</param>
        void BnProjectPlatformVariableDescriptionAddingForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            // The second half of the backup pair. It inserts the exported variables into the
            // description being added.
            RestoreVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
        }

        /// <summary>
        /// Occurs when variable description added for platform.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="variableDescriptionEventArgs">The <see cref="torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs"/> instance containing the event data.</param>
        void VariableDescriptionAddedForPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            if (Adapter.Instance.LoadBNVConfigurations)
            {
                if (ultimateBusManagerWrapper != null)
                {
                    // Unsaved bus changes are written before the new description replaces the
                    // link.
                    Save();
                }

                VariableDescriptionNewlyCreatedForPlatform(sender, variableDescriptionEventArgs);
            }
        }

        /// <summary>
        /// Occurs when variable description activated for platform.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="variableDescriptionEventArgs">The <see cref="torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs"/> instance containing the event data.</param>
        void VariableDescriptionActivatedForPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            if (Adapter.Instance.LoadBNVConfigurations)
            {
                if (ultimateBusManagerWrapper != null)
                {
                    // Unlike the Added path, the old configuration is saved, closed and
                    // disconnected. This forces a fresh load for the activated description.
                    Save();
                    ultimateBusManagerWrapper.CloseBaseConfiguration();
                    ultimateBusManagerWrapper.Disconnect();
                    ultimateBusManagerWrapper = null;
                }

                VariableDescriptionNewlyCreatedForPlatform(sender, variableDescriptionEventArgs);
            }
        }

        /// <summary>
        /// Occurs when bus configuration to be reloaded for platform.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="variableDescriptionEventArgs">The <see cref="torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs"/> instance containing the event data.</param>
        void BnProjectPlatformVariableDescriptionToBeReloadedForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            // Same backup as for adding, taken before the reload discards the current variables.
            GenerateVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
        }

        /// <summary>
        /// Occurs when project platform variable description reloading for global platform.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="variableDescriptionEventArgs">The <see cref="torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs"/> instance containing the event data.</param>
        void BnProjectPlatformVariableDescriptionReloadingForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            RestoreVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
        }

        /// <summary>
        /// Occurs when variable description reloaded for platform.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="variableDescriptionEventArgs">The <see cref="torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs"/> instance containing the event data.</param>
        void VariableDescriptionReloadedForPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            if (Adapter.Instance.LoadBNVConfigurations)
            {
                // A reload reuses the existing wrapper and updates it instead of recreating it.
                VariableDescriptionNewlyCreatedForPlatform(sender, variableDescriptionEventArgs);
            }
        }

        /// <summary>
        /// Occurs when variable description loaded for platform.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="variableDescriptionEventArgs">The <see cref="torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs"/> instance containing the event data.</param>
        void VariableDescriptionLoadedForForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
        {
            if (Adapter.Instance.LoadBNVConfigurations)
            {
                BnSPVariableDescription bnSPVariableDescription = null;
                
                bnSPVariableDescription = bnProjectPlatform.BnProject.BnSpVariableDescriptions.Item(variableDescriptionEventArgs.variableDescription.Information.Name);

                if (bnSPVariableDescription != null)
                {
                    bnProjectPlatform.BnSpLinkedVariableDescription = null;
                    bnProjectPlatform.BnSpLinkedVariableDescription = new BnSPLinkedVariableDescription(bnSPVariableDescription);

                    // On load, any existing configuration is always closed without saving, and a
                    // new wrapper is built.
                    if (ultimateBusManagerWrapper != null)
                    {
                        ultimateBusManagerWrapper.CloseBaseConfiguration();
                        ultimateBusManagerWrapper.Disconnect();
                        ultimateBusManagerWrapper = null;
                    }

                    if (ultimateBusManagerWrapper == null)
                    {
                        ultimateBusManagerWrapper = new UltimateBusManagerWrapper(bnProjectPlatform);
                        ultimateBusManagerWrapper.Connect();
                        if (!ultimateBusManagerWrapper.LoadBaseConfiguration(bnProjectPlatform.BnSpLinkedVariableDescription.Configuration))
                        {
                            ultimateBusManagerWrapper.Disconnect();
                            ultimateBusManagerWrapper = null;
                        }
                    }
                } //if
            } //if
        }

        /// <summary>
        /// Generate Variable Desciption DeltaBackup 
        /// </summary>
        /// <param name="variableDescription">description of the variable.</param>
        /// <param name="deviceName">Name of the device.</param>
		void GenerateVariableDesciptionDeltaBackup(IVDVariableDescription variableDescription, string deviceName)
		{
			try
			{
                // The backup runs only for the device that matches this platform's name, compared
                // case-insensitively under the current culture.
                if (
					Adapter.Instance.LoadBNVConfigurations && 
					bnProjectPlatform.Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)
					)
	            {
					// The converter manager is a COM object created from its class ID. Creation
					// fails if that class is not registered, and the surrounding catch then skips
					// the backup.
					IVDConverterManager VDConverterManager = (VDConverterManager)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("EB57E5D9-C90B-4AFE-8FE7-39AEBDA9A822")));
					// All platforms share one fixed file in the user's temp folder. A backup that
					// is not restored can be picked up by a later restore.
					IVDImportExportOptions iVDImportExportOptions = VDConverterManager.GetConverterOptions(Path.GetTempPath() + "BnExport.vxf", CMParserTypeConstants.cmptcExport, "");

					VariablesClass variablesClass = new VariablesClass();

					foreach (IVDVariable variable in variableDescription.Variables)
					{
						// Only scalar variables marked with this exact description text are kept.
						// The text comparison is case-sensitive.
						if (variable.Description == "BNV Generated" && variable is IVDScalar)
						{
							variablesClass.Add(variable);
						}
					}

					// If no variables match, no file is written. Any file left from an earlier
					// backup stays in place.
					if (variablesClass.Count > 0)
					{
						VDConverterManager.Export(variablesClass, Path.GetTempPath() + "BnExport.vxf", iVDImportExportOptions);
					}
	            }
			}
			catch(System.Exception)
			{
                    
			}
		}

        /// <summary>
        /// Restore Variable Desciption DeltaBackup 
        /// </summary>
        /// <param name="variableDescription">description of the variable.</param>
        /// <param name="deviceName">Name of the device.</param>
		void RestoreVariableDesciptionDeltaBackup(IVDVariableDescription variableDescription, string deviceName)
		{
			try
			{
                // Restore does nothing unless the backup file exists, so a missing or skipped
                // backup is a no-op.
                if (
					Adapter.Instance.LoadBNVConfigurations && 
					bnProjectPlatform.Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase) &&
					File.Exists(Path.GetTempPath() + "BnExport.vxf")
					)
				{					
					IVDConverterManager VDConverterManager = (VDConverterManager)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("EB57E5D9-C90B-4AFE-8FE7-39AEBDA9A822")));
					IVDImportExportOptions iVDImportExportOptions = VDConverterManager.GetConverterOptions(Path.GetTempPath() + "BnExport.vxf", torneTec.Common.VDConverterManager.CMParserTypeConstants.cmptcInsert, "");
					// Insertion happens only when the options object supports VXF insert options.
					if (iVDImportExportOptions != null && iVDImportExportOptions is IVDVXFInsertOptions)
					{
						(iVDImportExportOptions as torneTec.Common.VXFConverter.IVDVXFInsertOptions).VXFInsertOptions = 208;
									
						VDConverterManager.Insert((VariableDescription)variableDescription, Path.GetTempPath() + "BnExport.vxf", iVDImportExportOptions);
					}

					// The file is deleted even when insertion was skipped, so each backup is used
					// at most once.
					File.Delete(Path.GetTempPath() + "BnExport.vxf");
				}
			}
			catch(System.Exception)
			{
                    
			}
		}
    }
}
