// Stand-in for the host application's library torneTec.Common.ServiceProviderInterfaces: the registry's entries.
namespace torneTec.Common.ServiceProviderInterfaces
{
    public partial interface ISpService
    {
        object Service { get; }
    }
}
