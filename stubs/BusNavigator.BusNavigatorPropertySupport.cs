// Stand-in for the host application's library torneTec.BusNavigator.BusNavigatorPropertySupport: the property grid service.

namespace torneTec.BusNavigator.BusNavigatorPropertySupport.Interfaces
{
    public partial interface IPropertyGridService
    {
    }
}
