// Stand-in for the host application's library torneTec.Common.ServiceProviderInterfaces: the service provider's contracts.
namespace torneTec.Common.ServiceProviderInterfaces
{
    public partial interface ISpService
    {
        object Service { get; }
    }
}
