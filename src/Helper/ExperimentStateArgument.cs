using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper
{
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
