using System;
using System.Diagnostics.CodeAnalysis;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.Common.BasicVarDesc;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.DBC
{
  /// <summary>
  /// This class is for the projectbased platform.
  /// It adds events to the platform, if needed.
  /// </summary>
  public class BnProjectDBCPlatform : BnDBCPlatform
  {
    /// <summary>
    /// Standard constructor for the platform.
    /// </summary>
    /// <param name="ProjectManager">The projectmanager for the projectmodel.</param>
    /// <param name="PlatformName">The name of the platform.</param>
    public BnProjectDBCPlatform(BnProject ProjectManager, string PlatformName)
    {
      // The platform name given here is the one matched against the device name of every variable
      // description notice, and the one used to find the platform in Connect and Disconnect.
      BnProject = ProjectManager;
      platformName = PlatformName;
    }

    /// <summary>
    /// Is called, when the connection to a ecupanel should be opened.
    /// </summary>
    public void Connect()
    {
      // Each call to Connect adds another subscription to every source event, so calling it twice
      // forwards each notice twice until Disconnect has been called twice as well. The platform is
      // looked up by name once for each event here and in Disconnect, so both methods must see the
      // same platform under PlatformName.
      Helper.PlatformManagementHelper.GetPlatformByName(PlatformName).PlatformConnected += OnPlatformConnected;
      Helper.PlatformManagementHelper.GetPlatformByName(PlatformName).PlatformDisconnected += OnPlatformDisconnected;

      // Every instance of this class subscribes to the shared event source. The device name filter
      // in each handler keeps instances from forwarding notices meant for other devices.
      Adapter.Instance.EventSourceBase.VariableDescrToBeReloaded += EventSourceBase_VariableDescrToBeReloaded;
      Adapter.Instance.EventSourceBase.VariableDescrReloading += EventSourceBase_VariableDescrReloading;
      Adapter.Instance.EventSourceBase.VariableDescrReloaded += EventSourceBase_VariableDescrReloaded;
      Adapter.Instance.EventSourceBase.VariableDescrActivated += EventSourceBase_VariableDescrActivated;
      Adapter.Instance.EventSourceBase.VariableDescrToBeAdded += EventSourceBase_VariableDescrToBeAdded;
      Adapter.Instance.EventSourceBase.VariableDescrAdding += EventSourceBase_VariableDescrAdding;
      Adapter.Instance.EventSourceBase.VariableDescrAdded += EventSourceBase_VariableDescrAdded;
      Adapter.Instance.EventSourceBase.VariableDescrNewlyCreated += EventSourceBase_VariableDescrNewlyCreated;
      Adapter.Instance.EventSourceBase.VariableDescrLoaded += EventSourceBase_VariableDescrLoaded;
    }

    /// <summary>
    /// Is called to close the connection to a ecupanel.
    /// </summary>
    public void Disconnect()
    {
      // Removing a handler that was never added is ignored, so calling Disconnect without a prior
      // Connect does nothing. The removal must be done on the same platform object that Connect
      // subscribed to, otherwise the old subscriptions stay active and keep this instance alive.
      Helper.PlatformManagementHelper.GetPlatformByName(PlatformName).PlatformConnected -= OnPlatformConnected;
      Helper.PlatformManagementHelper.GetPlatformByName(PlatformName).PlatformDisconnected -= OnPlatformDisconnected;
      Adapter.Instance.EventSourceBase.VariableDescrToBeReloaded -= EventSourceBase_VariableDescrToBeReloaded;
      Adapter.Instance.EventSourceBase.VariableDescrReloading -= EventSourceBase_VariableDescrReloading;
      Adapter.Instance.EventSourceBase.VariableDescrReloaded -= EventSourceBase_VariableDescrReloaded;
      Adapter.Instance.EventSourceBase.VariableDescrActivated -= EventSourceBase_VariableDescrActivated;
      Adapter.Instance.EventSourceBase.VariableDescrToBeAdded -= EventSourceBase_VariableDescrToBeAdded;
      Adapter.Instance.EventSourceBase.VariableDescrAdding -= EventSourceBase_VariableDescrAdding;
      Adapter.Instance.EventSourceBase.VariableDescrAdded -= EventSourceBase_VariableDescrAdded;
      Adapter.Instance.EventSourceBase.VariableDescrNewlyCreated -= EventSourceBase_VariableDescrNewlyCreated;
      Adapter.Instance.EventSourceBase.VariableDescrLoaded -= EventSourceBase_VariableDescrLoaded;
    }

    #region Events
    /// <summary>
    /// Occurs when a variable description was activated.
    /// </summary>
    public event VariableDescriptionEventHandler VariableDescriptionActivatedForGlobalPlatform;

    /// <summary>
    /// Occurs when a variable description will be added.
    /// </summary>
    public event VariableDescriptionEventHandler VariableDescriptionToBeAddedForGlobalPlatform;

    /// <summary>
    /// Occurs when a variable description will be added.
    /// </summary>
    public event VariableDescriptionEventHandler VariableDescriptionAddingForGlobalPlatform;

    /// <summary>
    /// Occurs when a variable description was added.
    /// </summary>
    public event VariableDescriptionEventHandler VariableDescriptionAddedForGlobalPlatform;

    /// <summary>
    /// Occurs when a variable description will be reloaded.
    /// </summary>
    public event VariableDescriptionEventHandler VariableDescriptionToBeReloadedForGlobalPlatform;

    /// <summary>
    /// Occurs when a variable description will be reloaded.
    /// </summary>
    public event VariableDescriptionEventHandler VariableDescriptionReloadingForGlobalPlatform;

    /// <summary>
    /// Occurs when a variable description was reloaded.
    /// </summary>
    public event VariableDescriptionEventHandler VariableDescriptionReloadedForGlobalPlatform;

    /// <summary>
    /// Occurs when a variable description was newly created.
    /// </summary>
    public event VariableDescriptionEventHandler VariableDescriptionNewlyCreatedForGlobalPlatform;

    /// <summary>
    /// Occurs when a variable description was loaded for a platform.
    /// </summary>
    public event VariableDescriptionEventHandler VariableDescriptionLoadedForForGlobalPlatform;

    /// <summary>
    /// Indicates that the user has disconnected from the platform.
    /// </summary>
    public event EventHandler PlatformWentOffline;

    /// <summary>
    /// Indicates that the user has connected to platform.
    /// </summary>
    public event EventHandler PlatformWentOnline;

    /// <summary>
    /// Occurs when the connection to the ecupanel is opened.
    /// </summary>
    public event EventHandler PlatformConnected;

    /// <summary>
    /// Occurs when the connection to the ecupanel is closed.
    /// </summary>
    public event EventHandler PlatformDisconnected;

    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs.#ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String)")]
    void PlatformOnlineCalibrationStarted(object sender, EventArgs e)
    {
      if (PlatformWentOnline != null)
      {
        // This handler is not subscribed in Connect, so it only runs if something else attaches it
        // to an event.
        PlatformWentOnline(this, new EventArgs());
      }
    }

    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs.#ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String)")]
    void PlatformOnlineCalibrationStopped(object sender, EventArgs e)
    {
      if (PlatformWentOffline != null)
      {
        // This handler is not subscribed in Connect either, and it only raises the offline notice
        // when some other code attaches it.
        PlatformWentOffline(this, new EventArgs());
      }
    }

    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs.#ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String)")]
    void OnPlatformConnected(object sender, EventArgs e)
    {
      if (PlatformConnected != null)
      {
        // The forwarded event names this object as sender, not the underlying platform, so
        // subscribers only ever see the project platform.
        PlatformConnected(this, new EventArgs());
      }
    }

    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs.#ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String)")]
    void OnPlatformDisconnected(object sender, EventArgs e)
    {
      if (PlatformDisconnected != null)
      {
        // The sender is replaced with this object, the same way as for the connected event.
        PlatformDisconnected(this, new EventArgs());
      }
    }

    #region SurveillanceLevel 2 event handlers
    /// <summary>
    /// Eventhandler for the eventsource to trigger the Variable description newly created event.
    /// </summary>
    /// <param name="sender">Sender object.</param>
    /// <param name="variableDescription">The variable description.</param>
    /// <param name="deviceName">the device name for the variable description object.</param>
    /// <param name="succeeded">Not used.</param>
    [SuppressMessage("Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs.#ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String,System.String)"), SuppressMessage("Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs..ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String)"), SuppressMessage("Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs.#ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String)")]
    private void EventSourceBase_VariableDescrNewlyCreated(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      // Both conditions are read on every notice, so switching configuration loading off takes
      // effect at once without unsubscribing. When loading is off, the name is not compared at
      // all. The name test uses the current culture and ignores case, so "ECU1" and "ecu1" match.
      // A null deviceName never matches, while a null platformName throws here for every incoming
      // notice.
      if (!Adapter.Instance.LoadBNVConfigurations ||
        !platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)) return;
      if (VariableDescriptionNewlyCreatedForGlobalPlatform != null)
      {
        // The original sender is passed on rather than this platform, so subscribers see the event
        // source as sender. The succeeded flag is dropped, so a failed creation is forwarded the
        // same way as a successful one.
        VariableDescriptionNewlyCreatedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
      }
    }

    /// <summary>
    /// Eventhandler for the eventsource to trigger the Variable description will be added event.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="variableDescription">The variable description.</param>
    /// <param name="deviceName">the device name for the variable description object.</param>
    /// <param name="succeeded">Not used.</param>
    [SuppressMessage("Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs.#ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String,System.String)")]
    private void EventSourceBase_VariableDescrToBeAdded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      // Only notices for this platform's device are passed on, and only while configuration
      // loading is on. The device name is compared with the current culture, ignoring case.
      if (!Adapter.Instance.LoadBNVConfigurations ||
          !platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)) return;
      if (VariableDescriptionToBeAddedForGlobalPlatform != null)
      {
        // The original sender is kept and the succeeded flag is not passed on.
        VariableDescriptionToBeAddedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
      }
    }

    /// <summary>
    /// Eventhandler for the eventsource to trigger the Variable description is adding event.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="variableDescription">The variable description.</param>
    /// <param name="deviceName">the device name for the variable description object.</param>
    /// <param name="succeeded">Not used.</param>
    [SuppressMessage("Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs.#ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String,System.String)")]
    private void EventSourceBase_VariableDescrAdding(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      // The same filter applies: loading must be on and the device name must match this platform.
      if (!Adapter.Instance.LoadBNVConfigurations ||
          !platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)) return;
      if (VariableDescriptionAddingForGlobalPlatform != null)
      {
        // The original sender is kept and the succeeded flag is not passed on.
        VariableDescriptionAddingForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
      }
    }

    /// <summary>
    /// Eventhandler for the eventsource to trigger the Variable description added event.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="variableDescription">The variable description.</param>
    /// <param name="deviceName">the device name for the variable description object.</param>
    /// <param name="succeeded">Not used.</param>
    [SuppressMessage("Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs.#ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String,System.String)")]
    private void EventSourceBase_VariableDescrAdded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      // The same filter applies: loading must be on and the device name must match this platform.
      if (!Adapter.Instance.LoadBNVConfigurations ||
          !platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)) return;
      if (VariableDescriptionAddedForGlobalPlatform != null)
      {
        // The original sender is kept, so a failed add is still reported as added.
        VariableDescriptionAddedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
      }
    }

    /// <summary>
    /// Eventhandler for the eventsource to trigger the Variable description activated event.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="variableDescription">The variable description.</param>
    /// <param name="deviceName">the device name for the variable description object.</param>
    /// <param name="succeeded">Not used.</param>
    [SuppressMessage("Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs.#ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String,System.String)"), SuppressMessage("Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs..ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String)"), SuppressMessage("Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs.#ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String)")]
    private void EventSourceBase_VariableDescrActivated(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      // The same filter applies: loading must be on and the device name must match this platform.
      if (!Adapter.Instance.LoadBNVConfigurations ||
          !platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)) return;
      if (VariableDescriptionActivatedForGlobalPlatform != null)
      {
        // The original sender is kept and the succeeded flag is not passed on.
        VariableDescriptionActivatedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
      }
    }

    /// <summary>
    /// Eventhandler for the eventsource to trigger the Variable description will be reloaded event.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="variableDescription">The variable description.</param>
    /// <param name="deviceName">the device name for the variable description object.</param>
    /// <param name="succeeded">Not used.</param>
    [SuppressMessage("Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs.#ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String,System.String)")]
    private void EventSourceBase_VariableDescrToBeReloaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      // The same filter applies: loading must be on and the device name must match this platform.
      if (!Adapter.Instance.LoadBNVConfigurations ||
          !platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)) return;
      if (VariableDescriptionToBeReloadedForGlobalPlatform != null)
      {
        // The original sender is kept and the succeeded flag is not passed on.
        VariableDescriptionToBeReloadedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
      }
    }

    /// <summary>
    /// Eventhandler for the eventsource to trigger the Variable description is reloading event.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="variableDescription">The variable description.</param>
    /// <param name="deviceName">the device name for the variable description object.</param>
    /// <param name="succeeded">Not used.</param>
    [SuppressMessage("Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs.#ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String,System.String)")]
    private void EventSourceBase_VariableDescrReloading(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      // The same filter applies: loading must be on and the device name must match this platform.
      if (!Adapter.Instance.LoadBNVConfigurations ||
          !platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)) return;
      if (VariableDescriptionReloadingForGlobalPlatform != null)
      {
        // The original sender is kept and the succeeded flag is not passed on.
        VariableDescriptionReloadingForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
      }
    }

    /// <summary>
    /// Eventhandler for the eventsource to trigger the Variable description reloaded event.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="variableDescription">The variable description.</param>
    /// <param name="deviceName">the device name for the variable description object.</param>
    /// <param name="succeeded">Not used.</param>
    [SuppressMessage("Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs.#ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String,System.String)"), SuppressMessage("Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs..ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String)"), SuppressMessage("Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs.#ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String)")]
    private void EventSourceBase_VariableDescrReloaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      // The same filter applies: loading must be on and the device name must match this platform.
      if (!Adapter.Instance.LoadBNVConfigurations ||
          !platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)) return;
      if (VariableDescriptionReloadedForGlobalPlatform != null)
      {
        // The original sender is kept, so a failed reload is still reported as reloaded.
        VariableDescriptionReloadedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
      }
    }

    /// <summary>
    /// Eventhandler for the eventsource to trigger the Variable description loaded event.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="variableDescription">The variable description.</param>
    /// <param name="deviceName">the device name for the variable description object.</param>
    /// <param name="succeeded">Not used.</param>
    [SuppressMessage("Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers.VariableDescriptionEventArgs.#ctor(torneTec.Common.BasicVarDesc.IVDVariableDescription,System.String,System.String)")]
    private void EventSourceBase_VariableDescrLoaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
    {
      // The same filter applies: loading must be on and the device name must match this platform.
      if (!Adapter.Instance.LoadBNVConfigurations ||
          !platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)) return;
      if (VariableDescriptionLoadedForForGlobalPlatform != null)
      {
        // The original sender is kept and the succeeded flag is not passed on.
        VariableDescriptionLoadedForForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
      }
    }
    #endregion
    #endregion
  }
}
