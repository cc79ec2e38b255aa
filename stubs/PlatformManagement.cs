// Stand-in for the host application's library torneTec.PlatformManagement: platform states.
namespace torneTec.PlatformManagement.Automation
{
}
