/*
 * Keeps a bus-manager wrapper in step with the variable-description lifecycle of one DBC project
 * platform. Connect hooks the handlers below to the project platform's events, and Disconnect
 * unhooks them; both must be called before CleanUp, because CleanUp clears the platform reference.
 * The load, activation, addition and reload handlers rebuild or update the wrapper from the linked
 * description's configuration and restore its earlier online state, while the connect and
 * disconnect events switch it online or offline. Around an add or a reload, generated variables
 * are exported to a temp VXF file and then inserted back into the incoming description.
 */
using System;
using System.IO;
using System.Windows.Forms;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.VDConverterManager;
using torneTec.Common.VXFConverter;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.DBC
{
  public class BnExperimentLinkedDBCPlatform : IDeleteable, INameable
  {
    /// <summary>
    /// Source of every event handled here and of the linked description and project lookups; it is
    /// null after CleanUp, so no other member may be called then.
    /// </summary>
    private BnProjectDBCPlatform bnProjectPlatform;
    /// <summary>
    /// Null whenever no configuration is loaded: each loading path discards the wrapper again when
    /// loading fails, and every handler checks for null before using it.
    /// </summary>
    private UltimateBusManagerWrapper ultimateBusManagerWrapper;

    /// <summary>
    /// Only stores the project platform; no event is handled until Connect is called.
    /// </summary>
    public BnExperimentLinkedDBCPlatform(BnProjectDBCPlatform bnProjectPlatform)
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

    #region IDeleteable

    /// <summary>
    /// Implements IDeleteable.Delete()
    /// </summary>
    public void Delete()
    {
    }

    #endregion

    #region INameable
    /// <summary>
    /// Implements INameable.Name
    /// this property returns the name of the project platform
    /// </summary>
    public string Name
    {
      get
      {
        return bnProjectPlatform.Name;
      }
    }

    #endregion

    public bool Init()
    {
      return true;
    }

    public bool CleanUp()
    {
      // The linked description is dropped first; then an existing wrapper closes its base
      // configuration while still connected and is disconnected afterwards, the same teardown
      // order the activation and loaded handlers use.
      bnProjectPlatform.BnDbcLinkedVariableDescription = null;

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
    /// Every call adds another subscription, so calling Connect twice without Disconnect makes each
    /// handler run twice per event.
    /// </summary>
    public void Connect()
    {
      bnProjectPlatform.PlatformConnected += new EventHandler(OnPlatformConnected);
      bnProjectPlatform.PlatformDisconnected += new EventHandler(OnPlatformDisconnected);

      bnProjectPlatform.VariableDescriptionToBeReloadedForGlobalPlatform += new EventHandlers.VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionToBeReloadedForGlobalPlatform);
      bnProjectPlatform.VariableDescriptionReloadingForGlobalPlatform += new EventHandlers.VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionReloadingForGlobalPlatform);
      bnProjectPlatform.VariableDescriptionReloadedForGlobalPlatform += new EventHandlers.VariableDescriptionEventHandler(VariableDescriptionReloadedForPlatform);
      bnProjectPlatform.VariableDescriptionActivatedForGlobalPlatform += new EventHandlers.VariableDescriptionEventHandler(VariableDescriptionActivatedForPlatform);
      bnProjectPlatform.VariableDescriptionToBeAddedForGlobalPlatform += new EventHandlers.VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionToBeAddedForGlobalPlatform);
      bnProjectPlatform.VariableDescriptionAddingForGlobalPlatform += new EventHandlers.VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionAddingForGlobalPlatform);
      bnProjectPlatform.VariableDescriptionAddedForGlobalPlatform += new EventHandlers.VariableDescriptionEventHandler(VariableDescriptionAddedForPlatform);
      bnProjectPlatform.VariableDescriptionNewlyCreatedForGlobalPlatform += new EventHandlers.VariableDescriptionEventHandler(VariableDescriptionNewlyCreatedForPlatform);
      bnProjectPlatform.VariableDescriptionLoadedForForGlobalPlatform += new EventHandlers.VariableDescriptionEventHandler(VariableDescriptionLoadedForForGlobalPlatform);
    }

    /// <summary>
    /// Removing freshly created delegates works because two delegates compare equal when they have
    /// the same target and method.
    /// </summary>
    public void Disconnect()
    {
      bnProjectPlatform.PlatformConnected -= new EventHandler(OnPlatformConnected);
      bnProjectPlatform.PlatformDisconnected -= new EventHandler(OnPlatformDisconnected);

      bnProjectPlatform.VariableDescriptionToBeReloadedForGlobalPlatform -= new EventHandlers.VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionToBeReloadedForGlobalPlatform);
      bnProjectPlatform.VariableDescriptionReloadingForGlobalPlatform -= new EventHandlers.VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionReloadingForGlobalPlatform);
      bnProjectPlatform.VariableDescriptionReloadedForGlobalPlatform -= new EventHandlers.VariableDescriptionEventHandler(VariableDescriptionReloadedForPlatform);
      bnProjectPlatform.VariableDescriptionActivatedForGlobalPlatform -= new EventHandlers.VariableDescriptionEventHandler(VariableDescriptionActivatedForPlatform);
      bnProjectPlatform.VariableDescriptionToBeAddedForGlobalPlatform -= new EventHandlers.VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionToBeAddedForGlobalPlatform);
      bnProjectPlatform.VariableDescriptionAddingForGlobalPlatform -= new EventHandlers.VariableDescriptionEventHandler(BnProjectPlatformVariableDescriptionAddingForGlobalPlatform);
      bnProjectPlatform.VariableDescriptionAddedForGlobalPlatform -= new EventHandlers.VariableDescriptionEventHandler(VariableDescriptionAddedForPlatform);
      bnProjectPlatform.VariableDescriptionNewlyCreatedForGlobalPlatform -= new EventHandlers.VariableDescriptionEventHandler(VariableDescriptionNewlyCreatedForPlatform);
      bnProjectPlatform.VariableDescriptionLoadedForForGlobalPlatform -= new EventHandlers.VariableDescriptionEventHandler(VariableDescriptionLoadedForForGlobalPlatform);
    }

    /// <summary>
    /// Nothing is written unless a wrapper exists and a linked description is set; the description
    /// is saved before the base configuration.
    /// </summary>
    public void Save()
    {
      if (ultimateBusManagerWrapper != null)
      {
        if (bnProjectPlatform.BnDbcLinkedVariableDescription != null)
        {
          if (!bnProjectPlatform.BnDbcLinkedVariableDescription.IsGeneric)
          {
            // remove any generic serialization if we have a real VariableDescription (loading has precedence)
            ProjectExperimentHelper.EnsureGenericSerializationRemoved(PlatformName);
          }

          // save the linked variable description
          bnProjectPlatform.BnDbcLinkedVariableDescription.Save();

          // save the configuration
          ultimateBusManagerWrapper.SaveBaseConfiguration();
        }
      }
    }

    private void PlatformWentOffline(object sender, EventArgs e)
    {
      if (ultimateBusManagerWrapper != null)
      {
        ultimateBusManagerWrapper.SetOffline();
      }
    }

    private void PlatformWentOnline(object sender, EventArgs e)
    {
      if (ultimateBusManagerWrapper != null)
      {
        ultimateBusManagerWrapper.SetOnline();
      }
    }

    /// <summary>
    /// Switches a loaded configuration online when the project platform connects; without a wrapper
    /// the event is ignored, and OnPlatformDisconnected mirrors this with SetOffline.
    /// </summary>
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

    /// <summary>
    /// Looks up the description named after the platform plus a fixed suffix, so a platform named
    /// ECU1 looks for ECU1GenericVarDescBn. The linked description is always replaced when it is
    /// found, but a wrapper is only created when none exists, so an existing wrapper keeps the
    /// configuration it already has.
    /// </summary>
    public void LoadGenericVariableDescriptionForPlatform()
    {
      if (Adapter.Instance.LoadBNVConfigurations)
      {
        // try to load the virtual variable desc
        BnDBCVariableDescription bnDbcVariableDescription = null;
        bnDbcVariableDescription = bnProjectPlatform.BnProject.BnDbcVariableDescriptions.Item(bnProjectPlatform.PlatformName + "GenericVarDescBn");
        if (bnDbcVariableDescription != null)
        {
          bnProjectPlatform.BnDbcLinkedVariableDescription = null;
          bnProjectPlatform.BnDbcLinkedVariableDescription = new BnDBCLinkedVariableDescription(bnDbcVariableDescription);
          if (ultimateBusManagerWrapper == null)
          {
            // create a new Ultimate BusManager
            ultimateBusManagerWrapper = new UltimateBusManagerWrapper(bnProjectPlatform);
            ultimateBusManagerWrapper.Connect();

            // Loading uses the generic variant of the base load; on failure the wrapper is
            // disconnected and dropped so that a null wrapper still means nothing is loaded.
            if (!ultimateBusManagerWrapper.LoadGenericBaseDBCConfiguration(bnProjectPlatform.BnDbcLinkedVariableDescription.Configuration))
            {
              // creation failed
              ultimateBusManagerWrapper.Disconnect();
              ultimateBusManagerWrapper = null;
            }
          }
        }
      }
    }

    /// <summary>
    /// Core loader, also reached through the added, activated and reloaded handlers. The
    /// description named in the event is looked up in the project; if it is missing, nothing
    /// changes. Without a wrapper, one is created, connected and loaded. With a wrapper, its
    /// configuration is updated in place and its online state is put back afterwards. Any failure
    /// leaves the wrapper null.
    /// </summary>
    private void VariableDescriptionNewlyCreatedForPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
    {
      if (Adapter.Instance.LoadBNVConfigurations)
      {
        bool bOnline = false;

        // try to load the virtual variable desc
        BnDBCVariableDescription bnDbcVariableDescription = null;
        bnDbcVariableDescription = bnProjectPlatform.BnProject.BnDbcVariableDescriptions.Item(variableDescriptionEventArgs.variableDescription.Information.Name);
        if (bnDbcVariableDescription != null)
        {
          bnProjectPlatform.BnDbcLinkedVariableDescription = null;
          bnProjectPlatform.BnDbcLinkedVariableDescription = new BnDBCLinkedVariableDescription(bnDbcVariableDescription);
          if (ultimateBusManagerWrapper == null)
          {
            // create a new Ultimate BusManager
            ultimateBusManagerWrapper = new UltimateBusManagerWrapper(bnProjectPlatform);
            ultimateBusManagerWrapper.Connect();
            if (!ultimateBusManagerWrapper.LoadBaseDBCConfiguration(bnProjectPlatform.BnDbcLinkedVariableDescription.Configuration))
            {
              // creation failed
              ultimateBusManagerWrapper.Disconnect();
              ultimateBusManagerWrapper = null;
            }
          }
          else
          {
            // The state is read before SetOffline below changes it; for example, an online wrapper
            // is switched offline for the update and set online again once the update succeeds.
            bOnline = ultimateBusManagerWrapper.IsOnline();

            // update the dbc configuration, this will not alter the configuration if nothing changed
            ultimateBusManagerWrapper.SetOffline();
            // A failed update discards the wrapper entirely, so the next event starts again from
            // the create path.
            if (ultimateBusManagerWrapper.UpdateBaseDBCConfiguration(bnProjectPlatform.BnDbcLinkedVariableDescription.Configuration))
            {
              if (bOnline)
              {
                ultimateBusManagerWrapper.SetOnline();
              }
              else
              {
                ultimateBusManagerWrapper.SetOffline();
              }
            }
            else
            {
              // creation failed
              ultimateBusManagerWrapper.Disconnect();
              ultimateBusManagerWrapper = null;
            }
          }
        }
      }
    }

    /// <summary>
    /// Runs before an add: generated variables of the outgoing description are written to the temp
    /// file, which the adding handler below reads, so this event has to arrive first.
    /// </summary>
    private void BnProjectPlatformVariableDescriptionToBeAddedForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
    {
      GenerateVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
    }

    /// <summary>
    /// Inserts the variables saved by the to-be-added handler into the description being added,
    /// then deletes the temp file.
    /// </summary>
    private void BnProjectPlatformVariableDescriptionAddingForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
    {
      RestoreVariableDesciptionDeltaBackup(variableDescriptionEventArgs.variableDescription, variableDescriptionEventArgs.deviceName);
    }

    /// <summary>
    /// Pending changes of the current configuration are saved first; because the wrapper then still
    /// exists, the loader takes its update path instead of creating a new wrapper.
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
    /// Unlike the added handler, this tears the old wrapper down completely, so the loader always
    /// takes its create path, which does not restore the online state; that is done here
    /// afterwards. If there was no wrapper beforehand, bOnline stays false and a newly loaded
    /// wrapper is set offline.
    /// </summary>
    private void VariableDescriptionActivatedForPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
    {
      if (Adapter.Instance.LoadBNVConfigurations)
      {
        bool bOnline = false;

        if (ultimateBusManagerWrapper != null)
        {
          // save and disconnect from old configuration
          bOnline = ultimateBusManagerWrapper.IsOnline();

          // The wrapper goes offline before Save writes the configuration and before it is closed
          // and disconnected.
          ultimateBusManagerWrapper.SetOffline();
          Save();

          ultimateBusManagerWrapper.CloseBaseConfiguration();
          ultimateBusManagerWrapper.Disconnect();
          ultimateBusManagerWrapper = null;
        }

        VariableDescriptionNewlyCreatedForPlatform(sender, variableDescriptionEventArgs);

        if (ultimateBusManagerWrapper != null) // in case the activation was not succesfull, this wont be loaded
        {
          if (bOnline)
          {
            ultimateBusManagerWrapper.SetOnline();
          }
          else
          {
            ultimateBusManagerWrapper.SetOffline();
          }
        }
      }
    }

    /// <summary>
    /// Same backup as before an add, taken ahead of a reload; the reloading handler below restores
    /// it into the reloaded description.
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
    /// A reload is handled like a new description: an existing wrapper is updated in place and
    /// keeps its online state, otherwise one is created.
    /// </summary>
    private void VariableDescriptionReloadedForPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
    {
      if (Adapter.Instance.LoadBNVConfigurations)
      {
        VariableDescriptionNewlyCreatedForPlatform(sender, variableDescriptionEventArgs);
      }
    }

    /// <summary>
    /// Like the activation handler, it rebuilds the wrapper and restores its online state, but it
    /// does not save the old configuration, and the linked description is replaced before the old
    /// wrapper is closed. After the teardown block the wrapper is always null, so the create branch
    /// always runs when the description is found.
    /// </summary>
    private void VariableDescriptionLoadedForForGlobalPlatform(object sender, VariableDescriptionEventArgs variableDescriptionEventArgs)
    {
      if (Adapter.Instance.LoadBNVConfigurations)
      {
        bool bOnline = false;

        // try to load the virtual variable desc
        BnDBCVariableDescription bnDbcVariableDescription = null;
        bnDbcVariableDescription = bnProjectPlatform.BnProject.BnDbcVariableDescriptions.Item(variableDescriptionEventArgs.variableDescription.Information.Name);
        if (bnDbcVariableDescription != null)
        {
          bnProjectPlatform.BnDbcLinkedVariableDescription = null;
          bnProjectPlatform.BnDbcLinkedVariableDescription = new BnDBCLinkedVariableDescription(bnDbcVariableDescription);

          if (ultimateBusManagerWrapper != null)
          {
            // save and disconnect from old configuration
            bOnline = ultimateBusManagerWrapper.IsOnline();

            ultimateBusManagerWrapper.SetOffline();
            ultimateBusManagerWrapper.CloseBaseConfiguration();
            ultimateBusManagerWrapper.Disconnect();
            ultimateBusManagerWrapper = null;
          }

          if (ultimateBusManagerWrapper == null)
          {
            // create a new Ultimate BusManager
            ultimateBusManagerWrapper = new UltimateBusManagerWrapper(bnProjectPlatform);
            ultimateBusManagerWrapper.Connect();
            if (ultimateBusManagerWrapper.LoadBaseDBCConfiguration(bnProjectPlatform.BnDbcLinkedVariableDescription.Configuration))
            {
              if (bOnline)
              {
                ultimateBusManagerWrapper.SetOnline();
              }
              else
              {
                ultimateBusManagerWrapper.SetOffline();
              }
            }
            else
            {
              // creation failed
              ultimateBusManagerWrapper.Disconnect();
              ultimateBusManagerWrapper = null;
            }
          }
        }
      }
    }

    /// <summary>
    /// Generates BusNavigator Project Configuration Backups
    /// </summary>
    /// <param name="variableDescription">  </param>
    private void GenerateVariableDesciptionDeltaBackup(IVDVariableDescription variableDescription, string deviceName)
    {
      // Only runs when loading is enabled and the event names this platform, compared
      // case-insensitively under the current culture. Only variables whose description is exactly
      // "generated Variable" are collected, and only a non-empty set is exported. The file name in
      // the temp folder is fixed, so every platform instance reads and writes the same file. Any
      // exception is caught and ignored here.
      try
      {
        if (Adapter.Instance.LoadBNVConfigurations && bnProjectPlatform.Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
        {
          IVDConverterManager vdConverterManager = (IVDConverterManager)new VDConverterManager();
          IVDImportExportOptions vdConverterOptions = vdConverterManager.GetConverterOptions(Path.GetTempPath() + "BnExport.vxf",
                                                                                             CMParserTypeConstants.cmptcExport, "");

          VariablesClass exportVariables = new VariablesClass();
          // The export works on the outgoing description handed in by the event, before the add or
          // reload replaces its variables.
          foreach (IVDVariable vdVariable in variableDescription.Variables)
          {
            if (vdVariable.Description == "generated Variable")
            {
              exportVariables.Add(vdVariable);
            }
          }
          // only do somthing if we have any BN generated variable in the description
          if (exportVariables.Count > 0)
          {
            vdConverterManager.Export(exportVariables, Path.GetTempPath() + "BnExport.vxf", vdConverterOptions);
          }
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Needs the file written by the backup; when it is absent, nothing happens. The saved
    /// variables are inserted only when the converter returns VXF insert options, but the file is
    /// deleted in either case, so each backup is restored at most once. Any exception is caught and
    /// ignored.
    /// </summary>
    private void RestoreVariableDesciptionDeltaBackup(IVDVariableDescription variableDescription, string deviceName)
    {
      try
      {
        if (Adapter.Instance.LoadBNVConfigurations && bnProjectPlatform.Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase) && File.Exists(Path.GetTempPath() + "BnExport.vxf"))
        {
          IVDConverterManager vdConverterManager = (IVDConverterManager)new VDConverterManager();
          IVDImportExportOptions vdConverterOptions = vdConverterManager.GetConverterOptions(Path.GetTempPath() + "BnExport.vxf",
                                                                                             CMParserTypeConstants.cmptcInsert, "");

          if (vdConverterOptions != null && vdConverterOptions is IVDVXFInsertOptions)
          {
            ((IVDVXFInsertOptions)vdConverterOptions).VXFInsertOptions = 208u;

            // The event's description is cast to the concrete VariableDescription type that Insert
            // expects; any other implementation throws here and is caught below.
            vdConverterManager.Insert((VariableDescription)variableDescription, Path.GetTempPath() + "BnExport.vxf", vdConverterOptions);
          }
          File.Delete(Path.GetTempPath() + "BnExport.vxf");
        }
      }
      catch (Exception)
      {
      }
    }
  }
}
