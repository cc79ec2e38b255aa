using System;
using PM = torneTec.InterfaceDefinitions.PlatformManagement;
using VD = torneTec.Common.BasicVarDesc;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.SP
{
    /// <summary>
    /// Specializes a BnProjectPlatform to make it suitable for an SPPlatform.
    /// </summary>
    public class BnProjectSPPlatform : BnSPPlatform
    {
        //constructor
        public BnProjectSPPlatform(BnProject ProjectManager, string PlatformName): base()
        {
            // The constructor stores only the project and the name. No event subscriptions exist
            // until Connect is called. Calling Connect twice adds every handler twice, and each
            // relayed event then fires twice.
            this.BnProject = ProjectManager;
            this.platformName = PlatformName;
        }
        
        #region Connect & Disconnect
        /// <summary>
        /// Connect to the BnProjectSPPlatform and activate the statuses monitoring.
        /// This is specific to the projectSPPlatform as the statuses monitoring for
        /// emulator platfoms does not depend on the project activation.
        /// </summary>
        public void Connect()
        {
            //register for events from ControlDesk/PSB
            PM.ICalibrationEvents platform = (PM.ICalibrationEvents) PlatformManagementHelper.GetPlatformByName(PlatformName);

            // PlatformManagementHelper returns an object that is cast to ICalibrationEvents. A
            // direct cast throws InvalidCastException if the object does not implement that
            // interface. If the lookup returns null, the next line throws NullReferenceException.
            platform.PlatformOnlineCalibrationStarted += new EventHandler<EventArgs>(PlatformOnlineCalibrationStarted);
            platform.PlatformOnlineCalibrationStopped += new EventHandler<EventArgs>(PlatformOnlineCalibrationStopped);
            // PlatformGoingOffline comes from the shared Adapter event source and not from the
            // platform object. The handler therefore filters the events by platform name.
            Adapter.Instance.EventSourceBase.PlatformGoingOffline += new PlatformEventHandler(EventSourceBase_PlatformGoingOffline);

            //register for variable events from ControlDesk/PSB
            //register for loaded below, as this will cascade for follow-up events
            Adapter.Instance.EventSourceBase.VariableDescrToBeReloaded += new VariableDescrEventHandler(EventSourceBase_VariableDescrToBeReloaded);
            // The reload events are ToBeReloaded, Reloading and Reloaded. Activated follows them.
            // Each is relayed under its own ForGlobalPlatform event.
            Adapter.Instance.EventSourceBase.VariableDescrReloading += new VariableDescrEventHandler(EventSourceBase_VariableDescrReloading);
            Adapter.Instance.EventSourceBase.VariableDescrReloaded += new VariableDescrEventHandler(EventSourceBase_VariableDescrReloaded);
            Adapter.Instance.EventSourceBase.VariableDescrActivated += new VariableDescrEventHandler(EventSourceBase_VariableDescrActivated);

            // The add events are ToBeAdded, Adding and Added. NewlyCreated follows them.
            Adapter.Instance.EventSourceBase.VariableDescrToBeAdded += new VariableDescrEventHandler(EventSourceBase_VariableDescrToBeAdded);
            Adapter.Instance.EventSourceBase.VariableDescrAdding += new VariableDescrEventHandler(EventSourceBase_VariableDescrAdding);
            Adapter.Instance.EventSourceBase.VariableDescrAdded += new VariableDescrEventHandler(EventSourceBase_VariableDescrAdded);
            Adapter.Instance.EventSourceBase.VariableDescrNewlyCreated += new VariableDescrEventHandler(EventSourceBase_VariableDescrNewlyCreated);

            // Loaded is registered last because subscribing to it cascades into follow-up events.
            // The handlers for those follow-up events should already be attached before it.
            Adapter.Instance.EventSourceBase.VariableDescrLoaded += new VariableDescrEventHandler(EventSourceBase_VariableDescrLoaded);
        }

        /// <summary>
        /// Disconnect from the BnProjectSPPlatform.
        /// </summary>
        public void Disconnect() 
        {
            //unregister events from PlatformManager and PSB
            PM.ICalibrationEvents platform = (PM.ICalibrationEvents)PlatformManagementHelper.GetPlatformByName(PlatformName);
            // Removing a handler works only if the delegate equals the one that was added. A new
            // delegate counts as equal when it has the same target and method. If Connect was
            // never called, the removal does nothing and raises no error. GetPlatformByName is
            // looked up again here, so it must still return the same platform object that Connect
            // subscribed to.
            platform.PlatformOnlineCalibrationStarted -= new EventHandler<EventArgs>(PlatformOnlineCalibrationStarted);
            platform.PlatformOnlineCalibrationStopped -= new EventHandler<EventArgs>(PlatformOnlineCalibrationStopped);
            Adapter.Instance.EventSourceBase.PlatformGoingOffline -= new PlatformEventHandler(EventSourceBase_PlatformGoingOffline);

            //unregister events from PlatformManager and PSB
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

        #region Platform Management / Calibration event handling
        
        /// <summary>
        /// The platform is switching to online calibration mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlatformOnlineCalibrationStarted(object sender, EventArgs e)
        {
            //inform the subscribers of the platform that it went online
            if (this.PlatformWentOnline != null)
            {
                // A fresh EventArgs is sent with this as the sender, so subscribers get the
                // platform rather than the platform manager.
                PlatformWentOnline(this, new EventArgs());
            }
        }

        /// <summary>
        /// The platform is no longer in online calibration mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlatformOnlineCalibrationStopped(object sender, EventArgs e)
        {
            //inform the subscribers of the platform that it went offline
            if (this.PlatformWentOffline != null)
            {
                // The Stopped signal from the platform is exposed to subscribers as
                // PlatformWentOffline.
                PlatformWentOffline(this, new EventArgs());
            }
        }

        /// <summary>
        /// The platform is going offline. Invoked by the Platform Manager.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="platformEventArgs"></param>
        private void EventSourceBase_PlatformGoingOffline(object sender, PlatformEventArgs platformEventArgs)
        {
            //inform the subscribers of the platform that it is going offline
            if (this.PlatformGoingOffline != null && platformEventArgs.platformName == this.PlatformName)
            {
                // This relays the shared PlatformGoingOffline event, but only for this platform's
                // name.
                PlatformGoingOffline(this, new EventArgs());
            }
        }

        /// <summary>
        /// An EventHandler for the BnSP set supplied here for easier debugging. The actual OnPlatformConnected
        /// functionality depends on the type of platform
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPlatformConnected(object sender, EventArgs e)
        {
            //inform the subscribers of the platform that it connected
            if (this.PlatformConnected != null)
            {
                // This handler is never subscribed within this class. It raises PlatformConnected
                // with this as the sender.
                PlatformConnected(this, new EventArgs());
            }
        }

        /// <summary>
        /// An EventHandler for the BnSP set supplied here for easier debugging. The actual OnPlatformDisconnected
        /// functionality depends on the type of platform
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnPlatformDisconnected(object sender, EventArgs e)
        {
            //inform the subscribers of the platform that it disconnected
            if (this.PlatformDisconnected != null)
            {
                // This handler is never subscribed within this class. It raises
                // PlatformDisconnected with this as the sender.
                PlatformDisconnected(this, new EventArgs());
            }
        }
        #endregion

        #region Variable event handling

        /// <summary>
        /// Invoked when a variable description has been newly created for a Platform
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescription"></param>
        /// <param name="deviceName"></param>
        /// <param name="succeeded"></param>
        private void EventSourceBase_VariableDescrNewlyCreated(object sender, VD.IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            // The same two-part filter is repeated in every variable handler. If either check is
            // removed here, descriptions from other platforms would be relayed. The succeeded flag
            // is never forwarded, so subscribers cannot tell a failed step from a successful one.
            if (Adapter.Instance.LoadBNVConfigurations && this.platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase)) 
            {
                //expose the event
                if (this.VariableDescriptionNewlyCreatedForGlobalPlatform != null) VariableDescriptionNewlyCreatedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
            }
        }      

        /// <summary>
        /// Invoked before a variable is added to a Platform
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescription"></param>
        /// <param name="deviceName"></param>
        /// <param name="succeeded"></param>
        private void EventSourceBase_VariableDescrToBeAdded(object sender, VD.IVDVariableDescription variableDescription, string deviceName, bool succeeded) 
        {
            if (Adapter.Instance.LoadBNVConfigurations && this.platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                //expose the event
                if (this.VariableDescriptionToBeAddedForGlobalPlatform != null) VariableDescriptionToBeAddedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
            }
        }

        /// <summary>
        /// Invoked while adding a variable description to a Platform
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescription"></param>
        /// <param name="deviceName"></param>
        /// <param name="succeeded"></param>
        private void EventSourceBase_VariableDescrAdding(object sender, VD.IVDVariableDescription variableDescription, string deviceName, bool succeeded) 
        {
            if (Adapter.Instance.LoadBNVConfigurations && this.platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                //expose the event
                if (this.VariableDescriptionAddingForGlobalPlatform != null) VariableDescriptionAddingForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
            }
        }

        /// <summary>
        /// Invoked after a variable description has been added to a Platform
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescription"></param>
        /// <param name="deviceName"></param>
        /// <param name="succeeded"></param>
        private void EventSourceBase_VariableDescrAdded(object sender, VD.IVDVariableDescription variableDescription, string deviceName, bool succeeded) 
        {
            if (Adapter.Instance.LoadBNVConfigurations && this.platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                //expose the event
                if (this.VariableDescriptionAddedForGlobalPlatform != null) VariableDescriptionAddedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
            }
        }

        /// <summary>
        /// Invoked every time a variable description has been activated in a Platform.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescription"></param>
        /// <param name="deviceName"></param>
        /// <param name="succeeded"></param>
        private void EventSourceBase_VariableDescrActivated(object sender, VD.IVDVariableDescription variableDescription, string deviceName, bool succeeded) 
        {
            if (Adapter.Instance.LoadBNVConfigurations && this.platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                //expose the event
                if (this.VariableDescriptionActivatedForGlobalPlatform != null) VariableDescriptionActivatedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
            }
        }

        /// <summary>
        /// Invoked before a variable description is reloaded.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescription"></param>
        /// <param name="deviceName"></param>
        /// <param name="succeeded"></param>
        private void EventSourceBase_VariableDescrToBeReloaded(object sender, VD.IVDVariableDescription variableDescription, string deviceName, bool succeeded) 
        {
            if (Adapter.Instance.LoadBNVConfigurations && this.platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                //expose the event
                if (this.VariableDescriptionToBeReloadedForGlobalPlatform != null) VariableDescriptionToBeReloadedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
            }
        }

        /// <summary>
        /// Invoked while removing and adding variable descriptions.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescription"></param>
        /// <param name="deviceName"></param>
        /// <param name="succeeded"></param>
        private void EventSourceBase_VariableDescrReloading(object sender, VD.IVDVariableDescription variableDescription, string deviceName, bool succeeded) 
        {
            if (Adapter.Instance.LoadBNVConfigurations && this.platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                //expose the event
                if (this.VariableDescriptionReloadingForGlobalPlatform != null) VariableDescriptionReloadingForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
            }
        }

        /// <summary>
        /// Invoked after removing and adding variable descriptions.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescription"></param>
        /// <param name="deviceName"></param>
        /// <param name="succeeded"></param>
        private void EventSourceBase_VariableDescrReloaded(object sender, VD.IVDVariableDescription variableDescription, string deviceName, bool succeeded) 
        {
            if (Adapter.Instance.LoadBNVConfigurations && this.platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                //expose the event
                if (this.VariableDescriptionReloadedForGlobalPlatform != null) VariableDescriptionReloadedForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
            }
        }

        /// <summary>
        /// Invoked after all events have been induced.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="variableDescription"></param>
        /// <param name="deviceName"></param>
        /// <param name="succeeded"></param>
        private void EventSourceBase_VariableDescrLoaded(object sender, VD.IVDVariableDescription variableDescription, string deviceName, bool succeeded) 
        {
            // Loaded is the last step of a load, so it is hooked last in Connect. Like the other
            // variable handlers, it relays only while Adapter.Instance.LoadBNVConfigurations is
            // true and deviceName matches this platform's name, ignoring case under the current
            // culture. The original sender is passed on instead of this, so subscribers see the
            // event source rather than the platform.
            if (Adapter.Instance.LoadBNVConfigurations && this.platformName.Equals(deviceName, StringComparison.CurrentCultureIgnoreCase))
            {
                //expose the event
                if (this.VariableDescriptionLoadedForForGlobalPlatform != null) VariableDescriptionLoadedForForGlobalPlatform(sender, new VariableDescriptionEventArgs(variableDescription, deviceName));
            }
        }
        #endregion 

        #region Declare Events

        /// <summary>
        /// The public variable events are raised only through the handlers above. If
        /// LoadBNVConfigurations is false, none of them fire.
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
        /// These are raised only while handlers are attached. Within this class that means the span
        /// between Connect and Disconnect.
        /// </summary>
        public event EventHandler PlatformWentOffline;
        public event EventHandler PlatformWentOnline;
        public event EventHandler PlatformGoingOffline;
        public event EventHandler PlatformConnected;
        public event EventHandler PlatformDisconnected;
        #endregion 
    }
}
