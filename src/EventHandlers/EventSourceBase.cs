/*
 * Combines the events of a CscSequenceHandler and a ProjectManagerEventHandler behind one class,
 * so callers subscribe in one place instead of reaching into each handler. Connect builds the
 * handlers. It gives the same LocalExperimentSettingsService to the project manager handler and
 * the sequence handler, and it also passes the project manager handler into the sequence handler.
 * Each event accessor only adds or removes the caller's delegate on the matching inner event, so
 * the sender that subscribers see is whatever the inner handler passes. Subscriptions should be
 * removed before Disconnect, because Disconnect nulls the fields that the accessors forward to.
 */
using System;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.ProjectExperimentInternalLib5;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
    /// <summary>
    /// Exposes project, experiment, measurement, platform and variable-description events from its
    /// inner handlers (sequences, project manager, global state manager) as one event source. Connect must run before any event is subscribed, because
    /// every accessor forwards to fields that are null until then.
    /// </summary>
    public class EventSourceBase
    {
        /// <summary>
        /// Creates one LocalExperimentSettingsService and hands the same instance to both the
        /// project manager handler and the sequence handler. The project manager handler is
        /// connected first because the sequence handler's Connect receives it. Always returns true,
        /// and no step's result is checked.
        /// </summary>
        public bool Connect()
        {
            var experimentSettingsService = new LocalExperimentSettingsService();
            this.projectManagerEventHandler = new ProjectManagerEventHandler();
            this.projectManagerEventHandler.Connect(experimentSettingsService);

            sequenceHandler = new CscSequenceHandler();
            sequenceHandler.Connect(experimentSettingsService, this.projectManagerEventHandler);

            // No event of this class forwards to the global state manager handler or the
            // variable-description-creation handler; they are kept in fields so that Disconnect
            // can disconnect them.
            this.globalStateManagerEventHandler = new GlobalStateManagerEventHandler();
            this.globalStateManagerEventHandler.Connect();
            this.varDescCreationsEventHandler = new BusConfigurationVarDescCreationsEventHandler();
            this.varDescCreationsEventHandler.Connect();
            return true;
        }

        /// <summary>
        /// Disconnects the handlers in the order Connect created them and drops the references. It
        /// must follow a Connect and run once per Connect, because every field is dereferenced
        /// without a null check. Always returns true.
        /// </summary>
        public bool Disconnect()
        {
            this.projectManagerEventHandler.Disconnect();
            this.projectManagerEventHandler = null;
            sequenceHandler.Disconnect();
            sequenceHandler = null;
            this.globalStateManagerEventHandler.Disconnect();
            this.globalStateManagerEventHandler = null;
            this.varDescCreationsEventHandler.Disconnect();
            this.varDescCreationsEventHandler = null;
            return true;
        }

        /// <summary>
        /// The delegate is attached to both the sequence handler and the project manager handler,
        /// so a subscriber can be called from either source. The project manager handler raises it
        /// only for platforms whose scope includes Local. Remove must detach from both so the two
        /// invocation lists stay in step.
        /// </summary>
        public event PlatformEventHandler PlatformAddedToExperiment
        {
            add
            {
                this.sequenceHandler.PlatformAddedToExperiment += value;
                this.projectManagerEventHandler.PlatformAddedToExperiment += value;
            }

            remove
            {
                sequenceHandler.PlatformAddedToExperiment -= value;
                projectManagerEventHandler.PlatformAddedToExperiment -= value;
            }
        }
        
        /// <summary>
        /// Unlike PlatformAddedToExperiment, this comes only from the project manager handler,
        /// which raises it from the platform access PlatformRemoving notification.
        /// </summary>
        public event PlatformEventHandler PlatformRemovedFromExperiment
        {
            add
            {
                this.projectManagerEventHandler.PlatformRemovedFromExperiment += value;
            }

            remove
            {
                this.projectManagerEventHandler.PlatformRemovedFromExperiment -= value;
            }
        }

        public event EventHandler MeasurementStarted
        {
            add
            {
                this.sequenceHandler.MeasurementStarted += value;
            }

            remove
            {
                this.sequenceHandler.MeasurementStarted -= value;
            }
        }

        public event EventHandler MeasurementStopped
        {
            add
            {
                this.sequenceHandler.MeasurementStopped += value;
            }

            remove
            {
                this.sequenceHandler.MeasurementStopped -= value;
            }
        }

        public event EventHandler OnExperimentToBeClosed
        {
            add
            {
                this.sequenceHandler.OnExperimentToBeClosed += value;
            }

            remove
            {
                this.sequenceHandler.OnExperimentToBeClosed -= value;
            }
        }

        /// <summary>
        /// Forwards to the inner OnExperimentClosed; ExperimentLoaded and ExperimentSaving likewise
        /// drop the On prefix, while OnExperimentToBeClosed and OnExperimentToBeLoaded keep it.
        /// </summary>
        public event EventHandler ExperimentClosed
        {
            add
            {
                this.sequenceHandler.OnExperimentClosed += value;
            }

            remove
            {
                this.sequenceHandler.OnExperimentClosed -= value;
            }
        }

        public event EventHandler OnExperimentToBeLoaded
        {
            add
            {
                this.sequenceHandler.OnExperimentToBeLoaded += value;
            }

            remove
            {
                this.sequenceHandler.OnExperimentToBeLoaded -= value;
            }
        }

        public event EventHandler ExperimentLoaded
        {
            add
            {
                this.sequenceHandler.OnExperimentLoaded += value;
            }

            remove
            {
                this.sequenceHandler.OnExperimentLoaded -= value;
            }
        }

        public event EventHandler ExperimentSaving
        {
            add
            {
                this.sequenceHandler.OnExperimentSaving += value;
            }

            remove
            {
                this.sequenceHandler.OnExperimentSaving -= value;
            }
        }

        public event EventHandler ProjectToBeAdded
        {
            add
            {
                this.sequenceHandler.ProjectToBeAdded += value;
            }

            remove
            {
                this.sequenceHandler.ProjectToBeAdded -= value;
            }
        }

        public event EventHandler ProjectAdded
        {
            add
            {
                this.sequenceHandler.ProjectAdded += value;
            }

            remove
            {
                this.sequenceHandler.ProjectAdded -= value;
            }
        }

        public event EventHandler ProjectToBeClosed
        {
            add
            {
                this.sequenceHandler.ProjectToBeClosed += value;
            }

            remove
            {
                this.sequenceHandler.ProjectToBeClosed -= value;
            }
        }

        public event EventHandler ProjectClosed
        {
            add
            {
                this.sequenceHandler.ProjectClosed += value;
            }

            remove
            {
                this.sequenceHandler.ProjectClosed -= value;
            }
        }

        public event EventHandler ProjectSaved
        {
            add
            {
                this.sequenceHandler.ProjectSaved += value;
            }

            remove
            {
                this.sequenceHandler.ProjectSaved -= value;
            }
        }

        /// <summary>
        /// From here the public names shorten VariableDescription to VariableDescr, except
        /// VariableDescriptionLoaded. The ToBe events use VariableDescriptionToBeEventHandler and
        /// most completed ones use VariableDescriptionEventHandler.
        /// </summary>
        public event VariableDescriptionToBeEventHandler VariableDescrToBeReloaded
        {
            add
            {
                this.sequenceHandler.VariableDescriptionToBeReloaded += value;
            }

            remove
            {
                this.sequenceHandler.VariableDescriptionToBeReloaded -= value;
            }
        }
   
        public event VariableDescriptionEventHandler VariableDescrReloaded
        {
            add
            {
                this.sequenceHandler.VariableDescriptionReloaded += value;
            }

            remove
            {
                this.sequenceHandler.VariableDescriptionReloaded -= value;
            }
        }

        public event VariableDescriptionToBeEventHandler VariableDescrToBeActivated
        {
            add
            {
                this.sequenceHandler.VariableDescriptionToBeActivated += value;
            }

            remove
            {
                this.sequenceHandler.VariableDescriptionToBeActivated -= value;
            }
        }

        public event VariableDescriptionEventHandler VariableDescrActivated
        {
            add
            {
                this.sequenceHandler.VariableDescriptionActivated += value;
            }

            remove
            {
                this.sequenceHandler.VariableDescriptionActivated -= value;
            }
        }

        public event VariableDescriptionToBeEventHandler VariableDescrToBeAdded
        {
            add
            {
                this.sequenceHandler.VariableDescriptionToBeAdded += value;
            }

            remove
            {
                this.sequenceHandler.VariableDescriptionToBeAdded -= value;
            }
        }

        /// <summary>
        /// Although it reports a completed addition, this event uses the
        /// VariableDescriptionToBeEventHandler type, which the inner VariableDescriptionAdded event
        /// must accept for the += to compile.
        /// </summary>
        public event VariableDescriptionToBeEventHandler VariableDescrAdded
        {
            add
            {
                this.sequenceHandler.VariableDescriptionAdded += value;
            }

            remove
            {
                this.sequenceHandler.VariableDescriptionAdded -= value;
            }
        }

        public event VariableDescriptionToBeEventHandler VariableDescrToBeDeleted
        {
            add
            {
                this.sequenceHandler.VariableDescriptionToBeDeleted += value;
            }

            remove
            {
                this.sequenceHandler.VariableDescriptionToBeDeleted -= value;
            }
        }

        public event VariableDescriptionEventHandler VariableDescriptionLoaded
        {
            add
            {
                this.sequenceHandler.VariableDescriptionLoaded += value;
            }

            remove
            {
                this.sequenceHandler.VariableDescriptionLoaded -= value;
            }
        }

        /// <summary>
        /// Source of every forwarded event except PlatformRemovedFromExperiment; it is null before
        /// Connect and after Disconnect.
        /// </summary>
        private CscSequenceHandler sequenceHandler;
        /// <summary>
        /// Supplies the platform events, and Connect also passes it to the sequence handler.
        /// </summary>
        private ProjectManagerEventHandler projectManagerEventHandler;
        /// <summary>
        /// Along with the next field, this holds a handler created and connected by Connect and
        /// released by Disconnect, with no events routed through it here.
        /// </summary>
        private GlobalStateManagerEventHandler globalStateManagerEventHandler;
        private BusConfigurationVarDescCreationsEventHandler varDescCreationsEventHandler;
    }
}
