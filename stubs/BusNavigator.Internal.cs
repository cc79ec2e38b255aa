// Stand-in for the host application's library torneTec.BusNavigator.Internal: the bus navigator's internal interfaces.
namespace torneTec.BusNavigator.Internal.Options
{
    public partial interface IBusNavigatorOptionsUpdater
    {
    }
}

namespace torneTec.BusNavigator.Internal
{
    public partial interface ILayoutGenerator
    {
    }
}
