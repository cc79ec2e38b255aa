// Stand-in for the host application's library torneTec.ProjectExperimentInternalLib5: the project manager's interfaces.
namespace torneTec.ProjectExperimentInternalLib5
{
    public partial interface IDSProjectManager
    {
    }
}
