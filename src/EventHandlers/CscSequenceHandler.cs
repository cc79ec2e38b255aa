using System;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Messages;
using torneTec.ControlDeskSequenceController;
using torneTec.ControlDeskSequenceController.Enums;
using torneTec.ControlDeskSequenceController.Interfaces;
using torneTec.Common.Serialization;
using torneTec.ProjectExperimentInternalLib5;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;

/// <summary>
/// Event handler for the sequence controller (csc) events
/// </summary>
public class CscSequenceHandler : ICSCClientIdentity
{
    /// <summary>
    /// Gets the name of the CSC client
    /// </summary>
    public string Name => "BusNavigator";

    #region VariableDescriptionEvents

    /// <summary>
    /// Occurs when a variable description was reloaded and the load routine has called the prepareReloadVariableDescription method
    /// </summary>
    public event VariableDescriptionToBeEventHandler? VariableDescriptionToBeReloaded;

    /// <summary>
    /// Occurs when a variable description was reloaded and the load routine has called the variableDescriptionReloaded method
    /// </summary>
    public event VariableDescriptionEventHandler? VariableDescriptionReloaded;

    /// <summary>
    /// Occurs when a variable description is activated and the load routine has called the prepareActivateVariableDescription method
    /// </summary>
    public event VariableDescriptionToBeEventHandler? VariableDescriptionToBeActivated;

    /// <summary>
    /// Occurs when a variable description is activated and the load routine has called the variableDescriptionActivated method
    /// </summary>
    public event VariableDescriptionEventHandler? VariableDescriptionActivated;

    /// <summary>
    /// Occurs when a variable description was added and the add routine has called the prepareAddVariableDescription method
    /// </summary>
    public event VariableDescriptionToBeEventHandler? VariableDescriptionToBeAdded;

    /// <summary>
    /// Occurs when a variable description was added and the add routine has called the variableDescriptionAdded method
    /// </summary>
    public event VariableDescriptionToBeEventHandler? VariableDescriptionAdded;

    /// <summary>
    /// Occurs before a variable description is deleted or when it was replaced by one with another source file
    /// </summary>
    public event VariableDescriptionToBeEventHandler? VariableDescriptionToBeDeleted;

    /// <summary>
    /// Occurs when a variable description was loaded and the load routine has called the variableDescriptionLoaded method
    /// </summary>
    public event VariableDescriptionEventHandler? VariableDescriptionLoaded;

    #endregion

    #region MeasuringEvents

    /// <summary>
    /// Occurs before a measurement is started and the measurement routine has called the finalizeGlobalMeasurementStart method.
    /// </summary>
    public event EventHandler? MeasurementStarted;

    /// <summary>
    /// Occurs before a measurement is stopped and the measurement routine has called the finalizeGlobalMeasurementStop method.
    /// </summary>
    public event EventHandler? MeasurementStopped;

    #endregion

    #region LoadSaveCloseProjectExperimentEvents

    /// <summary>
    /// Occurs before a project is closed
    /// </summary>
    public event EventHandler? ProjectToBeClosed;

    /// <summary>
    /// Occurs after a project is closed
    /// </summary>
    public event EventHandler? ProjectClosed;

    /// <summary>
    /// Occurs before any stream with experiment data is read
    /// </summary>
    public event EventHandler? OnExperimentToBeLoaded;

    /// <summary>
    /// Occurs before any stream with experiment data are closed
    /// </summary>
    public event EventHandler? OnExperimentToBeClosed;

    /// <summary>
    /// Occurs after all streams with experiment data are read
    /// </summary>
    public event EventHandler? OnExperimentLoaded;

    /// <summary>
    /// Occurs before the experiment is saved
    /// </summary>
    public event EventHandler? OnExperimentSaving;

    /// <summary>
    /// Occurs after a platform is added to an experiment
    /// </summary>
    public event PlatformEventHandler? PlatformAddedToExperiment;

    /// <summary>
    /// Occurs after the experiment is closed
    /// </summary>
    public event EventHandler? OnExperimentClosed;

    /// <summary>
    /// Occurs before a project is added
    /// </summary>
    public event EventHandler? ProjectToBeAdded;

    /// <summary>
    /// Occurs after a project is added
    /// </summary>
    public event EventHandler? ProjectAdded;

    /// <summary>
    /// Occurs after the project is saved
    /// </summary>
    public event EventHandler? ProjectSaved;

    #endregion

    #region Connect/Disconnect

    /// <summary>
    /// Connects the event handler to the project manager and experiment settings service
    /// </summary>
    /// <param name="experimentSettingsService">Experiment settings service</param>
    /// <param name="projectManagerEventHandlerInstance">Event handler for the project manager</param>
    internal void Connect(LocalExperimentSettingsService experimentSettingsService, ProjectManagerEventHandler projectManagerEventHandlerInstance)
    {
        // These fields must be set before the subscriptions below. The handlers dereference them
        // with the null-forgiving operator.
        projectManagerEventHandler = projectManagerEventHandlerInstance;
        localExperimentSettingsService = experimentSettingsService;

        // The controller is fetched again on every Connect. If the service is absent, every
        // Connect helper finds no sequence and subscribes nothing.
        sequenceController = ServiceProviderHelper.GetService<ISequenceController>();

        // Subscriptions are independent of each other. A sequence type the controller does not
        // provide is skipped without error.
        ConnectAddVariableDescription();
        ConnectActivateVariableDescription();
        ConnectReloadVariableDescription();
        ConnectDeleteVariableDescription();
        ConnectLoadVariableDescription();
        ConnectStartMeasurement();
        ConnectStopMeasurement();
        ConnectProjectEvents();
    }

