using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper
{
    /// <summary>
    /// Lists the project and experiment operations reported through the state events. The order of
    /// the members sets their numeric values.
    /// </summary>
    public enum ProjectExpState
    {
		ProjectExpStateCREATE,
		ProjectExpStateLOAD,
		ProjectExpStateSAVE,
		ProjectExpStateCLOSE,
		ProjectExpStateSAVEAS,
		ProjectExpStateEXPORT,
		ProjectExpStateIMPORT,	
		ProjectExpStateRENAME,
		ProjectExpStateREMOVE,
        ProjectExpStateOPERATING
    }

    /// <summary>
    /// Handler for the ExperimentState event.
    /// </summary>
    public delegate void ExperimentStateEventHandler
		(object sender, ExperimentStateEventArgs experimentStateEventArgs
		 );

    /// <summary>
    /// Handler for the ProjectState event.
    /// </summary>
    public delegate void ProjectStateEventHandler
		(object sender, ProjectStateEventArgs projectStateEventArgs
		 );
}
