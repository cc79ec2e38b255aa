/*
 * Turns calibration events from one named platform, and variable-description events from the
 * adapter's shared event source, into events raised by this per-platform object. Connect
 * subscribes the private handlers, and Disconnect removes the same handlers, so the two calls must
 * be paired. Each variable-description handler forwards an event only when
 * Adapter.Instance.LoadBNVConfigurations is set and the event's device name matches platformName,
 * ignoring case. The forwarded event keeps the original sender and wraps the description and
 * device name in VariableDescriptionEventArgs. The calibration start and stop handlers re-raise as
 * PlatformWentOnline and PlatformWentOffline, with this object as the sender.
 */
using System;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.Common.BasicVarDesc;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.Scalexio
{
    /// <summary>
    /// Class BnProjectScalexioPlatform
    /// </summary>
    public class BnProjectScalexioPlatform : BnScalexioPlatform
    {
        /// <summary>
        /// VariableDescriptionActivatedForGlobalPlatform
        /// </summary>
        public event VariableDescriptionEventHandler VariableDescriptionActivatedForGlobalPlatform;

        /// <summary>
        /// VariableDescriptionToBeAddedForGlobalPlatform
        /// </summary>
        public event VariableDescriptionEventHandler VariableDescriptionToBeAddedForGlobalPlatform;

        /// <summary>
        /// VariableDescriptionAddingForGlobalPlatform
        /// </summary>
        public event VariableDescriptionEventHandler VariableDescriptionAddingForGlobalPlatform;

        /// <summary>
        /// VariableDescriptionAddedForGlobalPlatform
        /// </summary>
        public event VariableDescriptionEventHandler VariableDescriptionAddedForGlobalPlatform;

        /// <summary>
        /// VariableDescriptionToBeReloadedForGlobalPlatform
        /// </summary>
        public event VariableDescriptionEventHandler VariableDescriptionToBeReloadedForGlobalPlatform;

        /// <summary>
        /// VariableDescriptionReloadingForGlobalPlatform
        /// </summary>
        public event VariableDescriptionEventHandler VariableDescriptionReloadingForGlobalPlatform;

        /// <summary>
        /// VariableDescriptionReloadedForGlobalPlatform
        /// </summary>
        public event VariableDescriptionEventHandler VariableDescriptionReloadedForGlobalPlatform;

        /// <summary>
        /// VariableDescriptionNewlyCreatedForGlobalPlatform
        /// </summary>
        public event VariableDescriptionEventHandler VariableDescriptionNewlyCreatedForGlobalPlatform;

        /// <summary>
        /// VariableDescriptionLoadedForForGlobalPlatform
        /// </summary>
        public event VariableDescriptionEventHandler VariableDescriptionLoadedForForGlobalPlatform;


        /// <summary>
        /// Global platform went offline
        /// </summary>
        public event EventHandler PlatformWentOffline;

        /// <summary>
        /// Global platform went online.
        /// </summary>
        public event EventHandler PlatformWentOnline;

        /// <summary>
        /// Global platform connected
        /// </summary>
        public event EventHandler PlatformConnected;

        /// <summary>
        /// Global platform disconnected
        /// </summary>
        public event EventHandler PlatformDisconnected;

        /// <summary>
        /// Initializes a new instance of the <see cref="BnProjectScalexioPlatform"/> class.
        /// </summary>
        /// <param name="ProjectManager">The project manager.</param>
        /// <param name="PlatformName">Name of the platform.</param>
        public BnProjectScalexioPlatform(BnProject ProjectManager, string PlatformName)
        {
            // platformName is the value every variable-description handler compares the incoming
            // device name against. Connect and Disconnect resolve the platform through the
            // PlatformName member instead.
            BnProject = ProjectManager;
            platformName = PlatformName;
        }

        /// <summary>
        /// Connects this instance.
        /// </summary>
        public void Connect()
        {
            ((ICalibrationEvents) PlatformManagementHelper.GetPlatformByName(PlatformName)).PlatformOnlineCalibrationStarted += PlatformOnlineCalibrationStarted;
            ((ICalibrationEvents) PlatformManagementHelper.GetPlatformByName(PlatformName)).PlatformOnlineCalibrationStopped += PlatformOnlineCalibrationStopped;

            // The event source is shared by the whole adapter, so this instance receives events
            // for every device, and the handlers do the per-platform filtering. Each Connect call
            // adds another subscription, so calling it twice makes each matching event forward
            // twice.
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
        /// Disconnects this instance.
        /// </summary>
        public void Disconnect()
        {
            ((ICalibrationEvents) PlatformManagementHelper.GetPlatformByName(PlatformName)).PlatformOnlineCalibrationStarted -= PlatformOnlineCalibrationStarted;
            ((ICalibrationEvents) PlatformManagementHelper.GetPlatformByName(PlatformName)).PlatformOnlineCalibrationStopped -= PlatformOnlineCalibrationStopped;

            // These must name the same method groups that Connect added. Otherwise the shared
            // Adapter.Instance event source keeps a reference to this instance, which then goes on
            // forwarding events.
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

        /// <summary>
        /// When online calibration starts on the platform, PlatformWentOnline is raised. The sender
        /// is replaced with this wrapper, and fresh, empty EventArgs are sent.
        /// </summary>
        private void PlatformOnlineCalibrationStarted(object sender, EventArgs e)
        {
            // The event field is null when nothing has subscribed, and invoking it would then
            // throw.
            if (PlatformWentOnline != null)
            {
                PlatformWentOnline(this, new EventArgs());
            }
        }


        /// <summary>
        /// This mirrors the start handler: when online calibration stops, PlatformWentOffline is
        /// raised with this object as the sender.
        /// </summary>
        private void PlatformOnlineCalibrationStopped(object sender, EventArgs e)
        {
            if (PlatformWentOffline != null)
            {
                PlatformWentOffline(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises PlatformConnected with this object as the sender. The incoming sender and args
        /// are not passed on.
        /// </summary>
        private void OnPlatformConnected(object sender, EventArgs e)
        {
            if (PlatformConnected != null)
            {
                PlatformConnected(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises PlatformDisconnected in the same way, with this object as the sender and new
        /// EventArgs.
        /// </summary>
        private void OnPlatformDisconnected(object sender, EventArgs e)
        {
            if (PlatformDisconnected != null)
            {
                PlatformDisconnected(this, new EventArgs());
            }
        }


        /// <summary>
        /// Every forwarding handler below shares this shape. The succeeded flag is received, but
        /// the event args that are raised carry only the description and the device name.
        /// </summary>
        private void EventSourceBase_VariableDescrNewlyCreated(object sender,
            IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            // Forwarding needs both conditions to hold. For example, with platformName
            // "ScalexioA", a deviceName of "scalexioa" passes, while "ScalexioB" returns early. If
            // LoadBNVConfigurations is false, nothing is forwarded whatever the name. A null
            // deviceName makes Equals return false, so the handler returns.
            if (
                !(Adapter.Instance.LoadBNVConfigurations &&
                  platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)))
                return;

            // The delegate is copied to a local first, so a subscriber removed between the null
            // check and the call cannot turn the invocation into a null call.
            var handler = VariableDescriptionNewlyCreatedForGlobalPlatform;
            if (handler != null)
                handler(sender, new VariableDescriptionEventArgs(variableDescription,deviceName));
        }

        /// <summary>
        /// This applies the same filter and maps the source's to-be-added notification onto
        /// VariableDescriptionToBeAddedForGlobalPlatform.
        /// </summary>
        private void EventSourceBase_VariableDescrToBeAdded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (
                !(Adapter.Instance.LoadBNVConfigurations &&
                  platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)))
                return;

            // The original sender is passed through unchanged, unlike the platform-state events,
            // which substitute this object.
            var handler = VariableDescriptionToBeAddedForGlobalPlatform;
            if (handler != null)
                handler(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
        }

        /// <summary>
        /// Maps the adding notification onto VariableDescriptionAddingForGlobalPlatform, using the
        /// same name and flag filter.
        /// </summary>
        private void EventSourceBase_VariableDescrAdding(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (
                !(Adapter.Instance.LoadBNVConfigurations &&
                  platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)))
                return;

            var handler = VariableDescriptionAddingForGlobalPlatform;
            if (handler != null)
                handler(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
        }

        /// <summary>
        /// Maps the added notification onto VariableDescriptionAddedForGlobalPlatform. Which of the
        /// add stages fire, and in what order, is decided by the event source and not here.
        /// </summary>
        private void EventSourceBase_VariableDescrAdded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (
                !(Adapter.Instance.LoadBNVConfigurations &&
                  platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)))
                return;

            var handler = VariableDescriptionAddedForGlobalPlatform;
            if (handler != null)
                handler(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
        }

        /// <summary>
        /// Maps the activated notification onto VariableDescriptionActivatedForGlobalPlatform.
        /// Activations for other devices, or any activation while LoadBNVConfigurations is off, are
        /// dropped.
        /// </summary>
        private void EventSourceBase_VariableDescrActivated(object sender,
            IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (
                !(Adapter.Instance.LoadBNVConfigurations &&
                  platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)))
                return;

            var handler = VariableDescriptionActivatedForGlobalPlatform;
            if (handler != null)
                handler(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
        }

        /// <summary>
        /// Maps the to-be-reloaded notification onto
        /// VariableDescriptionToBeReloadedForGlobalPlatform, using the same filter.
        /// </summary>
        private void EventSourceBase_VariableDescrToBeReloaded(object sender,
            IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (
                !(Adapter.Instance.LoadBNVConfigurations &&
                  platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)))
                return;

            var handler = VariableDescriptionToBeReloadedForGlobalPlatform;
            if (handler != null)
                handler(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
        }

        /// <summary>
        /// Maps the reloading notification onto VariableDescriptionReloadingForGlobalPlatform.
        /// </summary>
        private void EventSourceBase_VariableDescrReloading(object sender,
            IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (
               !(Adapter.Instance.LoadBNVConfigurations &&
                 platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)))
                return;

            var handler = VariableDescriptionReloadingForGlobalPlatform;
            if (handler != null)
                handler(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
        }

        /// <summary>
        /// Maps the reloaded notification onto VariableDescriptionReloadedForGlobalPlatform. The
        /// reload stages use the same filter as the add stages, so subscribers see either all
        /// matching stages or none of them.
        /// </summary>
        private void EventSourceBase_VariableDescrReloaded(object sender,
            IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (
                !(Adapter.Instance.LoadBNVConfigurations &&
                  platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)))
                return;

            var handler = VariableDescriptionReloadedForGlobalPlatform;
            if (handler != null)
                handler(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
        }

        /// <summary>
        /// Maps the loaded notification onto VariableDescriptionLoadedForForGlobalPlatform, the
        /// event whose name repeats "For".
        /// </summary>
        private void EventSourceBase_VariableDescrLoaded(object sender,
            IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            if (
                !(Adapter.Instance.LoadBNVConfigurations &&
                  platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)))
                return;

            // A new VariableDescriptionEventArgs is built for each forwarded event, so no argument
            // object is shared between events.
            var handler = VariableDescriptionLoadedForForGlobalPlatform;
            if (handler != null)
                handler(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
        }
    }
}
