using System;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.GlobalStateManagerInternalLib5;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
    /// <summary>
    /// Bridges two global subscriptions into .NET events: state changes become platform
    /// online/offline events, and notifications become variable description events. Connect must
    /// run before any event fires, and Disconnect only after Connect.
    /// </summary>
    public class GSMEventHandler : IGlobalNotifyDataSink, IGlobalStateDataSink
    {
        /// <summary>
        /// The cookies stay -1 until Connect fills them; Disconnect passes them back to unadvise
        /// the matching subscription.
        /// </summary>
        private int notifyCookie = -1;
        private int stateCookie = -1;
        private readonly GSMPriorityLevel _gsmPriorityLevel;

        /// <summary>
        /// These flags tie a later completion or NewlyCreated notify to the action that started it.
        /// They are checked in the order activate, reload, add, so if several were ever set,
        /// activate wins.
        /// </summary>
        private bool reloadInProgress = false;
        private bool activateInProgress = false;
        private bool addInProgress = false;

        private IGlobalNotifyCCPoint ccGN;
        private IGlobalStateCCPoint ccGS;

        /// <summary>
        /// The priority level is used only for the notification subscription; the state
        /// subscription always uses 25000.
        /// </summary>
        public GSMEventHandler(GSMPriorityLevel gsmPriorityLevel)
        {
            _gsmPriorityLevel = gsmPriorityLevel;
        }

        public void Connect()
        {
            #region Variable description notify
            // The sink interface GUID tells the connection point which callback interface this
            // object implements.
            Guid guidNotify = typeof(IGlobalNotifyDataSink).GUID;
            ccGN = ServiceProviderHelper.GetService<IGlobalNotifyCCPoint>();
            // The returned cookie is kept so Disconnect can end exactly this subscription.
            ccGN.AdviseForNotification(ref guidNotify, this, -1, (int)_gsmPriorityLevel, out notifyCookie);
            #endregion

            #region State changed
            Guid guidState = typeof(IGlobalStateDataSink).GUID;
            ccGS = ServiceProviderHelper.GetService<IGlobalStateCCPoint>();
            // The state subscription passes a fixed 25000 rather than the constructor's priority
            // level.
            ccGS.AdviseForState(ref guidState, this, -1, 25000, out stateCookie);
            #endregion
        }

        /// <summary>
        /// Calling this before Connect, or twice, dereferences a null connection point and throws.
        /// Each point is cleared after unadvising so that a stale reference is not reused.
        /// </summary>
        public void Disconnect()
        {
            #region Variable description notify
            ccGN.UnadviseNotification(notifyCookie);
            ccGN = null;
            #endregion

            #region State notify
            ccGS.UnadviseState(stateCookie);
            ccGS = null;
            #endregion
        }

        #region Event Managment IGlobalStateDataSink Members

        /// <summary>
        /// Handles the OnPreStateChange-Method, the state Experimentation Mode has to be active.
        /// </summary>
        /// <param name="StateID">Event ID. Indicates the experimentation mode when the experiment should go online, when going offline indicates that the experiment is going offline, when offline shows that the experiment is offline.</param>
        /// <param name="NewValue">The new state</param>
        /// <param name="OldValue">The old state</param>
        /// <param name="Param1">Not used</param>
        /// <param name="Param2">Not used</param>
        /// <param name="Param3">Not used</param>
        public void OnPreStateChange(int StateID, int NewValue, int OldValue, object Param1, object Param2, object Param3)
        {
            // Only state ID 1 is handled. The direction comes from comparing values: a larger new
            // value means going online, and a smaller one means going offline. Equal values raise
            // nothing.
            if (StateID == 1)
            {
                if (NewValue > OldValue) // Going online
                {
                    // The platform scan is skipped when nobody subscribes, so no service lookup or
                    // COM calls are spent.
                    if (PlatformGoingOnline != null)
                    {
                        IExperimentPlatformAccess expAccess = ServiceProviderHelper.GetService<IExperimentPlatformAccess>();
                        if (expAccess != null)
                        {
                            // One event is raised per platform, and only for platforms whose state
                            // 3 reads 768. Other platforms in the experiment are ignored.
                            foreach (IPlatformObject platform in expAccess.GetPlatforms(ExperimentPlatformAccessScope.Experiment))
                            {
                                object state;
                                ((IDeviceState2)platform.PoInternalInterfaces).GetState(3, out state);
                                // Casting to int assumes GetState returns a boxed int; any other
                                // type throws InvalidCastException here.
                                if ((int)state == 768)
                                {
                                    this.InvokePlatformGoingOnline(new PlatformEventArgs(platform.PoExperimentName));
                                }
                            }
                        }
                    }
                }
                else if (OldValue > NewValue) // Going offline
                {
                    if (PlatformGoingOffline != null)
                    {
                        // Unlike the online branch, there is no null check here, so a missing
                        // service throws NullReferenceException.
                        IExperimentPlatformAccess expAccess = ServiceProviderHelper.GetService<IExperimentPlatformAccess>();
                        foreach (IPlatformObject platform in expAccess.GetPlatforms(ExperimentPlatformAccessScope.Experiment))
                        {
                            object state;
                            ((IDeviceState2)platform.PoInternalInterfaces).GetState(3, out state);
                            // Offline events go to platforms reporting either 256 or 1024.
                            if ((int)state == 256 || (int)state == 1024)
                            {
                                this.InvokePlatformGoingOffline(new PlatformEventArgs(platform.PoExperimentName));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Intentionally empty; only the pre and post phases are relayed.
        /// </summary>
        public void OnStateChange(int StateID, int NewValue, int OldValue, object Param1, object Param2, object Param3)
        {
        }

        /// <summary>
        /// Handles the OnPostStateChange-Method, the state Experimentation Mode has to be active.
        /// </summary>
        /// <param name="StateID">Event ID. Indicates the experimentation mode when the experiment should go online, when going offline indicates that the experiment is going offline, when offline shows that the experiment is offline.</param>
        /// <param name="NewValue">The new state</param>
        /// <param name="OldValue">The old state</param>
        /// <param name="Param1">Not used</param>
        /// <param name="Param2">Not used</param>
        /// <param name="Param3">Not used</param>
        public void OnPostStateChange(int StateID, int NewValue, int OldValue, object Param1, object Param2, object Param3)
        {
            // This mirrors OnPreStateChange with the same state filters, but it raises the Went
            // events instead of the Going ones.
            if (StateID == 1)
            {
                if (NewValue > OldValue) // Went online
                {
                    if (PlatformWentOnline != null)
                    {
                        IExperimentPlatformAccess expAccess = ServiceProviderHelper.GetService<IExperimentPlatformAccess>();
                        if (expAccess != null)
                        {
                            foreach (IPlatformObject platform in expAccess.GetPlatforms(ExperimentPlatformAccessScope.Experiment))
                            {
                                object state;
                                ((IDeviceState2)platform.PoInternalInterfaces).GetState(3, out state);
                                if ((int)state == 768)
                                {
                                    this.InvokePlatformWentOnline(new PlatformEventArgs(platform.PoExperimentName));
                                }
                            }
                        }
                    }
                }
                else if (OldValue > NewValue) // Went offline
                {
                    if (PlatformWentOffline != null)
                    {
                        // There is no null check on the service here, the same as in the
                        // pre-change offline branch.
                        IExperimentPlatformAccess expAccess = ServiceProviderHelper.GetService<IExperimentPlatformAccess>();
                        foreach (IPlatformObject platform in expAccess.GetPlatforms(ExperimentPlatformAccessScope.Experiment))
                        {
                            object state;
                            ((IDeviceState2)platform.PoInternalInterfaces).GetState(3, out state);
                            if ((int)state == 256 || (int)state == 1024)
                            {
                                this.InvokePlatformWentOffline(new PlatformEventArgs(platform.PoExperimentName));
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Event Managment IGlobalNotifyDataSink Members

        /// <summary>
        /// Handles the OnGlobalNotify-Method and informs subscribers about variable description changes.
        /// </summary>
        /// <param name="NotifyID">The ID of the notification.</param>
        /// <param name="Param1">The deleted variable description, or the step state of a device action.</param>
        /// <param name="Param2">The created variable description, or the variable description of a device action.</param>
        /// <param name="Param3">Not used</param>
        public void OnGlobalNotify(int NotifyID, object Param1, object Param2, object Param3)
        {
            // Simple notify deletion
            if ((int)GlobalNotifyEvent.DeviceListToBeDeleted == NotifyID)
            {
                // A direct cast throws if Param1 is not a variable description. The device name is
                // passed as an empty string, not looked up.
                IVDVariableDescription deviceDescr = (IVDVariableDescription)Param1;
                InvokeVariableDescrToBeDeleted(deviceDescr, "", true);
                return;
            }

            // Newly created notify
            if ((int)GlobalNotifyEvent.NewlyCreated == NotifyID)
            {
                // Simple notify new creation
                IVDVariableDescription deviceDescr = (IVDVariableDescription)Param2;
                string sDeviceName = VariableDescriptionHelper.GetDeviceName(deviceDescr);
                // A creation that happens during an activate, reload or add is reported as that
                // action's "in progress" event. Only an unprompted creation is raised as
                // NewlyCreated.
                if (activateInProgress == true)
                {
                    InvokeVariableDescrActivating(deviceDescr, sDeviceName, true);
                }
                else if (reloadInProgress == true)
                {
                    InvokeVariableDescrReloading(deviceDescr, sDeviceName, true);
                }
                else if (addInProgress == true)
                {
                    InvokeVariableDescrAdding(deviceDescr, sDeviceName, true);
                }
                else
                {
                    InvokeVariableDescrNewlyCreated(deviceDescr, sDeviceName, true);
                }
                // Returning here stops a NewlyCreated ID from also being tested against the device
                // action branch.
                return;
            }

            // Handle Reload/Activate notify
            if ((int)GlobalNotifyEvent.CollectorDeviceAction == NotifyID &&
                Param1 is int && Param2 is IVDVariableDescription)
            {
                // The type checks above guarantee the cast succeeds and the unboxing of Param1 is
                // valid.
                IVDVariableDescription deviceDescr = Param2 as IVDVariableDescription;
                string sDeviceName = VariableDescriptionHelper.GetDeviceName(deviceDescr);
                // Param1 gives the action step. Steps 1, 2 and 3 set a flag and announce the start
                // of add, activate or reload. Steps 4, 5 and 6 end whichever action is flagged.
                // Only 6 reports success, while 4 and 5 report failure.
                if (1 == (int)Param1)
                {
                    // The flag stays set until step 4, 5 or 6 arrives. Until then, every
                    // NewlyCreated notify is reported as Adding.
                    addInProgress = true;
                    this.InvokeVariableDescrToBeAdded(deviceDescr, sDeviceName, true);
                }
                else if (2 == (int)Param1)
                {
                    activateInProgress = true;
                    this.InvokeVariableDescrToBeActivated(deviceDescr, sDeviceName, true);
                }
                else if (3 == (int)Param1)
                {
                    reloadInProgress = true;
                    this.InvokeVariableDescrToBeReloaded(deviceDescr, sDeviceName, true);
                }
                else if (6 == (int)Param1)
                {
                    // Only one flag is cleared per completion. If none is set, the completion is
                    // dropped silently.
                    if (activateInProgress == true)
                    {
                        activateInProgress = false;
                        this.InvokeVariableDescrActivated(deviceDescr, sDeviceName, true);
                    }
                    else if (reloadInProgress == true)
                    {
                        reloadInProgress = false;
                        this.InvokeVariableDescrReloaded(deviceDescr, sDeviceName, true);
                    }
                    else if (addInProgress == true)
                    {
                        addInProgress = false;
                        this.InvokeVariableDescrAdded(deviceDescr, sDeviceName, true);
                    }
                }
                else if (5 == (int)Param1)
                {
                    if (activateInProgress == true)
                    {
                        activateInProgress = false;
                        this.InvokeVariableDescrActivated(deviceDescr, sDeviceName, false);
                    }
                    else if (reloadInProgress == true)
                    {
                        reloadInProgress = false;
                        this.InvokeVariableDescrReloaded(deviceDescr, sDeviceName, false);
                    }
                    else if (addInProgress == true)
                    {
                        addInProgress = false;
                        this.InvokeVariableDescrAdded(deviceDescr, sDeviceName, false);
                    }
                }
                else if (4 == (int)Param1)
                {
                    if (activateInProgress == true)
                    {
                        activateInProgress = false;
                        this.InvokeVariableDescrActivated(deviceDescr, sDeviceName, false);
                    }
                    else if (reloadInProgress == true)
                    {
                        reloadInProgress = false;
                        this.InvokeVariableDescrReloaded(deviceDescr, sDeviceName, false);
                    }
                    else if (addInProgress == true)
                    {
                        addInProgress = false;
                        this.InvokeVariableDescrAdded(deviceDescr, sDeviceName, false);
                    }
                }
            }
        }
        #endregion

        #region InvokeVariableDesciption

        /// <summary>
        /// Descriptions whose parent is a description group are suppressed, so events are raised
        /// only for top-level descriptions. If variabledescription is null, this throws.
        /// </summary>
        private bool CanInvoke(IVDVariableDescription variabledescription)
        {
            // The "Parent != null" test is redundant with "is", because is returns false for null.
            return !(variabledescription.Parent != null && variabledescription.Parent is IVDVariableDescriptionGroup);
        }

        /// <summary>
        ///  Informs subscribers that a variable description is about to be uploaded.
        /// </summary>
        /// <param name="variabledescription"></param>
        /// <param name="devicename"></param>
        /// <param name="succeeded"></param>
        public void InvokeVariableDescrToBeReloaded(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            // The CanInvoke filter runs before the subscriber check, so a nested description never
            // reaches handlers even when someone subscribes.
            if (!CanInvoke(variabledescription)) return;
            if (VariableDescrToBeReloaded != null)
                VariableDescrToBeReloaded(this, variabledescription, devicename, succeeded);
        }

        /// <summary>
        ///  Informs subscribers that the variable description is currently uploading.
        /// </summary>
        /// <param name="variabledescription"></param>
        /// <param name="devicename"></param>
        /// <param name="succeeded"></param>
        public void InvokeVariableDescrReloading(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            if (!CanInvoke(variabledescription)) return;
            if (VariableDescrReloading != null)
                VariableDescrReloading(this, variabledescription, devicename, succeeded);
        }

        /// <summary>
        ///  Informs subscribers that the variable description was successfully uploaded.
        /// </summary>
        /// <param name="variabledescription"></param>
        /// <param name="devicename"></param>
        /// <param name="succeeded"></param>
        public void InvokeVariableDescrReloaded(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            if (!CanInvoke(variabledescription)) return;
            if (VariableDescrReloaded != null)
                VariableDescrReloaded(this, variabledescription, devicename, succeeded);
        }

        /// <summary>
        ///  Informs subscribers that a variable description is about to be changed.
        /// </summary>
        /// <param name="variabledescription"></param>
        /// <param name="devicename"></param>
        /// <param name="succeeded"></param>
        public void InvokeVariableDescrToBeActivated(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            if (!CanInvoke(variabledescription)) return;
            if (VariableDescrToBeActivated != null)
                VariableDescrToBeActivated(this, variabledescription, devicename, succeeded);
        }

        /// <summary>
        ///  Informs subscribers that a new variable description is about to be created and activated.
        /// </summary>
        /// <param name="variabledescription"></param>
        /// <param name="devicename"></param>
        /// <param name="succeeded"></param>
        public void InvokeVariableDescrActivating(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            if (!CanInvoke(variabledescription)) return;
            if (VariableDescrActivating != null)
                VariableDescrActivating(this, variabledescription, devicename, succeeded);
        }

        /// <summary>
        ///  Informs subscribers that a variable description was successfully changed.
        /// </summary>
        /// <param name="variabledescription"></param>
        /// <param name="devicename"></param>
        /// <param name="succeeded"></param>
        public void InvokeVariableDescrActivated(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            if (!CanInvoke(variabledescription)) return;
            if (VariableDescrActivated != null)
                VariableDescrActivated(this, variabledescription, devicename, succeeded);
        }

        /// <summary>
        ///  Informs subscribers that a new variable description is about to be created and added to the experiment.
        /// </summary>
        /// <param name="variabledescription"></param>
        /// <param name="devicename"></param>
        /// <param name="succeeded"></param>
        public void InvokeVariableDescrToBeAdded(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            if (!CanInvoke(variabledescription)) return;
            if (VariableDescrToBeAdded != null)
                VariableDescrToBeAdded(this, variabledescription, devicename, succeeded);
        }

        /// <summary>
        ///  Informs subscribers that a new variable description is currently creating and adding to the experiment.
        /// </summary>
        /// <param name="variabledescription"></param>
        /// <param name="devicename"></param>
        /// <param name="succeeded"></param>
        public void InvokeVariableDescrAdding(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            if (!CanInvoke(variabledescription)) return;
            if (VariableDescrAdding != null)
                VariableDescrAdding(this, variabledescription, devicename, succeeded);
        }

        /// <summary>
        ///  Informs subscribers that a new variable description was successfully created and added to the experiment.
        /// </summary>
        /// <param name="variabledescription"></param>
        /// <param name="devicename"></param>
        /// <param name="succeeded"></param>
        public void InvokeVariableDescrAdded(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            if (!CanInvoke(variabledescription)) return;
            if (VariableDescrAdded != null)
                VariableDescrAdded(this, variabledescription, devicename, succeeded);
        }

        /// <summary>
        ///  Informs subscribers that a new variable description was created by a platform event.
        /// </summary>
        /// <param name="variabledescription"></param>
        /// <param name="devicename"></param>
        /// <param name="succeeded"></param>
        public void InvokeVariableDescrNewlyCreated(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            if (!CanInvoke(variabledescription)) return;
            if (VariableDescrNewlyCreated != null)
                VariableDescrNewlyCreated(this, variabledescription, devicename, succeeded);
        }

        /// <summary>
        ///  Informs subscribers that a variable description is going to be deleted.
        /// </summary>
        /// <param name="variabledescription"></param>
        /// <param name="devicename"></param>
        /// <param name="succeeded"></param>
        public void InvokeVariableDescrToBeDeleted(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            if (!CanInvoke(variabledescription)) return;
            if (VariableDescrToBeDeleted != null)
                VariableDescrToBeDeleted(this, variabledescription, devicename, succeeded);
        }

        /// <summary>
        /// Informs subscribers that a variable description is about to be reloaded.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrToBeReloaded;

        /// <summary>
        ///  Informs subscribers that a variable description is currently reloading.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrReloading;

        /// <summary>
        ///  Informs subscribers that a variable description was reloaded.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrReloaded;

        /// <summary>
        ///  Informs subscribers that a variable description is about to be changed.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrToBeActivated;

        /// <summary>
        ///  Informs subscribers that a new variable description is about to be created and activated.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrActivating;

        /// <summary>
        ///  Informs subscribers that a variable description was successfully changed.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrActivated;

        /// <summary>
        ///  Informs subscribers that a new variable description is about to be created and added to the experiment.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrToBeAdded;

        /// <summary>
        ///  Informs subscribers that a new variable description is currently creating and adding to the experiment.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrAdding;

        /// <summary>
        ///  Informs subscribers that a new variable description was successfully created and added to the experiment.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrAdded;

        /// <summary>
        ///  Informs subscribers that a new variable description was created by a platform event.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrNewlyCreated;

        /// <summary>
        ///  Informs subscribers that a variable description is going to be deleted.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrToBeDeleted;
        #endregion

        #region Invoke Platform

        /// <summary>
        /// Informs subscribers that the platform went online.
        /// </summary>
        /// <param name="platformeventargs"></param>
        public void InvokePlatformWentOnline(PlatformEventArgs platformeventargs)
        {
            // This uses the check-then-invoke pattern on the event field. It is not atomic if a
            // handler unsubscribes on another thread between the check and the call.
            if (PlatformWentOnline != null)
            {
                PlatformWentOnline(this, platformeventargs);
            }
        }

        /// <summary>
        /// Informs subscribers that the platform went offline.
        /// </summary>
        /// <param name="platformeventargs"></param>
        public void InvokePlatformWentOffline(PlatformEventArgs platformeventargs)
        {
            if (PlatformWentOffline != null)
            {
                PlatformWentOffline(this, platformeventargs);
            }
        }

        /// <summary>
        /// Informs subscribers that the platform is going online.
        /// </summary>
        /// <param name="platformeventargs"></param>
        public void InvokePlatformGoingOnline(PlatformEventArgs platformeventargs)
        {
            if (PlatformGoingOnline != null)
            {
                PlatformGoingOnline(this, platformeventargs);
            }
        }

        /// <summary>
        /// Informs subscribers that the platform is going offline.
        /// </summary>
        /// <param name="platformeventargs"></param>
        public void InvokePlatformGoingOffline(PlatformEventArgs platformeventargs)
        {
            if (PlatformGoingOffline != null)
            {
                PlatformGoingOffline(this, platformeventargs);
            }
        }

        /// <summary>
        /// Informs subscribers that the platform went online.
        /// </summary>
        public event PlatformEventHandler PlatformWentOnline;

        /// <summary>
        /// Informs subscribers that the platform went offline.
        /// </summary>
        public event PlatformEventHandler PlatformWentOffline;

        /// <summary>
        /// Informs subscribers that the platform is going online.
        /// </summary>
        public event PlatformEventHandler PlatformGoingOnline;

        /// <summary>
        /// Informs subscribers that the platform is going offline.
        /// </summary>
        public event PlatformEventHandler PlatformGoingOffline;

        #endregion
    }
}
