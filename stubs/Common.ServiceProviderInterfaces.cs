// Stand-in for the host application's library torneTec.Common.ServiceProviderInterfaces: a service provider's entry.
using System.Collections.Generic;
using System.Linq;
using System;
using torneTec.Common.ServiceProviderInterfaces;

namespace torneTec.Common.ServiceProviderInterfaces
{
    public partial interface ISpService
    {
        object Service { get; }
    }
}
