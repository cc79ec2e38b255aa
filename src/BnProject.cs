/*
 * Ties a project to the experiment lifecycle events of Adapter.Instance.EventSourceBase. Connect
 * subscribes the handlers and Disconnect removes the same ones. When an experiment is about to
 * load, a new error message displayer and BnExperiment are created and the experiment is
 * connected. When it is about to close, PrepareCleanUp tears that experiment down and drops both
 * references. Separately, deleting a variable description marks its backup storage for removal
 * when a backup path exists for its name.
 */
using System;
using torneTec.BusNavigator.BusConfigurationManager.Helper;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Ntf;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
using torneTec.BusNavigator.Services.ErrorService;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter
{
    public class BnProject
    {
        /// <summary>
        /// Created on each experiment load and handed to the BnExperiment; it is null again after
        /// cleanup.
        /// </summary>
        private IErrorMessageDisplayer errorMessageDisplayer = null;
        private BnExperiment activeExperiment = null;

        /// <summary>
        /// The experiment cleans up before it is disconnected. With no active experiment the
        /// null-conditional calls are skipped and only the two fields are reset.
        /// </summary>
        public void PrepareCleanUp()
        {
            activeExperiment?.PrepareCleanUp();
            activeExperiment?.Disconnect();
            this.errorMessageDisplayer = null;
            activeExperiment = null;
        }

        /// <summary>
        /// Each += adds another subscription, so calling Connect twice makes every handler run
        /// twice until Disconnect has been called as often.
        /// </summary>
        public void Connect()
        {
            Adapter.Instance.EventSourceBase.OnExperimentToBeClosed += OnExperimentToBeClosed;
            Adapter.Instance.EventSourceBase.ExperimentClosed += OnExperimentClosed;
            Adapter.Instance.EventSourceBase.OnExperimentToBeLoaded += OnExperimentToBeLoaded;
            Adapter.Instance.EventSourceBase.ExperimentLoaded += OnExperimentLoaded;
            Adapter.Instance.EventSourceBase.VariableDescrToBeDeleted += this.OnVariableDescriptionToBeDeleted;
        }
        
        public void Disconnect()
        {
            Adapter.Instance.EventSourceBase.OnExperimentToBeClosed-= OnExperimentToBeClosed;
            Adapter.Instance.EventSourceBase.ExperimentClosed-= OnExperimentClosed;
            Adapter.Instance.EventSourceBase.OnExperimentToBeLoaded-= OnExperimentToBeLoaded;
            Adapter.Instance.EventSourceBase.ExperimentLoaded-= OnExperimentLoaded;
            Adapter.Instance.EventSourceBase.VariableDescrToBeDeleted -= this.OnVariableDescriptionToBeDeleted;
        }

        /// <summary>
        /// The backup is looked up by the variable description's name; when no backup path is
        /// found, nothing is marked.
        /// </summary>
        void OnVariableDescriptionToBeDeleted(object sender, EventHandlers.IVariableDescriptionContext variableDescriptionContext)
        {
            string backupStoragePath;
            if (ProjectExperimentHelper.GetBackupStoragePath(variableDescriptionContext.VariableDescription.Name, out backupStoragePath))
            {
                ProjectExperimentHelper.MarkBackupToBeRemoved(backupStoragePath);
            }
        }

        private void OnExperimentToBeLoaded(object sender, EventArgs e)
        {
            errorMessageDisplayer = new ErrorMessageDisplayer(BusNavigatorServiceProvider.GetService<IErrorMessageService>());
            activeExperiment = new BnExperiment(this.errorMessageDisplayer);
            this.activeExperiment.Connect();
        }

        private void OnExperimentLoaded(object sender, EventArgs e)
        {
        }

        private void OnExperimentToBeClosed(object sender, EventArgs e)
        {
            this.PrepareCleanUp();
        }

        private void OnExperimentClosed(object sender, EventArgs e)
        {
        }
    }
}