    /// <summary>
    /// Disconnects the event handler from the project manager
    /// </summary>
    internal void Disconnect()
    {
        // The controller is looked up again so that unsubscription targets the current service
        // instance. The -= calls only remove handlers from the same sequence objects they were
        // added to.
        sequenceController = ServiceProviderHelper.GetService<ISequenceController>();

        // Each Disconnect helper mirrors a Connect helper. Any handler added there must be removed
        // here as well, or it keeps this instance alive and fires after disconnect.
        DisconnectAddVariableDescription();
        DisconnectActivateVariableDescription();
        DisconnectReloadVariableDescription();
        DisconnectDeleteVariableDescription();
        DisconnectLoadVariableDescription();
        DisconnectStartMeasurement();
        DisconnectStopMeasurement();
        DisconnectProjectEvents();
    }

    #endregion

    /// <summary>
    /// Connects project event handler with cscs
    /// </summary>
    private void ConnectProjectEvents()
    {
        // This pattern repeats for every sequence. A null result means the controller is missing
        // or the sequence is not of the requested interface, and that sequence is skipped.
        var loadExperimentController = GetICSCSequenceEvent<ICSCSequenceEventsLoadExperiment>(SequenceTypes.LoadExperiment);
        if (loadExperimentController != null)
        {
            loadExperimentController.LoadExperimentPreparation += LoadExperimentPreparationOnLoadExperimentPreparation;
            loadExperimentController.LoadExperimentPreparation_rollback += LoadExperimentPreparationOnLoadExperimentPreparationRollback;
            loadExperimentController.LoadExperiment += LoadExperimentEventOnLoadExperiment;
            loadExperimentController.PostLoadExperiment += LoadExperimentEventPostLoadExperiment;
        }

        var loadProjectController = GetICSCSequenceEvent<ICSCSequenceEventsLoadProject>(SequenceTypes.LoadProject);
        if (loadProjectController != null)
        {
            loadProjectController.PreLoadProject += LoadProjectEventPreLoadProject;
            loadProjectController.LoadProject += LoadProjectEventOnLoadProject;
        }

        var closeExperimentController = GetICSCSequenceEvent<ICSCSequenceEventsCloseExperiment>(SequenceTypes.CloseExperiment);
        if (closeExperimentController != null)
        {
            closeExperimentController.CloseExperimentPreparation += ClosingExperimentEventOnCloseExperimentPreparation;
            closeExperimentController.CloseExperiment += CloseExperimentEventOnCloseExperiment;
        }

        var closeProjectController = GetICSCSequenceEvent<ICSCSequenceEventsCloseProject>(SequenceTypes.CloseProject);
        if (closeProjectController != null)
        {
            closeProjectController.PreCloseProject += CloseProjectEventPreCloseProject;
            closeProjectController.CloseProject += CloseProjectEventOnCloseProject;
        }

        var saveProjectController = GetICSCSequenceEvent<ICSCSequenceEventsSaveProject>(SequenceTypes.SaveProject);
        if (saveProjectController != null)
        {
            saveProjectController.SaveProject += SaveProjectEventOnSaveProject;
        }

        var saveExperimentController = GetICSCSequenceEvent<ICSCSequenceEventsSaveExperiment>(SequenceTypes.SaveExperiment);
        if (saveExperimentController != null)
        {
            saveExperimentController.SaveExperiment += SaveExperimentEventOnSaveExperiment;
        }

        var importExperimentController = GetICSCSequenceEvent<ICSCSequenceEventsImportExperiment>(SequenceTypes.ImportExperiment);
        if (importExperimentController != null)
        {
            importExperimentController.PostImportExperiment += ImportExperimentEventOnImportExperiment;
        }
    }


