using System;
using System.Collections.Generic;
using torneTec.BusNavigator.CmnDsBusNavigatorInterfaces;
using torneTec.ProjectExperimentInternalLib5;


namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper
{
    /// <summary>
    /// Project states
    /// </summary>
    public enum ProjectExpState
    {
        /// <summary>
        /// Project is being created
        /// </summary>
        ProjectExpStateCREATE,

        /// <summary>
        /// Project is being loaded
        /// </summary>
        ProjectExpStateLOAD,

        /// <summary>
        /// Project has been saved
        /// </summary>
        ProjectExpStateSAVE,

        /// <summary>
        /// Project is being closed
        /// </summary>
        ProjectExpStateCLOSE,

        /// <summary>
        ///  Project has been saved-as
        /// </summary>
        ProjectExpStateSAVEAS,

        /// <summary>
        ///  Project is being exported
        /// </summary>
        ProjectExpStateEXPORT,

        /// <summary>
        ///  Project is being imported
        /// </summary>
        ProjectExpStateIMPORT,

        /// <summary>
        ///  Project is being renamed
        /// </summary>
        ProjectExpStateRENAME,

        /// <summary>
        ///  Project is being removed
        /// </summary>
        ProjectExpStateREMOVE,

        /// <summary>
        ///  Nothing saved
        /// </summary>
        ProjectExpStateNONE,

        /// <summary>
        ///  Local addin being used 
        /// </summary>
        ProjectExpStateOPERATING
    };

    #region ProjectStateEventArgs
    /// <summary>
    /// Class for holding the event args of the project state
    /// </summary>
    public class ProjectStateEventArgs : EventArgs
    {

        /// <summary>
        /// The event args project state
        /// </summary>
        public ProjectExpState projectState;

        /// <summary>
        /// The constructor for the ProjectExpState event args
        /// </summary>
        /// <param name="ProjectState">The project state</param>
        public ProjectStateEventArgs(ProjectExpState ProjectState)
        {
            // The state is a public mutable field, so any handler receiving these args can
            // overwrite it.
            this.projectState = ProjectState;
        }
    }

    #endregion

    #region ExperimentStateEventArgs

    /// <summary>
    /// Class for holding the experiment state event args
    /// </summary>
    public class ExperimentStateEventArgs : EventArgs
    {

        /// <summary>
        /// The project state event args
        /// </summary>
        public ProjectExpState experimentState;

        /// <summary>
        ///  The constructor for the experiment state event args
        /// </summary>
        /// <param name="ExperimentState">The experiment state</param>
        public ExperimentStateEventArgs(ProjectExpState ExperimentState)
        {
            // The value comes from the stack after a push or pop, so it is the state in effect,
            // not necessarily the requested one.
            this.experimentState = ExperimentState;
        }
    }

    #endregion

    #region ProjectExpStack
    /// <summary>
    /// Class for holding a stack with the project state
    /// </summary>
    public class ProjectExpStack
    {

        #region Definition

        /// <summary>
        /// Stack for the project expreiment state
        /// </summary>
        private Stack<ProjectExpState> projectExpStateStack = new Stack<ProjectExpState>();

        #endregion

        /// <summary>
        /// Current Project state on the stack
        /// </summary>
        public ProjectExpState CurrentState
        {
            // This never throws on an empty stack, because the constructor seeds OPERATING and Pop
            // never removes the last entry.
            get { return projectExpStateStack.Peek(); }
        }

        /// <summary>
        /// The result of the last pop operation is associated with this event
        /// </summary>
        /// <param name="Reason">The reason for the project current state</param>
        /// <returns>The result of the last pop operation is associated with this event</returns>
        public ExperimentStateEventArgs Pop(UpdateReason Reason)
        {
            ProjectExpState ProjectState;

            // This mapping must stay identical to the one in Push. Otherwise a Pop would never
            // match the state its Push added.
            switch (Reason)
            {
                case UpdateReason.UpdateReasonCreated:

                    ProjectState = ProjectExpState.ProjectExpStateCREATE;
                    break;

                case UpdateReason.UpdateReasonLoaded:

                    ProjectState = ProjectExpState.ProjectExpStateLOAD;
                    break;

                case UpdateReason.UpdateReasonSaved:

                    ProjectState = ProjectExpState.ProjectExpStateSAVE;
                    break;

                case UpdateReason.UpdateReasonClosed:

                    ProjectState = ProjectExpState.ProjectExpStateCLOSE;
                    break;

                case UpdateReason.UpdateReasonSaveAs:

                    ProjectState = ProjectExpState.ProjectExpStateSAVEAS;
                    break;

                case UpdateReason.UpdateReasonExported:

                    ProjectState = ProjectExpState.ProjectExpStateEXPORT;
                    break;

                case UpdateReason.UpdateReasonImported:

                    ProjectState = ProjectExpState.ProjectExpStateIMPORT;
                    break;

                case UpdateReason.UpdateReasonRenamed:

                    ProjectState = ProjectExpState.ProjectExpStateRENAME;
                    break;

                case UpdateReason.UpdateReasonDeleted:

                    ProjectState = ProjectExpState.ProjectExpStateREMOVE;
                    break;

                default:
                    // Any reason not listed maps to OPERATING, which is also the base state seeded
                    // by the constructor.
                    ProjectState = ProjectExpState.ProjectExpStateOPERATING;
                    break;
            }

            // The entry is removed only when the reason matches the top state and more than one
            // entry remains. For example, with [OPERATING, LOAD], popping Loaded leaves
            // [OPERATING], while popping Saved leaves the stack unchanged. The base OPERATING
            // entry is never popped.
            if (ProjectState == projectExpStateStack.Peek() && projectExpStateStack.Count > 1)
            {
                projectExpStateStack.Pop();
            }

            // The returned state is the one now on top, not the one that was popped. An unmatched
            // pop reports the unchanged top.
            return new ExperimentStateEventArgs(projectExpStateStack.Peek());
        }

        /// <summary>
        /// After the push the return value is associated with this event
        /// </summary>
        /// <param name="Reason">The reason for the current project state</param>
        /// <returns>After the push the result is associated with the return value</returns>
        public ExperimentStateEventArgs Push(UpdateReason Reason)
        {
            ProjectExpState ProjectState;

            // This uses the same mapping as Pop, so a Push and a later Pop with the same reason
            // cancel each other out.
            switch (Reason)
            {
                case UpdateReason.UpdateReasonCreated:

                    ProjectState = ProjectExpState.ProjectExpStateCREATE;
                    break;

                case UpdateReason.UpdateReasonLoaded:

                    ProjectState = ProjectExpState.ProjectExpStateLOAD;
                    break;

                case UpdateReason.UpdateReasonSaved:

                    ProjectState = ProjectExpState.ProjectExpStateSAVE;
                    break;

                case UpdateReason.UpdateReasonClosed:

                    ProjectState = ProjectExpState.ProjectExpStateCLOSE;
                    break;

                case UpdateReason.UpdateReasonSaveAs:

                    ProjectState = ProjectExpState.ProjectExpStateSAVEAS;
                    break;

                case UpdateReason.UpdateReasonExported:

                    ProjectState = ProjectExpState.ProjectExpStateEXPORT;
                    break;

                case UpdateReason.UpdateReasonImported:

                    ProjectState = ProjectExpState.ProjectExpStateIMPORT;
                    break;

                case UpdateReason.UpdateReasonRenamed:

                    ProjectState = ProjectExpState.ProjectExpStateRENAME;
                    break;

                case UpdateReason.UpdateReasonDeleted:

                    ProjectState = ProjectExpState.ProjectExpStateREMOVE;
                    break;

                default:
                    ProjectState = ProjectExpState.ProjectExpStateOPERATING;
                    break;

            }
            // Every push is kept, including repeats. Two pushes of Saved need two pops of Saved to
            // unwind.
            projectExpStateStack.Push(ProjectState);

            // The returned state always equals the state just pushed.
            return new ExperimentStateEventArgs(projectExpStateStack.Peek());

        }

        /// <summary>
        /// Constructor for the project experiment stack
        /// </summary>
        public ProjectExpStack()
        {
            // The OPERATING seed keeps Peek valid on a fresh stack and acts as the floor that Pop
            // will not remove.
            projectExpStateStack.Push(ProjectExpState.ProjectExpStateOPERATING);
        }
    }

    #endregion
}
