// Stand-in for the host application's library torneTec.BusNavigator.BusNavigatorPropertySupport: the property grid service.

namespace torneTec.BusNavigator.BusNavigatorPropertySupport.Interfaces
{
    public partial interface IPropertyGridService
    {
        void Clear();

        void ShowObject(object obj, bool ensureVisibility = false);

        object GetCurrentlyShownObject();
    }
}
