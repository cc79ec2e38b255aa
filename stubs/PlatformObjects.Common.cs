// Stand-in for the host application's library torneTec.PlatformObjects.Common: simulation time groups.
namespace torneTec.PlatformObjects.Common
{
    public partial interface ISimulationTimeGroupProvider
    {
        void GetSyncGroupByContainingPlatform(string platformName, out string syncGroupPlatformId);
    }
}
