// Stand-in for the host application's library torneTec.ControlDeskSequenceController: the sequence controller, its sequences and contexts.
using System.Collections.Generic;
using torneTec.ControlDesk.ProgressBar;
using torneTec.ControlDesk.VariablesManagementInterfaces.Model;
using torneTec.ControlDeskSequenceController.Enums;
using torneTec.ControlDeskSequenceController.Interfaces;

namespace torneTec.ControlDeskSequenceController
{
    /// <summary>Handler of one step of a host sequence.</summary>
    public delegate void CSCSequenceEventHandler(ICSCContext context);

    public partial interface ISequenceController
    {
        ICSCSequenceEvents GetSequence(SequenceTypes sequenceType);
    }

    /// <summary>
    /// The host's sequence controller: one sequence per type, made on first request.
    /// </summary>
    public partial class SequenceController : ISequenceController
    {
        private readonly Dictionary<SequenceTypes, Sequence> sequences = new Dictionary<SequenceTypes, Sequence>();

        public ICSCSequenceEvents GetSequence(SequenceTypes sequenceType)
        {
            if (!sequences.TryGetValue(sequenceType, out Sequence sequence))
            {
                sequence = new Sequence();
                sequences.Add(sequenceType, sequence);
            }
            return sequence;
        }

        /// <summary>The host's part: runs one step of a sequence, calling every client subscribed to it.</summary>
        public void RaiseStep(SequenceTypes sequenceType, string stepName, ICSCContext context)
        {
            ((Sequence)GetSequence(sequenceType)).Raise(stepName, context);
        }
    }

    /// <summary>
    /// A host sequence: its steps are events kept by name, raised by the host's part through Raise.
    /// </summary>
    public partial class Sequence : ICSCSequenceEventsLoadExperiment, ICSCSequenceEventsLoadProject, ICSCSequenceEventsCloseExperiment,
        ICSCSequenceEventsCloseProject, ICSCSequenceEventsSaveProject, ICSCSequenceEventsSaveExperiment, ICSCSequenceEventsImportExperiment,
        ICSCSequenceEventsAddVariableDescription, ICSCSequenceEventsActivateVariableDescription, ICSCSequenceEventsReloadVariableDescription,
        ICSCSequenceEventsDeleteVariableDescription, ICSCSequenceEventsLoadVariableDescription, ICSCSequenceEventsStartGlobalMeasurement,
        ICSCSequenceEventsStopGlobalMeasurement
    {
        private readonly Dictionary<string, CSCSequenceEventHandler> steps = new Dictionary<string, CSCSequenceEventHandler>();

        public void Raise(string stepName, ICSCContext context)
        {
            if (steps.TryGetValue(stepName, out CSCSequenceEventHandler handler))
            {
                handler?.Invoke(context);
            }
        }

        private void Add(string stepName, CSCSequenceEventHandler handler)
        {
            steps.TryGetValue(stepName, out CSCSequenceEventHandler current);
            steps[stepName] = current + handler;
        }

        private void Remove(string stepName, CSCSequenceEventHandler handler)
        {
            if (steps.TryGetValue(stepName, out CSCSequenceEventHandler current))
            {
                steps[stepName] = current - handler;
            }
        }

        public event CSCSequenceEventHandler LoadExperimentPreparation { add => Add(nameof(LoadExperimentPreparation), value); remove => Remove(nameof(LoadExperimentPreparation), value); }
        public event CSCSequenceEventHandler LoadExperimentPreparation_rollback { add => Add(nameof(LoadExperimentPreparation_rollback), value); remove => Remove(nameof(LoadExperimentPreparation_rollback), value); }
        public event CSCSequenceEventHandler LoadExperiment { add => Add(nameof(LoadExperiment), value); remove => Remove(nameof(LoadExperiment), value); }
        public event CSCSequenceEventHandler PostLoadExperiment { add => Add(nameof(PostLoadExperiment), value); remove => Remove(nameof(PostLoadExperiment), value); }
        public event CSCSequenceEventHandler PreLoadProject { add => Add(nameof(PreLoadProject), value); remove => Remove(nameof(PreLoadProject), value); }
        public event CSCSequenceEventHandler LoadProject { add => Add(nameof(LoadProject), value); remove => Remove(nameof(LoadProject), value); }
        public event CSCSequenceEventHandler CloseExperimentPreparation { add => Add(nameof(CloseExperimentPreparation), value); remove => Remove(nameof(CloseExperimentPreparation), value); }
        public event CSCSequenceEventHandler CloseExperiment { add => Add(nameof(CloseExperiment), value); remove => Remove(nameof(CloseExperiment), value); }
        public event CSCSequenceEventHandler PreCloseProject { add => Add(nameof(PreCloseProject), value); remove => Remove(nameof(PreCloseProject), value); }
        public event CSCSequenceEventHandler CloseProject { add => Add(nameof(CloseProject), value); remove => Remove(nameof(CloseProject), value); }
        public event CSCSequenceEventHandler SaveProject { add => Add(nameof(SaveProject), value); remove => Remove(nameof(SaveProject), value); }
        public event CSCSequenceEventHandler SaveExperiment { add => Add(nameof(SaveExperiment), value); remove => Remove(nameof(SaveExperiment), value); }
        public event CSCSequenceEventHandler PostImportExperiment { add => Add(nameof(PostImportExperiment), value); remove => Remove(nameof(PostImportExperiment), value); }
        public event CSCSequenceEventHandler PrepareAddVariableDescription { add => Add(nameof(PrepareAddVariableDescription), value); remove => Remove(nameof(PrepareAddVariableDescription), value); }
        public event CSCSequenceEventHandler VariableDescriptionAdded { add => Add(nameof(VariableDescriptionAdded), value); remove => Remove(nameof(VariableDescriptionAdded), value); }
        public event CSCSequenceEventHandler PrepareActivateVariableDescription { add => Add(nameof(PrepareActivateVariableDescription), value); remove => Remove(nameof(PrepareActivateVariableDescription), value); }
        public event CSCSequenceEventHandler VariableDescriptionActivateded { add => Add(nameof(VariableDescriptionActivateded), value); remove => Remove(nameof(VariableDescriptionActivateded), value); }
        public event CSCSequenceEventHandler PrepareReloadVariableDescription { add => Add(nameof(PrepareReloadVariableDescription), value); remove => Remove(nameof(PrepareReloadVariableDescription), value); }
        public event CSCSequenceEventHandler VariableDescriptionReloaded { add => Add(nameof(VariableDescriptionReloaded), value); remove => Remove(nameof(VariableDescriptionReloaded), value); }
        public event CSCSequenceEventHandler PrepareReloadVariableDescription_rollback { add => Add(nameof(PrepareReloadVariableDescription_rollback), value); remove => Remove(nameof(PrepareReloadVariableDescription_rollback), value); }
        public event CSCSequenceEventHandler PrepareDeleteVariableDescription { add => Add(nameof(PrepareDeleteVariableDescription), value); remove => Remove(nameof(PrepareDeleteVariableDescription), value); }
        public event CSCSequenceEventHandler VariableDescriptionLoaded { add => Add(nameof(VariableDescriptionLoaded), value); remove => Remove(nameof(VariableDescriptionLoaded), value); }
        public event CSCSequenceEventHandler FinalizeGlobalMeasurementStart { add => Add(nameof(FinalizeGlobalMeasurementStart), value); remove => Remove(nameof(FinalizeGlobalMeasurementStart), value); }
        public event CSCSequenceEventHandler FinalizeGlobalMeasurementStop { add => Add(nameof(FinalizeGlobalMeasurementStop), value); remove => Remove(nameof(FinalizeGlobalMeasurementStop), value); }
    }

