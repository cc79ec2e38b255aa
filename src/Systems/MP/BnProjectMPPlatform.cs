using System;
using System.Linq;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.Common.BasicVarDesc;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.MP
{
    /// <summary>
    /// A BusNavigator Project ControlDesk ClassicPlatform is encapsulated by
    /// the BnProjectMPPlatform class. Derived from the BnMPPlatform class,
    /// it serves adaption to the ControlDesk ClassicPlatform.
    /// </summary>
    public class BnProjectMPPlatform : BnMPPlatform
    {
        /// <summary>
        /// Occurs when a variable description was activated.
        /// </summary>
        public event VariableDescriptionEventHandler VariableDescriptionActivatedForGlobalPlatform;

        /// <summary>
        /// Occurs when a variable description is going to be added.
        /// </summary>
        public event VariableDescriptionEventHandler VariableDescriptionToBeAddedForGlobalPlatform;

        /// <summary>
        /// Occurs when a variable description is added.
        /// </summary>
        public event VariableDescriptionEventHandler VariableDescriptionAddingForGlobalPlatform;

        /// <summary>
        /// Occurs when a variable description was added and the variable was
        /// assigned.
        /// </summary>
        public event VariableDescriptionEventHandler VariableDescriptionAddedForGlobalPlatform;

        /// <summary>
        /// Occurs when a variable description is going to be reloaded.
        /// </summary>
        public event VariableDescriptionEventHandler VariableDescriptionToBeReloadedForGlobalPlatform;

        /// <summary>
        /// Occurs when a variable description is reloading.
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
        /// Occurs when a variable description was loaded.
        /// </summary>
        public event VariableDescriptionEventHandler VariableDescriptionLoadedForForGlobalPlatform;

        /// <summary>
        /// Occurs when the configurated platform went offline.
        /// </summary>
        public event EventHandler PlatformWentOffline;

        /// <summary>
        /// Occurs when the configurated platform went online;
        /// </summary>
        public event EventHandler PlatformWentOnline;

        /// <summary>
        /// Occurs when the configurated global platform is connected.
        /// </summary>
        public event EventHandler PlatformConnected;

        /// <summary>
        /// Occurs when the configurated global platform is disconnected.
        /// </summary>
        public event EventHandler PlatformDisconnected;        
        
        /// <summary>
        /// Initializes a new instance of the BnProjectMPPlatform class
        /// based on the specified BnProject instance and platform name.
        /// </summary>
        /// <param name="ProjectManager">Reference to BnProject instance.</param>
        /// <param name="PlatformName">The platform name that will be encapsulated by this instance.</param>
        public BnProjectMPPlatform(BnProject ProjectManager, String PlatformName)
        {
            // BnProject and platformName are inherited from BnMPPlatform; PlatformName, used by
            // Connect and Disconnect, presumably reads the field set here, so the name must be
            // final before Connect is called.
            BnProject = ProjectManager;
            platformName = PlatformName;
        }

        /// <summary>
        /// Connects all configurated global platforms.
        /// </summary>
        public void Connect()
        {
            // The platform is looked up by name again on every call rather than cached, so Connect
            // and Disconnect each resolve whatever object PlatformManagementHelper currently
            // returns for this name. If the platform object is replaced between the two calls,
            // Disconnect removes the handlers from the new object and the old object keeps
            // references to this instance.
            PlatformManagementHelper.GetPlatformByName(PlatformName).PlatformOnlineCalibrationStarted += new EventHandler<EventArgs>(PlatformOnlineCalibrationStarted);
            PlatformManagementHelper.GetPlatformByName(PlatformName).PlatformOnlineCalibrationStopped += new EventHandler<EventArgs>(PlatformOnlineCalibrationStopped);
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
        /// Disconnects all configurated global platforms.
        /// </summary>
        public void Disconnect()
        {
            // Removing a delegate built with new works because delegate equality compares target
            // and method, not the delegate instance. Calling Disconnect without a prior Connect is
            // harmless for these events, and calling Connect twice attaches each handler twice, so
            // every notice would then be raised twice until Disconnect is called twice.
            PlatformManagementHelper.GetPlatformByName(PlatformName).PlatformOnlineCalibrationStarted -= new EventHandler<EventArgs>(PlatformOnlineCalibrationStarted);
            PlatformManagementHelper.GetPlatformByName(PlatformName).PlatformOnlineCalibrationStopped -= new EventHandler<EventArgs>(PlatformOnlineCalibrationStopped);
            // Adapter.Instance.EventSourceBase is shared by every platform adapter, so each
            // instance receives notices for all devices and filters them by name in the handlers
            // below.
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

        /// <summary>
        /// A handler for the online calibration start event.
        /// </summary>
        /// <param name="sender">Sender object as specified in <see cref="EventHandler"/>.</param>
        /// <param name="e">Event argument as specified in <see cref="EventHandler"/>.</param>
        private void PlatformOnlineCalibrationStarted(object sender, EventArgs e)
        {
            // The null check and the call read the event field twice; if the last subscriber
            // detaches on another thread between them, the call throws NullReferenceException.
            // Copying the field to a local before testing keeps the two reads consistent.
            if (PlatformWentOnline != null)
            {
                // Calibration start is reported as the platform going online; this instance
                // replaces the original sender, and the incoming EventArgs are not passed on.
                PlatformWentOnline(this, new EventArgs());
            }
        }
        
        /// <summary>
        /// A handler for the online calibration stop event.
        /// </summary>
        /// <param name="sender">Sender object as specified in <see cref="EventHandler"/>.</param>
        /// <param name="e">Event argument as specified in <see cref="EventHandler"/>.</param>
        private void PlatformOnlineCalibrationStopped(object sender, EventArgs e)
        {
            if (PlatformWentOffline != null)
            {
                // Calibration stop is reported as going offline, mirroring the start handler with
                // the same sender substitution.
                PlatformWentOffline(this, new EventArgs());
            }
        }

        /// <summary>
        /// A handler for the platform connect event.
        /// </summary>
        /// <param name="sender">Sender object as specified in <see cref="EventHandler"/>.</param>
        /// <param name="e">Event argument as specified in <see cref="EventHandler"/>.</param>
        private void OnPlatformConnected(object sender, EventArgs e)
        {
            // No event is attached to this handler in Connect, so PlatformConnected is raised only
            // if a derived class or other code wires OnPlatformConnected to a source.
            if (PlatformConnected != null)
            {
                PlatformConnected(this, new EventArgs());
            }
        }
        
        /// <summary>
        /// A handler for the platform disconnect event.
        /// </summary>
        /// <param name="sender">Sender object as specified in <see cref="EventHandler"/>.</param>
        /// <param name="e">Event argument as specified in <see cref="EventHandler"/>.</param>
        private void OnPlatformDisconnected(object sender, EventArgs e)
        {
            // Like OnPlatformConnected, this handler is not attached in Connect, so
            // PlatformDisconnected depends on wiring done elsewhere.
            if (PlatformDisconnected != null)
            {
                PlatformDisconnected(this, new EventArgs());
            }
        }

        /// <summary>
        /// A handler for the created event.
        /// </summary>
        /// <param name="sender">Sender object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="variableDescription">Referencing IVDVariableDescription object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="deviceName">Name of the device to be added as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="succeeded">State if succeeded.</param>
        private void EventSourceBase_VariableDescrNewlyCreated(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            // Notices pass only when configuration loading is enabled and the device name matches
            // this platform ignoring case under the current culture; for example "Platform1" and
            // "PLATFORM1" both match. The flag is read on every event, so toggling it takes effect
            // immediately without reconnecting. A null deviceName simply fails the match, while a
            // null platformName would throw here.
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionNewlyCreatedForGlobalPlatform != null)
                {
                    // Unlike the calibration handlers, the original sender is forwarded unchanged.
                    // The succeeded flag is dropped, so subscribers cannot tell a failed creation
                    // from a successful one.
                    VariableDescriptionNewlyCreatedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }

        /// <summary>
        /// A handler for the tobeadded event.
        /// </summary>
        /// <param name="sender">Sender object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="variableDescription">Referencing IVDVariableDescription object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="deviceName">Name of the device to be added as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="succeeded">State if succeeded.</param>
        private void EventSourceBase_VariableDescrToBeAdded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            // Same filter as the other variable description handlers: the enable flag first, then
            // a case-insensitive device name match.
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionToBeAddedForGlobalPlatform != null)
                {
                    // The succeeded flag is not carried in VariableDescriptionEventArgs; only the
                    // description and the device name reach subscribers.
                    VariableDescriptionToBeAddedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }

        /// <summary>
        /// A handler for the adding event.
        /// </summary>
        /// <param name="sender">Sender object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="variableDescription">Referencing IVDVariableDescription object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="deviceName">Name of the device to be added as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="succeeded">State if succeeded.</param>
        private void EventSourceBase_VariableDescrAdding(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            // Filtered the same way as the other variable description notices; an adding notice
            // from another device is ignored silently.
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionAddingForGlobalPlatform != null)
                {
                    VariableDescriptionAddingForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }

        /// <summary>
        /// A handler for the added event.
        /// </summary>
        /// <param name="sender">Sender object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="variableDescription">Referencing IVDVariableDescription object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="deviceName">Name of the device to be added as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="succeeded">State if succeeded.</param>
        private void EventSourceBase_VariableDescrAdded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            // Added notices pass under the same flag and name rule as the to-be-added and adding
            // notices, so subscribers see the three stages only for this platform.
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionAddedForGlobalPlatform != null)
                {
                    VariableDescriptionAddedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }

        /// <summary>
        /// A handler for the activated event.
        /// </summary>
        /// <param name="sender">Sender object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="variableDescription">Referencing IVDVariableDescription object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="deviceName">Name of the device to be added as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="succeeded">State if succeeded.</param>
        private void EventSourceBase_VariableDescrActivated(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            // Activation notices follow the same enable flag and name filter, even though
            // activation is not a loading step.
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionActivatedForGlobalPlatform != null)
                {
                    VariableDescriptionActivatedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }

        /// <summary>
        /// A handler for the tobereloaded event.
        /// </summary>
        /// <param name="sender">Sender object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="variableDescription">Referencing IVDVariableDescription object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="deviceName">Name of the device to be added as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="succeeded">State if succeeded.</param>
        private void EventSourceBase_VariableDescrToBeReloaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            // Reload notices for this platform are filtered like the add notices; when loading is
            // disabled, subscribers miss the whole to-be-reloaded, reloading and reloaded
            // sequence.
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionToBeReloadedForGlobalPlatform != null)
                {
                    VariableDescriptionToBeReloadedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }

        /// <summary>
        /// A handler for the reloading event.
        /// </summary>
        /// <param name="sender">Sender object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="variableDescription">Referencing IVDVariableDescription object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="deviceName">Name of the device to be added as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="succeeded">State if succeeded.</param>
        private void EventSourceBase_VariableDescrReloading(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            // Same flag and case-insensitive name check as the other reload stages.
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionReloadingForGlobalPlatform != null)
                {
                    VariableDescriptionReloadingForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }

        /// <summary>
        /// A handler for the reloaded event.
        /// </summary>
        /// <param name="sender">Sender object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="variableDescription">Referencing IVDVariableDescription object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="deviceName">Name of the device to be added as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="succeeded">State if succeeded.</param>
        private void EventSourceBase_VariableDescrReloaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            // Same filter; the succeeded flag of the reload is not forwarded.
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionReloadedForGlobalPlatform != null)
                {
                    VariableDescriptionReloadedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }

        /// <summary>
        /// A handler for the loaded event.
        /// </summary>
        /// <param name="sender">Sender object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="variableDescription">Referencing IVDVariableDescription object as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="deviceName">Name of the device to be added as specified in <see cref="VariableDescrEventHandler"/>.</param>
        /// <param name="succeeded">State if succeeded.</param>
        private void EventSourceBase_VariableDescrLoaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            // Loaded notices are raised through VariableDescriptionLoadedForForGlobalPlatform,
            // whose name carries a doubled "For"; subscribers must use that exact name.
            if (Adapter.Instance.LoadBNVConfigurations && platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                if (VariableDescriptionLoadedForForGlobalPlatform != null)
                {
                    VariableDescriptionLoadedForForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
                }
            }
        }
    }
}
