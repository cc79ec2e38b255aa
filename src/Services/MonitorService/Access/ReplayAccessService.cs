/*
 * Implements every replay operation as a no-op that returns false. Replay objects routed here from
 * MonitorLoggerReplayService are therefore never set up, started or torn down, and callers always
 * see failure.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Access
{
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService;
    using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;

    internal class ReplayAccessService : IReplayAccessService
    {
        public bool ReplayAdded(IReplay replay)
        {
            return false;
        }

        public bool ReplayRemoved(IReplay replay)
        {
            return false;
        }

        public bool ReplayStarted(IReplay replay)
        {
            return false;
        }

        public bool ReplayStopped(IReplay replay)
        {
            return false;
        }

        public bool ReplayActivated(IReplay replay)
        {
            return false;
        }

        public bool ReplayDeactivated(IReplay replay)
        {
            return false;
        }
    }
}
