// Stand-in for the host application's library torneTec.Common.PlatformServices: platform names.

namespace torneTec.Common.PlatformServices
{
    public partial interface IPlatformNameProvider
    {
        string GetPlatformDisplayName(string platformName);
    }

    public delegate void PlatformRenamedEventHandler(string id, string oldDisplayName, string newDisplayName);

    public partial interface IPlatformNameProviderEvents
    {
        event PlatformRenamedEventHandler PlatformRenamed;
    }
}