    /// <summary>
    /// A context the host hands to each step; the host's part fills what the step reads.
    /// </summary>
    public partial class CSCContext : ICSCContextLoadExperiment, ICSCContextImportExperiment, ICSCContextAddVariableDescription,
        ICSCContextActivateVariableDescription, ICSCContextReloadVariableDescription, ICSCContextDeleteVariableDescription,
        ICSCContextLoadVariableDescription
    {
        public bool ContinueSequence { get; set; } = true;

        public object Experiment { get; set; }

        public string PlatformId { get; set; }

        public bool UpdatingFromPreviousVariableDescription { get; set; }

        public bool Replacing { get; set; }

        public bool IsVariableDescriptionActivationNeeded { get; set; }

        public IVariableDescription VariableDescription { get; set; }

        public IVariableDescription OldVariableDescription { get; set; }

        public IVariableDescription NewVariableDescription { get; set; }

        public IProgressContext ProgressBarContext { get; set; }
    }
}

namespace torneTec.ControlDeskSequenceController.Enums
{
    public enum SequenceTypes
    {
        LoadExperiment,
        LoadProject,
        CloseExperiment,
        CloseProject,
        SaveProject,
        SaveExperiment,
        ImportExperiment,
        AddVariableDescription,
        ActivateVariableDescription,
        ReloadVariableDescription,
        DeleteVariableDescription,
        LoadVariableDescription,
        StartGlobalMeasurement,
        StopGlobalMeasurement,
    }
}

namespace torneTec.ControlDeskSequenceController.Interfaces
{
    public partial interface ICSCClientIdentity
    {
        string Name { get; }
    }

    public partial interface ICSCContext
    {
        bool ContinueSequence { get; set; }
    }

    public partial interface ICSCContextLoadExperiment : ICSCContext
    {
        object Experiment { get; }
    }

