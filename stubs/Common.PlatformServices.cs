// Stand-in for the host application's library torneTec.Common.PlatformServices: platform display names.
namespace torneTec.Common.PlatformServices
{
    public partial interface IPlatformNameProvider
    {
        string GetPlatformDisplayName(string platformName);
    }
}
