// Stand-in for the host application's library torneTec.Common.ServiceProviderInterfaces: a registered service.
namespace torneTec.Common.ServiceProviderInterfaces
{
    public partial interface ISpService
    {
        object Service { get; }
    }
}