    public partial interface ICSCContextImportExperiment : ICSCContext
    {
        object Experiment { get; }
    }

    public partial interface ICSCContextAddVariableDescription : ICSCContext
    {
        string PlatformId { get; }
        bool UpdatingFromPreviousVariableDescription { get; }
        IVariableDescription OldVariableDescription { get; }
        IVariableDescription NewVariableDescription { get; }
        IProgressContext ProgressBarContext { get; }
    }

    public partial interface ICSCContextActivateVariableDescription : ICSCContext
    {
        string PlatformId { get; }
        IVariableDescription OldVariableDescription { get; }
        IVariableDescription NewVariableDescription { get; }
        IProgressContext ProgressBarContext { get; }
    }

    public partial interface ICSCContextReloadVariableDescription : ICSCContext
    {
        string PlatformId { get; }
        bool Replacing { get; }
        IVariableDescription OldVariableDescription { get; }
        IVariableDescription NewVariableDescription { get; }
        IProgressContext ProgressBarContext { get; }
    }

    public partial interface ICSCContextDeleteVariableDescription : ICSCContext
    {
        string PlatformId { get; }
        IVariableDescription VariableDescription { get; }
        IProgressContext ProgressBarContext { get; }
    }

    public partial interface ICSCContextLoadVariableDescription : ICSCContext
    {
        string PlatformId { get; }
        bool IsVariableDescriptionActivationNeeded { get; }
        IVariableDescription NewVariableDescription { get; }
        IProgressContext ProgressBarContext { get; }
    }

    public partial interface ICSCSequenceEvents
    {
    }

    public partial interface ICSCSequenceEventsLoadExperiment : ICSCSequenceEvents
    {
        event CSCSequenceEventHandler LoadExperimentPreparation;
        event CSCSequenceEventHandler LoadExperimentPreparation_rollback;
        event CSCSequenceEventHandler LoadExperiment;
        event CSCSequenceEventHandler PostLoadExperiment;
    }

    public partial interface ICSCSequenceEventsLoadProject : ICSCSequenceEvents
    {
        event CSCSequenceEventHandler PreLoadProject;
        event CSCSequenceEventHandler LoadProject;
    }

    public partial interface ICSCSequenceEventsCloseExperiment : ICSCSequenceEvents
    {
        event CSCSequenceEventHandler CloseExperimentPreparation;
        event CSCSequenceEventHandler CloseExperiment;
    }

    public partial interface ICSCSequenceEventsCloseProject : ICSCSequenceEvents
    {
        event CSCSequenceEventHandler PreCloseProject;
        event CSCSequenceEventHandler CloseProject;
    }

    public partial interface ICSCSequenceEventsSaveProject : ICSCSequenceEvents
    {
        event CSCSequenceEventHandler SaveProject;
    }

    public partial interface ICSCSequenceEventsSaveExperiment : ICSCSequenceEvents
    {
        event CSCSequenceEventHandler SaveExperiment;
    }

    public partial interface ICSCSequenceEventsImportExperiment : ICSCSequenceEvents
    {
        event CSCSequenceEventHandler PostImportExperiment;
    }

    public partial interface ICSCSequenceEventsAddVariableDescription : ICSCSequenceEvents
    {
        event CSCSequenceEventHandler PrepareAddVariableDescription;
        event CSCSequenceEventHandler VariableDescriptionAdded;
    }

    public partial interface ICSCSequenceEventsActivateVariableDescription : ICSCSequenceEvents
    {
        event CSCSequenceEventHandler PrepareActivateVariableDescription;
        event CSCSequenceEventHandler VariableDescriptionActivateded;
    }

    public partial interface ICSCSequenceEventsReloadVariableDescription : ICSCSequenceEvents
    {
        event CSCSequenceEventHandler PrepareReloadVariableDescription;
        event CSCSequenceEventHandler VariableDescriptionReloaded;
        event CSCSequenceEventHandler PrepareReloadVariableDescription_rollback;
    }

    public partial interface ICSCSequenceEventsDeleteVariableDescription : ICSCSequenceEvents
    {
        event CSCSequenceEventHandler PrepareDeleteVariableDescription;
    }

    public partial interface ICSCSequenceEventsLoadVariableDescription : ICSCSequenceEvents
    {
        event CSCSequenceEventHandler VariableDescriptionLoaded;
    }

    public partial interface ICSCSequenceEventsStartGlobalMeasurement : ICSCSequenceEvents
    {
        event CSCSequenceEventHandler FinalizeGlobalMeasurementStart;
    }

    public partial interface ICSCSequenceEventsStopGlobalMeasurement : ICSCSequenceEvents
    {
        event CSCSequenceEventHandler FinalizeGlobalMeasurementStop;
    }
}
