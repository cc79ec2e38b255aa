/*
 * Turns notifications about one named FlexRay platform into events scoped to that platform.
 * Connect subscribes to the connection events of the object returned for this platform's name, and
 * to nine variable-description notifications on the adapter's shared event source. Disconnect
 * removes the same handlers. Connection changes are re-raised with this object as sender. Each
 * variable-description notification is forwarded only when the adapter's LoadBNVConfigurations
 * flag is set and its device name matches this platform's name ignoring case. Callers construct
 * the object, call Connect before the forwarded events can fire, and call Disconnect to stop
 * forwarding.
 */
using System;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.Common.BasicVarDesc;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.FlexRay
{
    /// <summary>
    /// BusNavigator platform
    /// </summary>
    public class BnProjectFlexRayPlatform:BnFlexRayPlatform
    {
        #region Events
        /// <summary>
        /// Each of these nine events carries the original notification's sender and
        /// VariableDescriptionEventArgs built from the variable description and device name; the
        /// boolean success flag from the source notification is not passed on.
        /// </summary>
        public event VariableDescriptionEventHandler VariableDescriptionActivatedForGlobalPlatform;
        public event VariableDescriptionEventHandler VariableDescriptionToBeAddedForGlobalPlatform;
        public event VariableDescriptionEventHandler VariableDescriptionAddingForGlobalPlatform;
        public event VariableDescriptionEventHandler VariableDescriptionAddedForGlobalPlatform;
        public event VariableDescriptionEventHandler VariableDescriptionToBeReloadedForGlobalPlatform;
        public event VariableDescriptionEventHandler VariableDescriptionReloadingForGlobalPlatform;
        public event VariableDescriptionEventHandler VariableDescriptionReloadedForGlobalPlatform;
        public event VariableDescriptionEventHandler VariableDescriptionNewlyCreatedForGlobalPlatform;
        public event VariableDescriptionEventHandler VariableDescriptionLoadedForForGlobalPlatform;
        /// <summary>
        /// Declared with new, these hide the base class's events of the same names: a subscriber
        /// holding a BnFlexRayPlatform reference attaches to the base event, whereas the handlers
        /// in this class raise only these hiding events.
        /// </summary>
        public new event EventHandler PlatformWentOffline;
        public new event EventHandler PlatformWentOnline;
        /// <summary>
        /// Raised with this object as sender when the looked-up platform reports connection or
        /// disconnection, so subscribers see this adapter object rather than the underlying
        /// platform.
        /// </summary>
        public event EventHandler PlatformConnected;
        public event EventHandler PlatformDisconnected;
        #endregion

        #region Public Members    
        /// <summary>
        /// Stores the owning project and the platform name; the name field is what every
        /// variable-description handler compares incoming device names against, and no
        /// subscriptions are made here.
        /// </summary>
        public BnProjectFlexRayPlatform(BnProject ProjectManager, string PlatformName)
        {
            this.BnProject = ProjectManager;
            platformName = PlatformName;           
        }
        #endregion        

        #region Public functions
        /// <summary>
        /// Connect relevant events
        /// </summary>
        public void Connect()
        {            
            ((IConnectionEvents)PlatformManagementHelper.GetPlatformByName( this.PlatformName)).PlatformConnected += OnPlatformConnected;
            ((IConnectionEvents)PlatformManagementHelper.GetPlatformByName(this.PlatformName)).PlatformDisconnected += OnPlatformDisconnected;
            // The two lines above look the platform up by name at call time and cast it to
            // IConnectionEvents, so the returned object must be non-null and implement that
            // interface, or the cast or subscription throws. These nine subscriptions attach to
            // the adapter's single shared event source, so each connected instance receives every
            // notification and relies on the device-name check in its handlers to keep only its
            // own. Calling Connect twice attaches each handler twice and doubles every forwarded
            // event.
            Adapter.Instance.EventSourceBase.VariableDescrToBeReloaded += new VariableDescrEventHandler(EventSourceBase_VariableDescrToBeReloaded);
            Adapter.Instance.EventSourceBase.VariableDescrReloading += new VariableDescrEventHandler(EventSourceBase_VariableDescrReloading);
            Adapter.Instance.EventSourceBase.VariableDescrReloaded += new VariableDescrEventHandler(EventSourceBase_VariableDescrReloaded);
            Adapter.Instance.EventSourceBase.VariableDescrActivated += new VariableDescrEventHandler(EventSourceBase_VariableDescrActivated);
            Adapter.Instance.EventSourceBase.VariableDescrToBeAdded += new VariableDescrEventHandler(EventSourceBase_VariableDescrToBeAdded);
            Adapter.Instance.EventSourceBase.VariableDescrAdding += new VariableDescrEventHandler(EventSourceBase_VariableDescrAdding);
            Adapter.Instance.EventSourceBase.VariableDescrAdded += new VariableDescrEventHandler(EventSourceBase_VariableDescrAdded);
            Adapter.Instance.EventSourceBase.VariableDescrNewlyCreated += new VariableDescrEventHandler(EventSourceBase_VariableDescrNewlyCreated);
            Adapter.Instance.EventSourceBase.VariableDescrLoaded += new VariableDescrEventHandler(EventSourceBase_VariableDescrLoaded);
        }

        /// <summary>
        /// Disconnect registered events
        /// </summary>
        public void Disconnect()
        {
            ((IConnectionEvents)PlatformManagementHelper.GetPlatformByName(this.PlatformName)).PlatformConnected -= OnPlatformConnected;
            ((IConnectionEvents)PlatformManagementHelper.GetPlatformByName(this.PlatformName)).PlatformDisconnected -= OnPlatformDisconnected;
            // Removing with a freshly created delegate works because delegate removal matches on
            // target object and method, not on the delegate instance, so each line detaches one
            // handler added by Connect; the name lookup above is repeated, so it reaches whatever
            // object GetPlatformByName returns at that moment.
            Adapter.Instance.EventSourceBase.VariableDescrToBeReloaded -= new VariableDescrEventHandler(EventSourceBase_VariableDescrToBeReloaded);
            Adapter.Instance.EventSourceBase.VariableDescrReloading -= new VariableDescrEventHandler(EventSourceBase_VariableDescrReloading);
            Adapter.Instance.EventSourceBase.VariableDescrReloaded -= new VariableDescrEventHandler(EventSourceBase_VariableDescrReloaded);
            Adapter.Instance.EventSourceBase.VariableDescrActivated -= new VariableDescrEventHandler(EventSourceBase_VariableDescrActivated);
            Adapter.Instance.EventSourceBase.VariableDescrToBeAdded -= new VariableDescrEventHandler(EventSourceBase_VariableDescrToBeAdded);
            Adapter.Instance.EventSourceBase.VariableDescrAdding -= new VariableDescrEventHandler(EventSourceBase_VariableDescrAdding);
            Adapter.Instance.EventSourceBase.VariableDescrAdded -= new VariableDescrEventHandler(EventSourceBase_VariableDescrAdded);
            Adapter.Instance.EventSourceBase.VariableDescrNewlyCreated -= new VariableDescrEventHandler(EventSourceBase_VariableDescrNewlyCreated);
            Adapter.Instance.EventSourceBase.VariableDescrLoaded -= new VariableDescrEventHandler(EventSourceBase_VariableDescrLoaded);
        }
        #endregion

        #region Private functions
       
        /// <summary>
        /// Raised when Platform went online calibration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlatformOnlineCalibrationStarted(Object sender, EventArgs e)
        {
            // Raises the hiding PlatformWentOnline event with this object as sender and fresh
            // empty arguments; the incoming sender and arguments are dropped.
            if (PlatformWentOnline != null)
                PlatformWentOnline(this, new EventArgs());
        }

        /// <summary>
        /// Raised when Platform stopped online calibration
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlatformOnlineCalibrationStopped(object sender, EventArgs e)
        {
            if (PlatformWentOffline != null)
                PlatformWentOffline(this, new EventArgs());
        }

        /// <summary>
        /// Raised when Platform is connected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPlatformConnected(Object sender, EventArgs e)
        {
            // The null check skips raising when no subscriber is attached, since invoking a null
            // event delegate would throw.
            if (PlatformConnected != null)
                PlatformConnected(this, new EventArgs());
        }

        /// <summary>
        /// Raised when Platform is Disconnected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPlatformDisconnected(Object sender, EventArgs e)
        {
            if (PlatformDisconnected != null)
                PlatformDisconnected(this, new EventArgs());
        }

        /// <summary>
        /// All nine variable-description handlers share one shape: the notification is forwarded to
        /// the matching event only if the adapter's LoadBNVConfigurations flag is true and the
        /// device name equals this platform's name ignoring case, and the original sender is kept,
        /// unlike the connection events.
        /// </summary>
        void EventSourceBase_VariableDescrNewlyCreated(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            // The flag is checked first, so when it is false no name comparison happens. Example:
            // with platformName "FlexRay1", a notification for device "flexray1" passes, one for
            // "FlexRay2" is dropped, and a null deviceName fails the comparison and is dropped as
            // well.
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionNewlyCreatedForGlobalPlatform != null)
                {
                    // Only the variable description and device name go into the event arguments;
                    // subscribers cannot tell from them whether the source reported success.
                    VariableDescriptionNewlyCreatedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }

        void EventSourceBase_VariableDescrToBeAdded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionToBeAddedForGlobalPlatform != null)
                {
                    VariableDescriptionToBeAddedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }
        /// <summary>
        /// Subscribers of VariableDescriptionAddingForGlobalPlatform receive the event source's
        /// sender, not this object, so they cannot assume the sender is a BnProjectFlexRayPlatform.
        /// </summary>
        void EventSourceBase_VariableDescrAdding(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionAddingForGlobalPlatform != null)
                {
                    VariableDescriptionAddingForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }
        /// <summary>
        /// The succeeded argument is ignored here as in the other handlers, so an add reported as
        /// failed by the source is forwarded the same way as a successful one.
        /// </summary>
        void EventSourceBase_VariableDescrAdded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionAddedForGlobalPlatform != null)
                {
                    VariableDescriptionAddedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }
        void EventSourceBase_VariableDescrActivated(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionActivatedForGlobalPlatform != null)
                {
                    VariableDescriptionActivatedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }
        /// <summary>
        /// The three reload handlers each read the flag when their own notification arrives, so if
        /// LoadBNVConfigurations changes between the to-be-reloaded, reloading and reloaded
        /// notifications, a subscriber sees only the stages raised while it was true.
        /// </summary>
        void EventSourceBase_VariableDescrToBeReloaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionToBeReloadedForGlobalPlatform != null)
                {
                    VariableDescriptionToBeReloadedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }
        void EventSourceBase_VariableDescrReloading(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionReloadingForGlobalPlatform != null)
                {
                    VariableDescriptionReloadingForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }
        void EventSourceBase_VariableDescrReloaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionReloadedForGlobalPlatform != null)
                {
                    VariableDescriptionReloadedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }
        /// <summary>
        /// Forwards the loaded notification to VariableDescriptionLoadedForForGlobalPlatform under
        /// the same flag and name filter as the other handlers.
        /// </summary>
        void EventSourceBase_VariableDescrLoaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionLoadedForForGlobalPlatform != null)
                {
                    VariableDescriptionLoadedForForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }
        #endregion
    }
}
