using System;
using System.Linq;

using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.Internal;
using torneTec.Common.BasicVarDesc;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.MP
{
  /// <summary>
  /// Bus Navigator Experiment Platform for MicroAutoBox II/III
  /// </summary>
  public class BnExperimentMPPlatform : BnPlatformBase, IInternalExperimentPlatform
  {
    /// <summary>
    /// Null means no bus configuration is loaded. Every handler below checks for null before using
    /// it.
    /// </summary>
    private UltimateBusManagerWrapper _busManagerWrapper = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="BnExperimentMPPlatform"/> class.
    /// </summary>
    /// <param name="experiment">The experiment.</param>
    /// <param name="platformName">Name of the platform.</param>
    /// <param name="systemType">Type of the system.</param>
    public BnExperimentMPPlatform(BnExperiment experiment, string platformName, SystemType systemType)
      : base(experiment, platformName, systemType, null)
    {
    }

    /// <summary>
    /// Prepares to clean up.
    /// This method is called just before the cleanup function and is used to clean up COM interface references.
    /// </summary>
    public override void PrepareCleanUp()
    {
      // Teardown order is: close the configuration, go offline, then disconnect. The field is then
      // cleared so later events do nothing.
      if (_busManagerWrapper != null)
      {
        _busManagerWrapper.CloseBaseConfiguration();
        _busManagerWrapper.SetOffline();
        _busManagerWrapper.Disconnect();
        _busManagerWrapper = null;
      }
    }

    /// <summary>
    /// Connect this instance.
    /// </summary>
    public override void Connect()
    {
      // register online calibration events
      ((ICalibrationEvents)PlatformManagementHelper.GetPlatformByName(Name)).PlatformOnlineCalibrationStarted += new EventHandler<EventArgs>(OnPlatformWentOnline);
      ((ICalibrationEvents)PlatformManagementHelper.GetPlatformByName(Name)).PlatformOnlineCalibrationStopped += new EventHandler<EventArgs>(OnPlatformWentOffline);

      // subscribe to events
      Adapter.Instance.EventSourceBase.PlatformGoingOffline += new EventHandlers.PlatformEventHandler(OnPlatformGoingOffline);

      Adapter.Instance.EventSourceBase.VariableDescrNewlyCreated += new EventHandlers.VariableDescrEventHandler(OnVariableDescriptionNewlyCreatedForPlatform);
      Adapter.Instance.EventSourceBase.VariableDescrToBeReloaded += new EventHandlers.VariableDescrEventHandler(OnVariableDescriptionToBeReloaded);
      Adapter.Instance.EventSourceBase.VariableDescrReloading += new EventHandlers.VariableDescrEventHandler(OnVariableDescriptionReloading);
      Adapter.Instance.EventSourceBase.VariableDescrReloaded += new EventHandlers.VariableDescrEventHandler(OnVariableDescriptionReloaded);
      Adapter.Instance.EventSourceBase.VariableDescrToBeAdded += new EventHandlers.VariableDescrEventHandler(OnVariableDescriptionToBeAdded);
      Adapter.Instance.EventSourceBase.VariableDescrAdding += new EventHandlers.VariableDescrEventHandler(OnVariableDescriptionAdding);
      Adapter.Instance.EventSourceBase.VariableDescrAdded += new EventHandlers.VariableDescrEventHandler(OnVariableDescriptionAdded);
      Adapter.Instance.EventSourceBase.VariableDescrToBeActivated += new EventHandlers.VariableDescrEventHandler(OnVariableDescrToBeActivated);
      Adapter.Instance.EventSourceBase.VariableDescrActivating += new EventHandlers.VariableDescrEventHandler(OnVariableDescrActivating);
      Adapter.Instance.EventSourceBase.VariableDescrActivated += new EventHandlers.VariableDescrEventHandler(OnVariableDescrActivated);
    }

    /// <summary>
    /// Disconnect this instance.
    /// </summary>
    public override void Disconnect()
    {
      // unregister online calibration events
      ((ICalibrationEvents)PlatformManagementHelper.GetPlatformByName(Name)).PlatformOnlineCalibrationStarted -= new EventHandler<EventArgs>(OnPlatformWentOnline);
      ((ICalibrationEvents)PlatformManagementHelper.GetPlatformByName(Name)).PlatformOnlineCalibrationStopped -= new EventHandler<EventArgs>(OnPlatformWentOffline);

      // unsubscribe from events
      Adapter.Instance.EventSourceBase.PlatformGoingOffline -= new EventHandlers.PlatformEventHandler(OnPlatformGoingOffline);

      Adapter.Instance.EventSourceBase.VariableDescrNewlyCreated -= new EventHandlers.VariableDescrEventHandler(OnVariableDescriptionNewlyCreatedForPlatform);
      Adapter.Instance.EventSourceBase.VariableDescrToBeReloaded -= new EventHandlers.VariableDescrEventHandler(OnVariableDescriptionToBeReloaded);
      Adapter.Instance.EventSourceBase.VariableDescrReloading -= new EventHandlers.VariableDescrEventHandler(OnVariableDescriptionReloading);
      Adapter.Instance.EventSourceBase.VariableDescrReloaded -= new EventHandlers.VariableDescrEventHandler(OnVariableDescriptionReloaded);
      Adapter.Instance.EventSourceBase.VariableDescrToBeAdded -= new EventHandlers.VariableDescrEventHandler(OnVariableDescriptionToBeAdded);
      Adapter.Instance.EventSourceBase.VariableDescrAdding -= new EventHandlers.VariableDescrEventHandler(OnVariableDescriptionAdding);
      Adapter.Instance.EventSourceBase.VariableDescrAdded -= new EventHandlers.VariableDescrEventHandler(OnVariableDescriptionAdded);
      Adapter.Instance.EventSourceBase.VariableDescrToBeActivated -= new EventHandlers.VariableDescrEventHandler(OnVariableDescrToBeActivated);
      Adapter.Instance.EventSourceBase.VariableDescrActivating -= new EventHandlers.VariableDescrEventHandler(OnVariableDescrActivating);
      Adapter.Instance.EventSourceBase.VariableDescrActivated -= new EventHandlers.VariableDescrEventHandler(OnVariableDescrActivated);
    }

    /// <summary>
    /// Saves this instance.
    /// </summary>
    public void Save()
    {
      // set variable description configuration
      if (
          (_busManagerWrapper != null)
          && (BnLinkedVariableDescription != null)
          && (_busManagerWrapper.SaveBaseConfiguration())
          )
      {
        // The variable description is saved only if the bus manager's base configuration saved
        // successfully.
        BnLinkedVariableDescription.Save();
      }
    }

    #region Events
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
        // This reacts to the adapter's going-offline notice, which is separate from the
        // calibration-stopped event handled by OnPlatformWentOffline.
        _busManagerWrapper.GoingOffline();
      }
    }

    /// <summary>
    /// Called when [platform connected].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnPlatformConnected(object sender, EventArgs e)
    {
      if (_busManagerWrapper != null)
      {
        _busManagerWrapper.SetOnline();
      }
    }

    /// <summary>
    /// Called when [platform disconnected].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnPlatformDisconnected(object sender, EventArgs e)
    {
      if (_busManagerWrapper != null)
      {
        _busManagerWrapper.SetOffline();
      }
    }
    #endregion

    #region Common functions
    /// <summary>
    /// Loads the generic variable description for platform.
    /// </summary>
    public void LoadGenericVariableDescriptionForPlatform()
    {
      // The generic description is looked up under the platform name followed by
      // "GenericVarDescBn". An existing wrapper is kept, and only the link is updated.
      if (Adapter.Instance.LoadBNVConfigurations == true)
      {
        IInternalVariableDescription variableDescription = this.BnExperiment.VariableDescriptions[SystemType].Item(Name + "GenericVarDescBn");
        if (variableDescription != null)
        {
          this.UpdateVariableDescriptionLink(BnVariableDescriptionsHelper.CreateLinkedVariableDescriptionByType(SystemType, variableDescription));

          if (_busManagerWrapper == null)
          {
            _busManagerWrapper = new UltimateBusManagerWrapper(this);
            _busManagerWrapper.Connect();
            // If the load fails, the new wrapper is disconnected and dropped, so the field never
            // holds a half-initialized wrapper.
            if (_busManagerWrapper.LoadGenericConfiguration(SystemType, BnLinkedVariableDescription.Configuration) == false)
            {
              _busManagerWrapper.Disconnect();
              _busManagerWrapper = null;
            }
          }
        }
      }
    }

    /// <summary>
    /// Called when [variable description newly created for platform].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="variableDescription">The variable description.</param>
    /// <param name="deviceName">Name of the device.</param>
    /// <param name="succeeded">if set to <c>true</c> [succeeded].</param>
    private void OnVariableDescriptionNewlyCreatedForPlatform(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      // it's important to check, if this platform instance has been addressed, need of extreme caution with more than one microautobox platform
      if (Adapter.Instance.LoadBNVConfigurations == true && Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase) == true)
      {
        // Event names are matched ignoring case under the current culture. Events for other
        // platforms are ignored.
        if (succeeded == true)
        {
          IInternalVariableDescription TMvariableDescription = null;
          TMvariableDescription = this.BnExperiment.VariableDescriptions[SystemType].Item(variableDescription.Information.Name);

          if (TMvariableDescription != null)
          {
            this.UpdateVariableDescriptionLink(BnVariableDescriptionsHelper.CreateLinkedVariableDescriptionByType(SystemType, TMvariableDescription));

            if (_busManagerWrapper == null)
            {
              // New base configuration
              this._busManagerWrapper = new UltimateBusManagerWrapper(this);
              this._busManagerWrapper.Connect();
              // On success, saved user data is checked first, and the wrapper goes online only if
              // the platform is already online.
              if (_busManagerWrapper.CreateBaseConfiguration(SystemType, BnLinkedVariableDescription.Configuration) == true)
              {
                _busManagerWrapper.CheckForSerializedUserData();
                if (PlatformManagementHelper.IsPlatformOnline(Name) == true)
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
              // Reload base configuration
              _busManagerWrapper.SetOffline();
              if (_busManagerWrapper.UpdateBaseConfiguration(SystemType, BnLinkedVariableDescription.Configuration) == true)
              {
                _busManagerWrapper.CheckForSerializedUserData();
                if (PlatformManagementHelper.IsPlatformOnline(Name) == true)
                {
                  _busManagerWrapper.SetOnline();
                }
              }
              else
              {
                // If the update fails, the whole wrapper is discarded, and the next creation event
                // builds a new one.
                _busManagerWrapper.Disconnect();
                _busManagerWrapper = null;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Reload variable description
    /// </summary>
    private void OnVariableDescriptionToBeReloaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      // The UDDB backup is made even when BNV configurations are off or no wrapper exists. Only
      // the wrapper steps depend on those conditions.
      if (Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase) == true)
      {
        VariableDescriptionConsistencyHelper.GenerateUDDBBackup(deviceName, variableDescription, VariableDescriptionOperation.Reload);
        if (Adapter.Instance.LoadBNVConfigurations == true && _busManagerWrapper != null)
        {
          // The settings backup must happen before user objects are closed, so that
          // OnVariableDescriptionReloaded can restore them through RestoreUserSettings.
          _busManagerWrapper.BackupSettings();
          _busManagerWrapper.CloseUserObjects();
          _busManagerWrapper.SetOffline();
        }
      }
    }

    private void OnVariableDescriptionReloading(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      if (Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase) == true)
      {
        // This restores the backup that OnVariableDescriptionToBeReloaded made for the same device
        // and operation.
        VariableDescriptionConsistencyHelper.RestoreUDDBBackup(deviceName, variableDescription, VariableDescriptionOperation.Reload);
      }
    }

    /// <summary>
    /// Unlike the creation handler, this does not check succeeded. It also does not call
    /// SetOffline, because the to-be-reloaded step already did.
    /// </summary>
    private void OnVariableDescriptionReloaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      if (Adapter.Instance.LoadBNVConfigurations == true && Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase) == true)
      {
        IInternalVariableDescription TMvariableDescription = this.BnExperiment.VariableDescriptions[SystemType].Item(variableDescription.Information.Name);
        if (TMvariableDescription != null)
        {
          this.UpdateVariableDescriptionLink(BnVariableDescriptionsHelper.CreateLinkedVariableDescriptionByType(SystemType, TMvariableDescription));

          if (_busManagerWrapper == null)
          {
            // New base configuration
            _busManagerWrapper = new UltimateBusManagerWrapper(this);
            _busManagerWrapper.Connect();
            if (_busManagerWrapper.CreateBaseConfiguration(SystemType, BnLinkedVariableDescription.Configuration) == true)
            {
              _busManagerWrapper.CheckForSerializedUserData();
              if (PlatformManagementHelper.IsPlatformOnline(Name) == true)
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
            // Reload base configuration
            if (_busManagerWrapper.UpdateBaseConfiguration(SystemType, BnLinkedVariableDescription.Configuration) == true)
            {
              // This restores the settings saved in the to-be-reloaded step. Fresh creation uses
              // CheckForSerializedUserData instead.
              _busManagerWrapper.RestoreUserSettings();
              // Restore online state
              if (PlatformManagementHelper.IsPlatformOnline(Name) == true)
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
    /// Adds variable description.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="variableDescription">IVDVariableDescription.</param>
    /// <param name="deviceName">Name of the device.</param>
    /// <param name="succeeded">if set to <c>true</c> [succeeded].</param>
    private void OnVariableDescriptionToBeAdded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      // This is the same backup-then-offline sequence as for a reload, but the UDDB backup is
      // tagged as an Add operation.
      if (Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase) == true)
      {
        VariableDescriptionConsistencyHelper.GenerateUDDBBackup(deviceName, variableDescription, VariableDescriptionOperation.Add);
        if (Adapter.Instance.LoadBNVConfigurations == true && _busManagerWrapper != null)
        {
          _busManagerWrapper.BackupSettings();
          _busManagerWrapper.CloseUserObjects();
          _busManagerWrapper.SetOffline();
        }
      }
    }

    /// <summary>
    /// Called when [variable description adding].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="variableDescription">The variable description.</param>
    /// <param name="deviceName">Name of the device.</param>
    /// <param name="succeeded">if set to <c>true</c> [succeeded].</param>
    private void OnVariableDescriptionAdding(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      if (Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase) == true)
      {
        VariableDescriptionConsistencyHelper.RestoreUDDBBackup(deviceName, variableDescription, VariableDescriptionOperation.Add);
      }
    }

    /// <summary>
    /// Called when [variable description added].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="variableDescription">The variable description.</param>
    /// <param name="deviceName">Name of the device.</param>
    /// <param name="succeeded">if set to <c>true</c> [succeeded].</param>
    private void OnVariableDescriptionAdded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      if (Adapter.Instance.LoadBNVConfigurations == true && Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase) == true)
      {
        if (succeeded == true)
        {
          // A successful add is handled exactly like a reload, including restoring the backed-up
          // settings.
          OnVariableDescriptionReloaded(sender, variableDescription, deviceName, succeeded);
        }
      }
    }

    /// <summary>
    /// Called when [variable description to be activated].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="variableDescription">The variable description.</param>
    /// <param name="deviceName">Name of the device.</param>
    /// <param name="succeeded">if set to <c>true</c> [succeeded].</param>
    private void OnVariableDescrToBeActivated(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      // Activating another description tears the wrapper down completely. OnVariableDescrActivated
      // then rebuilds it from scratch.
      if (Adapter.Instance.LoadBNVConfigurations == true && Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase) == true && this._busManagerWrapper != null)
      {
        // Save runs while the wrapper is still connected, because Save does nothing once the field
        // is null.
        Save();
        this._busManagerWrapper.CloseUserObjects();
        this._busManagerWrapper.CloseBaseConfiguration();
        this._busManagerWrapper.SetOffline();
        this._busManagerWrapper.Disconnect();
        this._busManagerWrapper = null;
      }
    }

    /// <summary>
    /// Called when [variable description activating].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="variableDescription">The variable description.</param>
    /// <param name="deviceName">Name of the device.</param>
    /// <param name="succeeded">if set to <c>true</c> [succeeded].</param>
    private void OnVariableDescrActivating(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
    }

    /// <summary>
    /// Called when [variable description activated].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="variableDescription">The variable description.</param>
    /// <param name="deviceName">Name of the device.</param>
    /// <param name="succeeded">if set to <c>true</c> [succeeded].</param>
    private void OnVariableDescrActivated(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      if (Adapter.Instance.LoadBNVConfigurations == true && Name.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase) == true)
      {
        if (succeeded == true)
        {
          // Activation reuses the creation path. Because the wrapper was cleared in the
          // to-be-activated step, this takes the new-base-configuration branch.
          OnVariableDescriptionNewlyCreatedForPlatform(sender, variableDescription, deviceName, succeeded);
        }
      }
    }
    #endregion
  }
}