    /// <summary>
    /// Disconnects project event handler with cscs
    /// </summary>
    private void DisconnectProjectEvents()
    {
        // Removing a handler that was never added is a no-op for C# events, so calling Disconnect
        // without a prior Connect does no harm.
        var loadExperimentController = GetICSCSequenceEvent<ICSCSequenceEventsLoadExperiment>(SequenceTypes.LoadExperiment);
        if (loadExperimentController != null)
        {
            loadExperimentController.LoadExperimentPreparation -= LoadExperimentPreparationOnLoadExperimentPreparation;
            loadExperimentController.LoadExperimentPreparation_rollback -= LoadExperimentPreparationOnLoadExperimentPreparationRollback;
            loadExperimentController.LoadExperiment -= LoadExperimentEventOnLoadExperiment;
            loadExperimentController.PostLoadExperiment -= LoadExperimentEventPostLoadExperiment;
        }
                
        var loadProjectController = GetICSCSequenceEvent<ICSCSequenceEventsLoadProject>(SequenceTypes.LoadProject);
        if (loadProjectController != null)
        {
            loadProjectController.PreLoadProject -= LoadProjectEventPreLoadProject;
            loadProjectController.LoadProject -= LoadProjectEventOnLoadProject;
        }

        var closeExperimentController = GetICSCSequenceEvent<ICSCSequenceEventsCloseExperiment>(SequenceTypes.CloseExperiment);
        if (closeExperimentController != null)
        {
            closeExperimentController.CloseExperimentPreparation -= ClosingExperimentEventOnCloseExperimentPreparation;
            closeExperimentController.CloseExperiment -= CloseExperimentEventOnCloseExperiment;
        }

        var closeProjectController = GetICSCSequenceEvent<ICSCSequenceEventsCloseProject>(SequenceTypes.CloseProject);
        if (closeProjectController != null)
        {
            closeProjectController.PreCloseProject -= CloseProjectEventPreCloseProject;
            closeProjectController.CloseProject -= CloseProjectEventOnCloseProject;
        }

        var saveProjectController = GetICSCSequenceEvent<ICSCSequenceEventsSaveProject>(SequenceTypes.SaveProject);
        if (saveProjectController != null)
        {
            saveProjectController.SaveProject -= SaveProjectEventOnSaveProject;
        }

        var saveExperimentController = GetICSCSequenceEvent<ICSCSequenceEventsSaveExperiment>(SequenceTypes.SaveExperiment);
        if (saveExperimentController != null)
        {
            saveExperimentController.SaveExperiment -= SaveExperimentEventOnSaveExperiment;
        }

        var importExperimentController = GetICSCSequenceEvent<ICSCSequenceEventsImportExperiment>(SequenceTypes.ImportExperiment);
        if (importExperimentController != null)
        {
            importExperimentController.PostImportExperiment -= ImportExperimentEventOnImportExperiment;
        }
    }

    private void SaveExperimentEventOnSaveExperiment(ICSCContext context)
    {
        // The null-forgiving operator relies on Connect having run first. This handler is only
        // subscribed inside Connect, after the field is assigned.
        localExperimentSettingsService!.SaveLocalExperimentSettings();
        try
        {
            RaiseOnExperimentSaving(EventArgs.Empty);
        }
        catch (global::torneTec.BusNavigator.Services.ErrorService.ErrorMessageServiceException)
        {
            // An error-message exception from a saving subscriber is swallowed here, and the host
            // save sequence is told to continue. Local settings are written before subscribers
            // run, so they are stored even if a subscriber fails. Any other exception type
            // propagates to the sequence controller.
            context.ContinueSequence = true;
        }
    }

    private void ImportExperimentEventOnImportExperiment(ICSCContext context)
    {
        // Contexts of any other type are ignored, so an import with an unexpected context does
        // nothing here.
        if (context is ICSCContextImportExperiment importExperimentContext)
        {
            string folderName = ((IDSNavigatorItem6)importExperimentContext.Experiment).StoragePath;
            string itemName = ((IDSNavigatorItem6)importExperimentContext.Experiment).DisplayName;
            // Each pending name change is applied to the imported experiment's configuration. The
            // map is keyed by variable description GUID, and the value is passed as the new name.
            foreach (string variableDescriptionGuid in projectManagerEventHandler!.MapVariableDescriptionNameChanges.Keys)
            {
                ProjectExperimentHelper.RenameImportedConfiguration(folderName, itemName, projectManagerEventHandler.MapVariableDescriptionNameChanges[variableDescriptionGuid],
                    variableDescriptionGuid);
            }

            // Clear temporary table at one place after renaming.
            projectManagerEventHandler.ClearTemporaryInformation();
            // GUIDs are changed only after all renames are done and the temporary table is
            // cleared. The renames look entries up by the old GUIDs, so swapping this order would
            // break those lookups.
            ProjectExperimentHelper.ChangeGuidsInImportedConfiguration(folderName, itemName);
        }
    }

    /// <summary>
    /// Called from controldesk when experiment settings needs to be loaded
    /// </summary>
    /// <param name="context">Current context</param>
    private void LoadExperimentPreparationOnLoadExperimentPreparation(ICSCContext context)
    {
        // This is a direct cast, so the host must deliver a load-experiment context here. Any
        // other context type throws InvalidCastException.
        ICSCContextLoadExperiment loadExperimentContext = (ICSCContextLoadExperiment)context;
        // In operator mode a stand-alone experiment is refused before any local settings are read,
        // so neither HideWindows nor OnExperimentToBeLoaded is touched on that path. Setting
        // ContinueSequence to false halts the host's load sequence, and the message is committed
        // for the user instead of thrown.
        if (FeatureInformation.IsOperatorModeActive() && IsBusNavigatorStandaloneExperiment(loadExperimentContext))
        {
            context.ContinueSequence = false;
            IDS_CONTROLDESK_BNV_ONLY_EXPERIMENT_CANNOT_BE_ACTIVATED_IN_OPERATOR exceptionMessage =
                new((loadExperimentContext.Experiment as IDSExperiment)?.Name);
            BusNavigatorServiceProvider.GetService<global::torneTec.BusNavigator.Services.ErrorService.IErrorMessageService>().CommitMessage(exceptionMessage);
        }
        else
        {
            // Local settings are read before subscribers are told the experiment is about to load,
            // so handlers of OnExperimentToBeLoaded see the stored settings. HideWindows stays
            // true until LoadExperimentEventOnLoadExperiment resets it.
            localExperimentSettingsService!.ReadLocalExperimentSettings();
            localExperimentSettingsService!.HideWindows = true;
            RaiseOnExperimentToBeLoaded(EventArgs.Empty);
        }
    }

