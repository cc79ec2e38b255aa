// Stand-in for the host application's library torneTec.Common.FeatureManager: the licence/feature manager.
namespace torneTec.Common.FeatureManager
{
    public partial interface IDSFeatureManager
    {
        bool IsFeatureEnabled(string identifier);
    }
}
