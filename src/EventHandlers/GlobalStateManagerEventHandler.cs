/*
 * Relays variable-description and platform notifications from two GSMEventHandler sources to this
 * class's own public events. One source is built with the low config-adapter priority level and
 * the other with the high one. Connect connects each source and attaches the private handlers.
 * Disconnect detaches them and disconnects the sources, so the two calls belong in pairs. The
 * high-level source feeds the before and in-progress stages, to-be-deleted, both offline
 * notifications, and its newly-created notification, which is re-raised as ToBeNewlyCreated; the
 * low-level source feeds the completed reloaded, activated, added, newly-created and went-online
 * stages. Each forwarded notification is re-raised through a public Invoke method with this object
 * as sender.
 */
using System.Windows.Forms;

using torneTec.GlobalStateManagerInternalLib5;

using torneTec.Common.BasicVarDesc;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
    /// <summary>
    /// The Invoke methods are public, so other code can raise any of these events directly, without
    /// a notification from either GSM source; subscribers cannot tell the two paths apart.
    /// </summary>
    public class GlobalStateManagerEventHandler
    {
        /// <summary>
        /// Fires before a VariableDescr is to be reloaded.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrToBeReloaded;

        /// <summary>
        /// Fires while a VariableDescr is being reloaded, but before it is reloaded.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrReloading;

        /// <summary>
        /// Fires when a Variable is reloaded.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrReloaded;

        /// <summary>
        /// Fires before a VariableDescr is going to be activated.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrToBeActivated;

        /// <summary>
        /// Fires while a VariableDescr is being activated, but before it is activated.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrActivating;

        /// <summary>
        /// Fires when a VariableDescr is activated.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrActivated;

        /// <summary>
        /// Fires before a VariableDescr is going to be added.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrToBeAdded;

        /// <summary>
        /// Fires while a VariableDescr is being added.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrAdding;

        /// <summary>
        /// Fires when a VariableDescr is added.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrAdded;

        /// <summary>
        /// Fires before the VariableDescr is newly updated, this occures, if the interface of the platform has changed.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrToBeNewlyCreated;

        /// <summary>
        /// Fires while a VariableDescr is newly created.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrNewlyCreating;

        /// <summary>
        /// Fires after a VariableDescr is newly cerated.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrNewlyCreated;

        /// <summary>
        /// Fires before a VariableDescr will be deleted.
        /// </summary>
        public event VariableDescrEventHandler VariableDescrToBeDeleted;

        /// <summary>
        /// Fires when the platform goes online.
        /// </summary>
        public event PlatformEventHandler PlatformWentOnline;

        /// <summary>
        /// Fires when the platform goes offline.
        /// </summary>
        public event PlatformEventHandler PlatformWentOffline;

        /// <summary>
        /// Fires before the platform goes offline.
        /// </summary>
        public event PlatformEventHandler PlatformGoingOffline;

        /// <summary>
        /// Created once in the constructor and never replaced, so Connect and Disconnect always act
        /// on the same instance; its handlers forward the completed stages and the went-online
        /// notification.
        /// </summary>
        private GSMEventHandler lowGsmEventHandler;
        /// <summary>
        /// Also created once in the constructor; its handlers forward the to-be and in-progress
        /// stages, to-be-deleted, going-offline and went-offline notifications.
        /// </summary>
        private GSMEventHandler highGsmEventHandler;

        /// <summary>
        /// Only builds the two sources. Nothing is connected or subscribed here, so a new instance
        /// raises no events until Connect is called.
        /// </summary>
        public GlobalStateManagerEventHandler()
        {
            lowGsmEventHandler = new GSMEventHandler(GSMPriorityLevel.PERF_CONFIG_ADAPTER_LOW);
            highGsmEventHandler = new GSMEventHandler(GSMPriorityLevel.PERF_CONFIG_ADAPTER_HIGH);
        }

        /// <summary>
        /// Each source is connected before its handlers are attached. Calling Connect twice without
        /// Disconnect in between attaches every handler a second time, because += appends to the
        /// multicast delegate, and each notification would then be re-raised twice.
        /// </summary>
        public void Connect()
        {
            lowGsmEventHandler.Connect();
            // Several low-level handlers attached below have empty bodies. They are attached
            // anyway, so Disconnect can mirror this list one to one.
            lowGsmEventHandler.VariableDescrToBeReloaded += new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrToBeReloaded);
            lowGsmEventHandler.VariableDescrReloading += new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrReloading);
            lowGsmEventHandler.VariableDescrReloaded += new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrReloaded);
            lowGsmEventHandler.VariableDescrToBeActivated += new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrToBeActivated);
            lowGsmEventHandler.VariableDescrActivating += new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrActivating);
            lowGsmEventHandler.VariableDescrActivated += new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrActivated);
            lowGsmEventHandler.VariableDescrToBeAdded += new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrToBeAdded);
            lowGsmEventHandler.VariableDescrAdding += new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrAdding);
            lowGsmEventHandler.VariableDescrAdded += new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrAdded);
            // The low-level newly-created notification becomes this class's
            // VariableDescrNewlyCreated. The same notification from the high-level source becomes
            // VariableDescrToBeNewlyCreated instead.
            lowGsmEventHandler.VariableDescrNewlyCreated += new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrNewlyCreated);
            // The low-level source is subscribed only to went-online and went-offline. Its
            // going-offline and to-be-deleted notifications are not listened to at all.
            lowGsmEventHandler.PlatformWentOnline += new PlatformEventHandler(lowGsmEventHandler_PlatformWentOnline);
            lowGsmEventHandler.PlatformWentOffline += new PlatformEventHandler(lowGsmEventHandler_PlatformWentOffline);

            // The high-level source is connected only after the whole low-level subscription is in
            // place.
            highGsmEventHandler.Connect();
            highGsmEventHandler.VariableDescrToBeReloaded += new VariableDescrEventHandler(highGsmEventHandler_VariableDescrToBeReloaded);
            highGsmEventHandler.VariableDescrReloading += new VariableDescrEventHandler(highGsmEventHandler_VariableDescrReloading);
            highGsmEventHandler.VariableDescrReloaded += new VariableDescrEventHandler(highGsmEventHandler_VariableDescrReloaded);
            highGsmEventHandler.VariableDescrToBeActivated += new VariableDescrEventHandler(highGsmEventHandler_VariableDescrToBeActivated);
            highGsmEventHandler.VariableDescrActivating += new VariableDescrEventHandler(highGsmEventHandler_VariableDescrActivating);
            highGsmEventHandler.VariableDescrActivated += new VariableDescrEventHandler(highGsmEventHandler_VariableDescrActivated);
            highGsmEventHandler.VariableDescrToBeAdded += new VariableDescrEventHandler(highGsmEventHandler_VariableDescrToBeAdded);
            highGsmEventHandler.VariableDescrAdding += new VariableDescrEventHandler(highGsmEventHandler_VariableDescrAdding);
            highGsmEventHandler.VariableDescrAdded += new VariableDescrEventHandler(highGsmEventHandler_VariableDescrAdded);
            // The high-level newly-created notification is mapped to the to-be-newly-created
            // stage, not the completed one.
            highGsmEventHandler.VariableDescrNewlyCreated += new VariableDescrEventHandler(highGsmEventHandler_VariableDescrNewlyCreated);
            // Only the high-level source is subscribed to to-be-deleted, so
            // VariableDescrToBeDeleted comes from this source alone.
            highGsmEventHandler.VariableDescrToBeDeleted += new VariableDescrEventHandler(highGsmEventHandler_VariableDescrToBeDeleted);
            highGsmEventHandler.PlatformWentOnline += new PlatformEventHandler(highGsmEventHandler_PlatformWentOnline);
            highGsmEventHandler.PlatformWentOffline += new PlatformEventHandler(highGsmEventHandler_PlatformWentOffline);
            // Only the high-level source is subscribed to going-offline.
            highGsmEventHandler.PlatformGoingOffline += new PlatformEventHandler(highGsmEventHandler_PlatformGoingOffline);
        }

        /// <summary>
        /// Handlers are detached before each source's Disconnect is called. Removing with a freshly
        /// created delegate still works because delegates compare equal when they wrap the same
        /// method on the same target.
        /// </summary>
        public void Disconnect()
        {
            lowGsmEventHandler.VariableDescrToBeReloaded -= new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrToBeReloaded);
            lowGsmEventHandler.VariableDescrReloading -= new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrReloading);
            lowGsmEventHandler.VariableDescrReloaded -= new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrReloaded);
            lowGsmEventHandler.VariableDescrToBeActivated -= new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrToBeActivated);
            lowGsmEventHandler.VariableDescrActivating -= new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrActivating);
            lowGsmEventHandler.VariableDescrActivated -= new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrActivated);
            lowGsmEventHandler.VariableDescrToBeAdded -= new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrToBeAdded);
            lowGsmEventHandler.VariableDescrAdding -= new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrAdding);
            lowGsmEventHandler.VariableDescrAdded -= new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrAdded);
            lowGsmEventHandler.VariableDescrNewlyCreated -= new VariableDescrEventHandler(lowGsmEventHandler_VariableDescrNewlyCreated);
            // Detaches the high-level source's to-be-deleted handler. It sits among the low-level
            // lines but affects only highGsmEventHandler, and it runs before the low-level source
            // is disconnected.
            highGsmEventHandler.VariableDescrToBeDeleted -= new VariableDescrEventHandler(highGsmEventHandler_VariableDescrToBeDeleted);
            lowGsmEventHandler.PlatformWentOnline -= new PlatformEventHandler(lowGsmEventHandler_PlatformWentOnline);
            lowGsmEventHandler.PlatformWentOffline -= new PlatformEventHandler(lowGsmEventHandler_PlatformWentOffline);
            // The low-level source is disconnected only after all its own handlers listed here
            // have been removed.
            lowGsmEventHandler.Disconnect();

            highGsmEventHandler.VariableDescrToBeReloaded -= new VariableDescrEventHandler(highGsmEventHandler_VariableDescrToBeReloaded);
            highGsmEventHandler.VariableDescrReloading -= new VariableDescrEventHandler(highGsmEventHandler_VariableDescrReloading);
            highGsmEventHandler.VariableDescrReloaded -= new VariableDescrEventHandler(highGsmEventHandler_VariableDescrReloaded);
            highGsmEventHandler.VariableDescrToBeActivated -= new VariableDescrEventHandler(highGsmEventHandler_VariableDescrToBeActivated);
            highGsmEventHandler.VariableDescrActivating -= new VariableDescrEventHandler(highGsmEventHandler_VariableDescrActivating);
            highGsmEventHandler.VariableDescrActivated -= new VariableDescrEventHandler(highGsmEventHandler_VariableDescrActivated);
            highGsmEventHandler.VariableDescrToBeAdded -= new VariableDescrEventHandler(highGsmEventHandler_VariableDescrToBeAdded);
            highGsmEventHandler.VariableDescrAdding -= new VariableDescrEventHandler(highGsmEventHandler_VariableDescrAdding);
            highGsmEventHandler.VariableDescrAdded -= new VariableDescrEventHandler(highGsmEventHandler_VariableDescrAdded);
            highGsmEventHandler.VariableDescrNewlyCreated -= new VariableDescrEventHandler(highGsmEventHandler_VariableDescrNewlyCreated);
            highGsmEventHandler.PlatformWentOnline -= new PlatformEventHandler(highGsmEventHandler_PlatformWentOnline);
            highGsmEventHandler.PlatformWentOffline -= new PlatformEventHandler(highGsmEventHandler_PlatformWentOffline);
            highGsmEventHandler.PlatformGoingOffline -= new PlatformEventHandler(highGsmEventHandler_PlatformGoingOffline);
            // The high-level source is disconnected last, after its remaining handlers are
            // removed.
            highGsmEventHandler.Disconnect();
        }

        #region Lowpriority GSM Level EventHandling
        /// <summary>
        /// Receives the low-level to-be-added notification and drops it; the public
        /// VariableDescrToBeAdded is raised only from the high-level source.
        /// </summary>
        void lowGsmEventHandler_VariableDescrToBeAdded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
        }

        void lowGsmEventHandler_VariableDescrAdding(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
        }

        /// <summary>
        /// Forwards the description, device name and success flag unchanged. The original sender is
        /// discarded and replaced by this object inside the Invoke method.
        /// </summary>
        void lowGsmEventHandler_VariableDescrAdded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            InvokeVariableDescrAdded(variableDescription, deviceName, succeeded);
        }

        /// <summary>
        /// Dropped here; VariableDescrToBeReloaded comes only from the high-level source.
        /// </summary>
        void lowGsmEventHandler_VariableDescrToBeReloaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
        }

        /// <summary>
        /// Dropped here; VariableDescrReloading comes only from the high-level source.
        /// </summary>
        void lowGsmEventHandler_VariableDescrReloading(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
        }

        /// <summary>
        /// Raises VariableDescrReloaded. The high-level source's reloaded notification is ignored,
        /// so this handler is the only route for that event.
        /// </summary>
        void lowGsmEventHandler_VariableDescrReloaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            InvokeVariableDescrReloaded(variableDescription, deviceName, succeeded);
        }

        /// <summary>
        /// Dropped here; VariableDescrToBeActivated comes only from the high-level source.
        /// </summary>
        void lowGsmEventHandler_VariableDescrToBeActivated(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
        }

        /// <summary>
        /// Dropped here; VariableDescrActivating comes only from the high-level source.
        /// </summary>
        void lowGsmEventHandler_VariableDescrActivating(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
        }

        /// <summary>
        /// Raises VariableDescrActivated. This is the only handler that does so, since the
        /// high-level activated handler is empty.
        /// </summary>
        void lowGsmEventHandler_VariableDescrActivated(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            InvokeVariableDescrActivated(variableDescription, deviceName, succeeded);
        }

        /// <summary>
        /// Raises VariableDescrNewlyCreated, the completed stage for this notification.
        /// </summary>
        void lowGsmEventHandler_VariableDescrNewlyCreated(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            InvokeVariableDescrNewlyCreated(variableDescription, deviceName, succeeded);
        }

        /// <summary>
        /// Dropped; PlatformWentOffline is raised only from the high-level source's went-offline
        /// notification.
        /// </summary>
        void lowGsmEventHandler_PlatformWentOffline(object sender, PlatformEventArgs platformEventArgs)
        {

        }

        /// <summary>
        /// Raises PlatformWentOnline. The high-level went-online handler is empty, so this is the
        /// only source of that event.
        /// </summary>
        void lowGsmEventHandler_PlatformWentOnline(object sender, PlatformEventArgs platformEventArgs)
        {
            InvokePlatformWentOnline(platformEventArgs);
        }
        #endregion

        #region Highpriority GSM Level EventHandling

        /// <summary>
        /// Raises VariableDescrToBeAdded from the high-level source, passing the arguments through
        /// unchanged.
        /// </summary>
        void highGsmEventHandler_VariableDescrToBeAdded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            InvokeVariableDescrToBeAdded(variableDescription, deviceName, succeeded);
        }

        /// <summary>
        /// Raises VariableDescrAdding from the high-level source.
        /// </summary>
        void highGsmEventHandler_VariableDescrAdding(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            InvokeVariableDescrAdding(variableDescription, deviceName, succeeded);
        }

        /// <summary>
        /// Dropped; VariableDescrAdded is raised only from the low-level source.
        /// </summary>
        void highGsmEventHandler_VariableDescrAdded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
        }

        /// <summary>
        /// Raises VariableDescrToBeReloaded from the high-level source.
        /// </summary>
        void highGsmEventHandler_VariableDescrToBeReloaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            InvokeVariableDescrToBeReloaded(variableDescription, deviceName, succeeded);
        }

        /// <summary>
        /// Raises VariableDescrReloading from the high-level source.
        /// </summary>
        void highGsmEventHandler_VariableDescrReloading(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            InvokeVariableDescrReloading(variableDescription, deviceName, succeeded);
        }

        /// <summary>
        /// Dropped; VariableDescrReloaded is raised only from the low-level source.
        /// </summary>
        void highGsmEventHandler_VariableDescrReloaded(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
        }

        /// <summary>
        /// Raises VariableDescrToBeActivated from the high-level source.
        /// </summary>
        void highGsmEventHandler_VariableDescrToBeActivated(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            InvokeVariableDescrToBeActivated(variableDescription, deviceName, succeeded);
        }

        /// <summary>
        /// Raises VariableDescrActivating from the high-level source.
        /// </summary>
        void highGsmEventHandler_VariableDescrActivating(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            InvokeVariableDescrActivating(variableDescription, deviceName, succeeded);
        }

        /// <summary>
        /// Dropped; VariableDescrActivated is raised only from the low-level source.
        /// </summary>
        void highGsmEventHandler_VariableDescrActivated(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
        }

        /// <summary>
        /// Maps the high-level newly-created notification to VariableDescrToBeNewlyCreated, while
        /// the low-level handler maps the same notification name to VariableDescrNewlyCreated.
        /// </summary>
        void highGsmEventHandler_VariableDescrNewlyCreated(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            InvokeVariableDescrToBeNewlyCreated(variableDescription, deviceName, succeeded);
        }

        /// <summary>
        /// Raises VariableDescrToBeDeleted. This is its only internal trigger, because the
        /// low-level source is never subscribed to this notification.
        /// </summary>
        void highGsmEventHandler_VariableDescrToBeDeleted(object sender, IVDVariableDescription variableDescription, string deviceName, bool succeeded)
        {
            InvokeVariableDescrToBeDeleted(variableDescription, deviceName, succeeded);
        }

        /// <summary>
        /// Raises PlatformWentOffline; the low-level went-offline handler is empty.
        /// </summary>
        void highGsmEventHandler_PlatformWentOffline(object sender, PlatformEventArgs platformEventArgs)
        {
            InvokePlatformWentOffline(platformEventArgs);
        }

        /// <summary>
        /// Dropped; PlatformWentOnline is raised only from the low-level source.
        /// </summary>
        void highGsmEventHandler_PlatformWentOnline(object sender, PlatformEventArgs platformEventArgs)
        {

        }

        /// <summary>
        /// Raises PlatformGoingOffline; this is the only subscription to going-offline.
        /// </summary>
        void highGsmEventHandler_PlatformGoingOffline(object sender, PlatformEventArgs platformEventArgs)
        {
            InvokePlatformGoingOffline(platformEventArgs);
        }

        #endregion

        #region Invoking

        /// <summary>
        /// Copies the event's delegate into a local before the null check. If another thread
        /// removes the last subscriber between the check and the call, p still holds the earlier
        /// list, so no NullReferenceException occurs. With no subscribers nothing happens. An
        /// exception thrown by one subscriber propagates to the caller and skips the subscribers
        /// after it in the invocation list.
        /// </summary>
        public void InvokeVariableDescrToBeReloaded(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            VariableDescrEventHandler p = VariableDescrToBeReloaded;
            if (p != null)
            {
                p(this, variabledescription, devicename, succeeded);
            }
        }

        /// <summary>
        /// Same copy-then-check pattern as the other Invoke methods; the sender seen by subscribers
        /// is always this object.
        /// </summary>
        public void InvokeVariableDescrReloading(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            VariableDescrEventHandler p = VariableDescrReloading;
            if (p != null)
            {
                p(this, variabledescription, devicename, succeeded);
            }
        }

        /// <summary>
        /// Reached internally from the low-level reloaded handler; the success flag is passed
        /// through exactly as received.
        /// </summary>
        public void InvokeVariableDescrReloaded(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            VariableDescrEventHandler p = VariableDescrReloaded;
            if (p != null)
            {
                p(this, variabledescription, devicename, succeeded);
            }
        }

        /// <summary>
        /// Reached internally from the high-level to-be-activated handler.
        /// </summary>
        public void InvokeVariableDescrToBeActivated(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            VariableDescrEventHandler p = VariableDescrToBeActivated;
            if (p != null)
            {
                p(this, variabledescription, devicename, succeeded);
            }
        }

        /// <summary>
        /// Reached internally from the high-level activating handler.
        /// </summary>
        public void InvokeVariableDescrActivating(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            VariableDescrEventHandler p = VariableDescrActivating;
            if (p != null)
            {
                p(this, variabledescription, devicename, succeeded);
            }
        }

        /// <summary>
        /// Reached internally from the low-level activated handler.
        /// </summary>
        public void InvokeVariableDescrActivated(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            VariableDescrEventHandler p = VariableDescrActivated;
            if (p != null)
            {
                p(this, variabledescription, devicename, succeeded);
            }
        }

        /// <summary>
        /// Reached internally from the high-level to-be-added handler.
        /// </summary>
        public void InvokeVariableDescrToBeAdded(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            VariableDescrEventHandler p = VariableDescrToBeAdded;
            if (p != null)
            {
                p(this, variabledescription, devicename, succeeded);
            }
        }

        /// <summary>
        /// Reached internally from the high-level adding handler.
        /// </summary>
        public void InvokeVariableDescrAdding(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            VariableDescrEventHandler p = VariableDescrAdding;
            if (p != null)
            {
                p(this, variabledescription, devicename, succeeded);
            }
        }

        /// <summary>
        /// Reached internally from the low-level added handler; arguments arrive unchanged from the
        /// GSM notification.
        /// </summary>
        public void InvokeVariableDescrAdded(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            VariableDescrEventHandler p = VariableDescrAdded;
            if (p != null)
            {
                p(this, variabledescription, devicename, succeeded);
            }
        }

        /// <summary>
        /// Reached internally from the high-level newly-created handler, not from a separate
        /// to-be-newly-created notification.
        /// </summary>
        public void InvokeVariableDescrToBeNewlyCreated(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            VariableDescrEventHandler p = VariableDescrToBeNewlyCreated;
            if (p != null)
            {
                p(this, variabledescription, devicename, succeeded);
            }
        }

        public void InvokeVariableDescrNewlyCreating(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            VariableDescrEventHandler p = VariableDescrNewlyCreating;
            if (p != null)
            {
                p(this, variabledescription, devicename, succeeded);
            }
        }

        /// <summary>
        /// Reached internally from the low-level newly-created handler.
        /// </summary>
        public void InvokeVariableDescrNewlyCreated(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            VariableDescrEventHandler p = VariableDescrNewlyCreated;
            if (p != null)
            {
                p(this, variabledescription, devicename, succeeded);
            }
        }

        /// <summary>
        /// Reached internally only from the high-level to-be-deleted handler.
        /// </summary>
        public void InvokeVariableDescrToBeDeleted(IVDVariableDescription variabledescription, string devicename, bool succeeded)
        {
            VariableDescrEventHandler p = VariableDescrToBeDeleted;
            if (p != null)
            {
                p(this, variabledescription, devicename, succeeded);
            }
        }

        /// <summary>
        /// Passes the PlatformEventArgs through as received, replacing only the sender with this
        /// object.
        /// </summary>
        public void InvokePlatformWentOnline(PlatformEventArgs platformeventargs)
        {
            PlatformEventHandler p = PlatformWentOnline;
            if (p != null)
            {
                p(this, platformeventargs);
            }
        }

        /// <summary>
        /// Reached internally from the high-level went-offline handler.
        /// </summary>
        public void InvokePlatformWentOffline(PlatformEventArgs platformeventargs)
        {
            PlatformEventHandler p = PlatformWentOffline;
            if (p != null)
            {
                p(this, platformeventargs);
            }
        }

        /// <summary>
        /// Reached internally from the high-level going-offline handler. With no subscribers the
        /// notification is simply dropped.
        /// </summary>
        public void InvokePlatformGoingOffline(PlatformEventArgs platformeventargs)
        {
            PlatformEventHandler p = PlatformGoingOffline;
            if (p != null)
            {
                p(this, platformeventargs);
            }
        }
        #endregion
    }
}
