// Stand-in for the host application's library torneTec.Common.ServiceProviderInterfaces: a service provider's entry.

namespace torneTec.Common.ServiceProviderInterfaces
{
    public partial interface ISpService
    {
    }
}

namespace torneTec.Common.ServiceProviderInterfaces
{
    public partial interface ISpService
    {
    }
}

namespace torneTec.Common.ServiceProviderInterfaces
{
    public partial interface ISpService
    {
    }
}

namespace torneTec.Common.ServiceProviderInterfaces
{
    public partial interface ISpService
    {
    }
}
