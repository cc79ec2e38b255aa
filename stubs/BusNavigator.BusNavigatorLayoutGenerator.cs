// Stand-in for the host application's library torneTec.BusNavigator.BusNavigatorLayoutGenerator: the layout generator's macro interface.
using System.Collections.Generic;

namespace torneTec.BusNavigator.BusNavigatorLayoutGenerator
{
    public partial interface ILayoutMacroProvider
    {
    }
}

namespace torneTec.BusNavigator.BusNavigatorLayoutGenerator
{
    /// <summary>
    /// Records the objects whose generated layouts the adapter asked to locate.
    /// </summary>
    public partial class BusNavigatorLayoutGenerator
    {
        public static List<object> LocateRequests { get; } = new List<object>();

        public static void ShowLocateDialog(object item)
        {
            LocateRequests.Add(item);
        }
    }
}
