// Stand-in for the host application's library torneTec.BusNavigator.Business: the business enums.

namespace torneTec.BusNavigator.Business.Enums
{
}

namespace torneTec.BusNavigator.Business.Enums
{
}
