// Stand-in for the host application's library torneTec.PlatformObjects.Common: simulation time groups.
using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformObjects.Common
{
    public partial interface ISimulationTimeGroupProvider
    {
        void GetSyncGroupByContainingPlatform(string platformName, out string syncGroupPlatformId);
    }

    public partial interface IPlatformGroup : IPlatformObject
    {
        IEnumerable<IPlatformObject> GetChildren();
    }
}
