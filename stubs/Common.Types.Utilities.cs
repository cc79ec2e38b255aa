// Stand-in for the host application's library torneTec.Common.Types.Utilities: service access.

namespace torneTec.Common.Types.Utilities
{
    /// <summary>
    /// Static access to the application's service provider.
    /// </summary>
    public static partial class ServiceAccess
    {
        public static T GetService<T>() where T : class
        {
            return new torneTec.Common.ServiceProvider.ServiceProvider().GetService<T>();
        }
    }
}
