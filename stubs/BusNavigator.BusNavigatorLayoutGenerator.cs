// Stand-in for the host application's library torneTec.BusNavigator.BusNavigatorLayoutGenerator: the layout generator's macro interface.
namespace torneTec.BusNavigator.BusNavigatorLayoutGenerator
{
    public partial interface ILayoutMacroProvider
    {
    }
}