    /// <summary>
    /// Returns whether an experiment is a pure Bus Navigator experiment.
    /// </summary>
    /// <param name="experimentContext"></param>
    /// <returns>True as a BN stand-alone experiment, otherwise False.</returns>
    private static bool IsBusNavigatorStandaloneExperiment(ICSCContextLoadExperiment experimentContext)
    {
        // A missing stream, or one that is not IDSSerialize, counts as not stand-alone. So does
        // stored creation info that cannot be read.
        IDSSerialize experimentStorage = ((IDSExperiment)experimentContext.Experiment).Stream as IDSSerialize;
        if (experimentStorage != null)
        {
            if (CreationInformationHandling.TryReadCreationInfos(experimentStorage, out bool standaloneExperiment))
            {
                if (standaloneExperiment)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Called from controldesk when the experiment needs to be closed
    /// </summary>
    /// <param name="context">Current context</param>
    private void LoadExperimentPreparationOnLoadExperimentPreparationRollback(ICSCContext context)
    {
        // A rolled-back load is reported as an experiment about to close. Subscribers then undo
        // what they did on OnExperimentToBeLoaded. No settings are saved here, unlike a regular
        // close preparation.
        RaiseOnExperimentToBeClosed(EventArgs.Empty);
    }

    /// <summary>
    /// Called from controldesk when a project gets opened but not read completely yet
    /// </summary>
    /// <param name="context">Current context</param>
    private void LoadProjectEventPreLoadProject(ICSCContext context)
    {
        RaiseOnProjectToBeAdded(EventArgs.Empty);
    }

    /// <summary>
    /// Called from controldesk when a project was loaded
    /// </summary>
    /// <param name="context">Current context</param>
    private void LoadProjectEventOnLoadProject(ICSCContext context)
    {
        RaiseOnProjectAdded(EventArgs.Empty);
    }

    /// <summary>
    /// Occurs before the experiment gets saved
    /// </summary>
    /// <param name="e"></param>
    private void RaiseOnExperimentSaving(EventArgs e)
    {
        OnExperimentSaving?.Invoke(this, e);
    }

    /// <summary>
    /// Called from controldesk when experiment gets opened and read completely
    /// </summary>
    /// <param name="context">Current context</param>
    private void LoadExperimentEventPostLoadExperiment(ICSCContext context)
    {
        RaiseOnExperimentLoaded(EventArgs.Empty);
    }

    /// <summary>
    /// Called from controldesk when experiment is loaded
    /// </summary>
    /// <param name="context">The current context</param>
    private void LoadExperimentEventOnLoadExperiment(ICSCContext context)
    {
        // All devices of the active experiment are reported, not only the ones added by this load.
        foreach (IDSNavigatorItem4 deviceItem in ProjectExperimentHelper.GetDeviceNavigatorItemsFromContext(ProjectExperimentHelper.GetActiveExperiment() as IDSNavigatorItem5))
        {
            // search for all not temporary devices of the experiment
            if ((deviceItem.Flags & 32) == 0)
            {
                RaisePlatformAddedToExperiment(new PlatformEventArgs(deviceItem.Name));
            }
        }

        // This resets the flag set in the preparation step. If preparation was blocked in operator
        // mode, the flag was never set, and this still only writes false.
        localExperimentSettingsService!.HideWindows = false;
    }

    /// <summary>
    /// Called from controldesk after a project was closed
    /// </summary>
    /// <param name="context">Current context</param>
    private void CloseProjectEventOnCloseProject(ICSCContext context)
    {
        RaiseOnProjectClosed(EventArgs.Empty);
    }

    /// <summary>
    /// Called from controldesk before a project was closed
    /// </summary>
    /// <param name="context">Current context</param>
    private void CloseProjectEventPreCloseProject(ICSCContext context)
    {
        RaiseOnProjectToBeClosed(EventArgs.Empty);
    }

    /// <summary>
    /// Called from controldesk when experiment is closing
    /// </summary>
    /// <param name="context">The current context</param>
    private void ClosingExperimentEventOnCloseExperimentPreparation(ICSCContext context)
    {
        // Subscribers are notified before the local settings are written, so settings they change
        // during closing are included in the save.
        RaiseOnExperimentToBeClosed(EventArgs.Empty);
        localExperimentSettingsService!.SaveLocalExperimentSettings();
    }

    /// <summary>
    /// Called from controldesk when the project is saved
    /// </summary>
    /// <param name="context">The current context</param>
    private void SaveProjectEventOnSaveProject(ICSCContext context)
    {
        RaiseOnProjectSaved(EventArgs.Empty);
    }

    /// <summary>
    /// Called from controldesk when the experiment is closed
    /// </summary>
    /// <param name="context">The current context</param>
    private void CloseExperimentEventOnCloseExperiment(ICSCContext context)
    {
        RaiseOnExperimentClosed(EventArgs.Empty);
    }

    /// <summary>
    /// Raises event
    /// </summary>
    /// <param name="e"></param>
    private void RaiseOnProjectSaved(EventArgs e)
    {
        ProjectSaved?.Invoke(this, e);
    }

    /// <summary>
    /// Raises event
    /// </summary>
    /// <param name="e"></param>
    private void RaiseOnExperimentToBeLoaded(EventArgs e)
    {
        OnExperimentToBeLoaded?.Invoke(this, e);
    }

    /// <summary>
    /// Raises event
    /// </summary>
    /// <param name="e"></param>
    private void RaiseOnProjectToBeAdded(EventArgs e)
    {
        ProjectToBeAdded?.Invoke(this, e);
    }

    /// <summary>
    /// Raises event
    /// </summary>
    /// <param name="e"></param>
    private void RaiseOnProjectAdded(EventArgs e)
    {
        ProjectAdded?.Invoke(this, e);
    }

    /// <summary>
    /// Raises event
    /// </summary>
    /// <param name="platformEventArgs"></param>
    private void RaisePlatformAddedToExperiment(PlatformEventArgs platformEventArgs)
    {
        PlatformAddedToExperiment?.Invoke(this, platformEventArgs);
    }

    /// <summary>
    /// Raises event
    /// </summary>
    /// <param name="e"></param>
    private void RaiseOnExperimentLoaded(EventArgs e)
    {
        OnExperimentLoaded?.Invoke(this, e);
    }

    /// <summary>
    /// Raises event
    /// </summary>
    /// <param name="e"></param>
    private void RaiseOnExperimentToBeClosed(EventArgs e)
    {
        OnExperimentToBeClosed?.Invoke(this, e);
    }

    /// <summary>
    /// Raises event
    /// </summary>
    /// <param name="e"></param>
    private void RaiseOnExperimentClosed(EventArgs e)
    {
        OnExperimentClosed?.Invoke(this, e);
    }

    /// <summary>
    /// Raises event
    /// </summary>
    /// <param name="e"></param>
    private void RaiseOnProjectToBeClosed(EventArgs e)
    {
        ProjectToBeClosed?.Invoke(this, e);
    }

    /// <summary>
    /// Raises event
    /// </summary>
    /// <param name="e"></param>
    private void RaiseOnProjectClosed(EventArgs e)
    {
        ProjectClosed?.Invoke(this, e);
    }

    /// <summary>
    /// Connects variable description handler with cscs
    /// </summary>
    private void ConnectAddVariableDescription()
    {
        var addVariableDescriptionController = GetICSCSequenceEvent<ICSCSequenceEventsAddVariableDescription>(SequenceTypes.AddVariableDescription);
        if (addVariableDescriptionController != null)
        {
            addVariableDescriptionController.PrepareAddVariableDescription += AddVariableDescriptionEventOnPrepareAddVariableDescription;
            addVariableDescriptionController.VariableDescriptionAdded += AddVariableDescriptionEventOnVariableDescriptionAdded;
        }
    }

    /// <summary>
    /// Disconnects variable description event handler from cscs
    /// </summary>
    private void DisconnectAddVariableDescription()
    {
        var addVariableDescriptionController = GetICSCSequenceEvent<ICSCSequenceEventsAddVariableDescription>(SequenceTypes.AddVariableDescription);
        if (addVariableDescriptionController != null)
        {
            addVariableDescriptionController.PrepareAddVariableDescription -= AddVariableDescriptionEventOnPrepareAddVariableDescription;
            addVariableDescriptionController.VariableDescriptionAdded -= AddVariableDescriptionEventOnVariableDescriptionAdded;
        }
    }

    /// <summary>
    /// Called from controldesk when the add of a variable description has occured
    /// </summary>
    /// <param name="context">The sequence control context</param>
    private void AddVariableDescriptionEventOnVariableDescriptionAdded(ICSCContext context)
    {
        if (context is ICSCContextAddVariableDescription contextAddVariableDescription)
        {
            // Added carries the new description, while the prepare step carries the old one. Both
            // pass UpdatingFromPreviousVariableDescription through from the host context.
            VariableDescriptionContext variableDescriptionContext = new(contextAddVariableDescription.PlatformId, contextAddVariableDescription.UpdatingFromPreviousVariableDescription,
                contextAddVariableDescription.NewVariableDescription, contextAddVariableDescription.ProgressBarContext);
            VariableDescriptionAdded?.Invoke(this, variableDescriptionContext);
        }
    }

    /// <summary>
    /// Called from controldesk in front of an add of a variable description
    /// </summary>
    /// <param name="context">The sequence control context</param>
    private void AddVariableDescriptionEventOnPrepareAddVariableDescription(ICSCContext context)
    {
        if (context is ICSCContextAddVariableDescription contextAddVariableDescription)
        {
            // The old description is passed because the new one is not yet in place at the prepare
            // stage.
            VariableDescriptionContext variableDescriptionContext = new(contextAddVariableDescription.PlatformId, contextAddVariableDescription.UpdatingFromPreviousVariableDescription,
                contextAddVariableDescription.OldVariableDescription, contextAddVariableDescription.ProgressBarContext);
            VariableDescriptionToBeAdded?.Invoke(this, variableDescriptionContext);
        }
    }

    /// <summary>
    /// Connects variable description event with csc
    /// </summary>
    private void ConnectActivateVariableDescription()
    {
        var activateVariableDescriptionController = GetICSCSequenceEvent<ICSCSequenceEventsActivateVariableDescription>(SequenceTypes.ActivateVariableDescription);
        if (activateVariableDescriptionController != null)
        {
            activateVariableDescriptionController.PrepareActivateVariableDescription += ActivateVariableDescriptionEventOnPrepareActivateVariableDescription;
            activateVariableDescriptionController.VariableDescriptionActivateded += ActivateVariableDescriptionEventOnVariableDescriptionActivated;
        }
    }

    /// <summary>
    /// Disconnects variable description event handler from csc
    /// </summary>
    private void DisconnectActivateVariableDescription()
    {
        var activateVariableDescriptionController = GetICSCSequenceEvent<ICSCSequenceEventsActivateVariableDescription>(SequenceTypes.ActivateVariableDescription);
        if (activateVariableDescriptionController != null)
        {
            activateVariableDescriptionController.PrepareActivateVariableDescription -= ActivateVariableDescriptionEventOnPrepareActivateVariableDescription;
            activateVariableDescriptionController.VariableDescriptionActivateded -= ActivateVariableDescriptionEventOnVariableDescriptionActivated;
        }
    }

    /// <summary>
    /// Called from cscdeskobserver when the activaction of a variable description has occured
    /// </summary>
    /// <param name="context">The sequence control context</param>
    private void ActivateVariableDescriptionEventOnVariableDescriptionActivated(ICSCContext context)
    {
        if (context is ICSCContextActivateVariableDescription contextActivateVariableDescription)
        {
            // Activation is never treated as an update from a previous description, so false is
            // passed.
            VariableDescriptionContext variableDescriptionContext = new(contextActivateVariableDescription.PlatformId, false,
                contextActivateVariableDescription.NewVariableDescription, contextActivateVariableDescription.ProgressBarContext);
            VariableDescriptionActivated?.Invoke(this, variableDescriptionContext);
        }
    }

    /// <summary>
    /// Called from cscdeskobserver in front of a activation of a variable description
    /// </summary>
    /// <param name="context">The sequence control context</param>
    private void ActivateVariableDescriptionEventOnPrepareActivateVariableDescription(ICSCContext context)
    {
        if (context is ICSCContextActivateVariableDescription contextActivateVariableDescription)
        {
            VariableDescriptionContext variableDescriptionContext = new(contextActivateVariableDescription.PlatformId, false,
                contextActivateVariableDescription.OldVariableDescription, contextActivateVariableDescription.ProgressBarContext);
            VariableDescriptionToBeActivated?.Invoke(this, variableDescriptionContext);
        }
    }

    /// <summary>
    /// Connects variable description event handler with csc
    /// </summary>
    private void ConnectReloadVariableDescription()
    {
        var reloadVariableDescriptionController = GetICSCSequenceEvent<ICSCSequenceEventsReloadVariableDescription>(SequenceTypes.ReloadVariableDescription);
        if (reloadVariableDescriptionController != null)
        {
            reloadVariableDescriptionController.PrepareReloadVariableDescription += ReloadVariableDescriptionEventOnPrepareReloadVariableDescription;
            reloadVariableDescriptionController.VariableDescriptionReloaded += ReloadVariableDescriptionEventOnVariableDescriptionReloaded;
            // The rollback handler is registered with the reload sequence so that a failed reload
            // re-announces the old description.
            reloadVariableDescriptionController.PrepareReloadVariableDescription_rollback += ReplaceVariableDescriptionEventOnPrepareReloadVariableDescriptionRollback;
        }
    }

    /// <summary>
    /// Disconnects variable description event handler from csc
    /// </summary>
    private void DisconnectReloadVariableDescription()
    {
        var reloadVariableDescriptionController = GetICSCSequenceEvent<ICSCSequenceEventsReloadVariableDescription>(SequenceTypes.ReloadVariableDescription);
        if (reloadVariableDescriptionController != null)
        {
            reloadVariableDescriptionController.PrepareReloadVariableDescription -= ReloadVariableDescriptionEventOnPrepareReloadVariableDescription;
            reloadVariableDescriptionController.VariableDescriptionReloaded -= ReloadVariableDescriptionEventOnVariableDescriptionReloaded;
            reloadVariableDescriptionController.PrepareReloadVariableDescription_rollback -= ReplaceVariableDescriptionEventOnPrepareReloadVariableDescriptionRollback;
        }
    }

    /// <summary>
    /// Called from cscdeskobserver when the reload of a variable description has occured
    /// </summary>
    /// <param name="context">The sequence control context</param>
    private void ReloadVariableDescriptionEventOnVariableDescriptionReloaded(ICSCContext context)
    {
        if (context is ICSCContextReloadVariableDescription contextReloadVariableDescription)
        {
            VariableDescriptionContext newContext = new(contextReloadVariableDescription.PlatformId, false, contextReloadVariableDescription.NewVariableDescription,
                contextReloadVariableDescription.ProgressBarContext);
            VariableDescriptionReloaded?.Invoke(this, newContext);

            // A replacing reload whose source file changed is reported as a deletion of the old
            // description, after the reload event. If only the content changed and the path stayed
            // the same, no deletion is raised.
            if (contextReloadVariableDescription.Replacing)
            {
                VariableDescriptionContext oldContext = new(contextReloadVariableDescription.PlatformId, false, contextReloadVariableDescription.OldVariableDescription,
                    contextReloadVariableDescription.ProgressBarContext);

                // The paths are compared with ordinal string equality, so a difference only in
                // case counts as a changed source file.
                if (newContext.VariableDescription.SourceFilePath != oldContext.VariableDescription.SourceFilePath)
                {
                    VariableDescriptionToBeDeleted?.Invoke(this, oldContext);
                }
            }
        }
    }

    /// <summary>
    /// Called from cscdeskobserver when the reload of a variable description has failed
    /// </summary>
    /// <param name="context">The sequence control context</param>
    private void ReplaceVariableDescriptionEventOnPrepareReloadVariableDescriptionRollback(ICSCContext context)
    {
        if (context is ICSCContextReloadVariableDescription contextReloadVariableDescription)
        {
            VariableDescriptionContext variableDescriptionContext = new(contextReloadVariableDescription.PlatformId, false,
                contextReloadVariableDescription.OldVariableDescription, contextReloadVariableDescription.ProgressBarContext);
            // On rollback the old description is re-announced through VariableDescriptionReloaded,
            // so subscribers return to the state from before PrepareReloadVariableDescription.
            VariableDescriptionReloaded?.Invoke(this, variableDescriptionContext);
        }
    }

    /// <summary>
    /// Called from cscdeskobserver in front of a reload of a variable description
    /// </summary>
    /// <param name="context">The sequence control context</param>
    private void ReloadVariableDescriptionEventOnPrepareReloadVariableDescription(ICSCContext context)
    {
        if (context is ICSCContextReloadVariableDescription contextReloadVariableDescription)
        {
            VariableDescriptionContext variableDescriptionContext = new(contextReloadVariableDescription.PlatformId, false,
                contextReloadVariableDescription.OldVariableDescription, contextReloadVariableDescription.ProgressBarContext);
            VariableDescriptionToBeReloaded?.Invoke(this, variableDescriptionContext);
        }
    }

    /// <summary>
    /// Connects variable description event handler with csc
    /// </summary>
    private void ConnectDeleteVariableDescription()
    {
        var deleteVariableDescriptionController = GetICSCSequenceEvent<ICSCSequenceEventsDeleteVariableDescription>(SequenceTypes.DeleteVariableDescription);
        if (deleteVariableDescriptionController != null)
        {
            deleteVariableDescriptionController.PrepareDeleteVariableDescription += DeleteVariableDescriptionEventOnPrepareDeleteVariableDescription;
        }
    }

    /// <summary>
    /// Disconnects variable description event handler from csc
    /// </summary>
    private void DisconnectDeleteVariableDescription()
    {
        var deleteVariableDescriptionController = GetICSCSequenceEvent<ICSCSequenceEventsDeleteVariableDescription>(SequenceTypes.DeleteVariableDescription);
        if (deleteVariableDescriptionController != null)
        {
            deleteVariableDescriptionController.PrepareDeleteVariableDescription -= DeleteVariableDescriptionEventOnPrepareDeleteVariableDescription;
        }
    }

    /// <summary>
    /// Called from cscdeskobserver when a delete of a variable description has occured
    /// </summary>
    /// <param name="context">The sequence control context</param>
    private void DeleteVariableDescriptionEventOnPrepareDeleteVariableDescription(ICSCContext context)
    {
        if (context is ICSCContextDeleteVariableDescription contextDeleteVariableDescription)
        {
            VariableDescriptionContext variableDescriptionContext = new(contextDeleteVariableDescription.PlatformId, false, contextDeleteVariableDescription.VariableDescription,
                contextDeleteVariableDescription.ProgressBarContext);
            VariableDescriptionToBeDeleted?.Invoke(this, variableDescriptionContext);
        }
    }

    /// <summary>
    /// Connects variable description event handler with csc
    /// </summary>
    private void ConnectLoadVariableDescription()
    {
        var loadVariableDescriptionController = GetICSCSequenceEvent<ICSCSequenceEventsLoadVariableDescription>(SequenceTypes.LoadVariableDescription);
        if (loadVariableDescriptionController != null)
        {
            loadVariableDescriptionController.VariableDescriptionLoaded += LoadVariableDescriptionEventOnVariableDescriptionLoaded;
        }
    }

    /// <summary>
    /// Disconnects variable description event handler from csc
    /// </summary>
    private void DisconnectLoadVariableDescription()
    {
        var loadVariableDescriptionController = GetICSCSequenceEvent<ICSCSequenceEventsLoadVariableDescription>(SequenceTypes.LoadVariableDescription);
        if (loadVariableDescriptionController != null)
        {
            loadVariableDescriptionController.VariableDescriptionLoaded -= LoadVariableDescriptionEventOnVariableDescriptionLoaded;
        }
    }

    /// <summary>
    /// Called from cscdeskobserver when the load routine has called the variableDescriptionLoaded method
    /// </summary>
    /// <param name="context">The sequence control context</param>
    private void LoadVariableDescriptionEventOnVariableDescriptionLoaded(ICSCContext context)
    {
        // Loads that do not need activation are dropped silently. Only loads flagged for
        // activation reach VariableDescriptionLoaded.
        if (context is ICSCContextLoadVariableDescription contextLoadVariableDescription && contextLoadVariableDescription.IsVariableDescriptionActivationNeeded)
        {
            VariableDescriptionContext variableDescriptionContext = new(contextLoadVariableDescription.PlatformId, false,
                contextLoadVariableDescription.NewVariableDescription, contextLoadVariableDescription.ProgressBarContext);
            VariableDescriptionLoaded?.Invoke(this, variableDescriptionContext);
        }
    }

    /// <summary>
    /// Connects start measurement event with csc
    /// </summary>
    private void ConnectStartMeasurement()
    {
        var startGlobalMeasurementController = GetICSCSequenceEvent<ICSCSequenceEventsStartGlobalMeasurement>(SequenceTypes.StartGlobalMeasurement);
        if (startGlobalMeasurementController != null)
        {
            // Only the finalize step is hooked, so MeasurementStarted fires once per global start,
            // at the end of the host's start sequence.
            startGlobalMeasurementController.FinalizeGlobalMeasurementStart += StartMeasurementEventOnStartMeasurement;
        }
    }

    /// <summary>
    /// Disconnects start measurement event with csc
    /// </summary>
    private void DisconnectStartMeasurement()
    {
        var startGlobalMeasurementController = GetICSCSequenceEvent<ICSCSequenceEventsStartGlobalMeasurement>(SequenceTypes.StartGlobalMeasurement);
        if (startGlobalMeasurementController != null)
        {
            startGlobalMeasurementController.FinalizeGlobalMeasurementStart -= StartMeasurementEventOnStartMeasurement;
        }
    }

    /// <summary>
    /// Connects stop measurement event with csc
    /// </summary>
    private void ConnectStopMeasurement()
    {
        var stopGlobalMeasurementController = GetICSCSequenceEvent<ICSCSequenceEventsStopGlobalMeasurement>(SequenceTypes.StopGlobalMeasurement);
        if (stopGlobalMeasurementController != null)
        {
            // Only the finalize step is hooked, so MeasurementStopped fires once per global stop.
            stopGlobalMeasurementController.FinalizeGlobalMeasurementStop += StopMeasurementEventOnStopMeasurement;
        }
    }

    /// <summary>
    /// Disconnects stop measurement event with csc
    /// </summary>
    private void DisconnectStopMeasurement()
    {
        var stopGlobalMeasurementController = GetICSCSequenceEvent<ICSCSequenceEventsStopGlobalMeasurement>(SequenceTypes.StopGlobalMeasurement);
        if (stopGlobalMeasurementController != null)
        {
            stopGlobalMeasurementController.FinalizeGlobalMeasurementStop -= StopMeasurementEventOnStopMeasurement;
        }
    }

    /// <summary>
    /// Called from cscdeskobserver when measuring is started
    /// </summary>
    /// <param name="context">The sequence control context</param>
    private void StartMeasurementEventOnStartMeasurement(ICSCContext context)
    {
        MeasurementStarted?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Called from cscdeskobserver when measuring is stoped
    /// </summary>
    /// <param name="context">The sequence control context</param>
    private void StopMeasurementEventOnStopMeasurement(ICSCContext context)
    {
        MeasurementStopped?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// A local service object that provides access to local experiment settings
    /// </summary>
    private LocalExperimentSettingsService? localExperimentSettingsService;

    /// <summary>
    /// Provides the project event handler for handling project events that are generated in context of the extracted ICSC* sequences
    /// </summary>
    private ProjectManagerEventHandler? projectManagerEventHandler;

    /// <summary>
    /// A generic method to get an ICSC sequence event
    /// </summary>
    /// <typeparam name="TSequenceEvent">Any ICSC class that provides sequence events</typeparam>
    /// <param name="sequenceType">The sequence type</param>
    /// <returns>The requested implementation of ICSCSequenceEvents</returns>
    private TSequenceEvent? GetICSCSequenceEvent<TSequenceEvent>(SequenceTypes sequenceType)
        where TSequenceEvent : class, ICSCSequenceEvents
    {
        // The "as" cast returns null when the sequence does not implement the requested interface,
        // so callers must null-check the result.
        return sequenceController?.GetSequence(sequenceType) as TSequenceEvent;
    }

    /// <summary>
    /// Reference to sequence controller
    /// </summary>
    private ISequenceController? sequenceController;
}
