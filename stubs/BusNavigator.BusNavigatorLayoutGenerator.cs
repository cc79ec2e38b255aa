// Stand-in for the host application's library torneTec.BusNavigator.BusNavigatorLayoutGenerator: the layout generator's macro interface.
using System.Collections.Generic;
using torneTec.BusNavigator.BusNavigatorLayoutGenerator2;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorLayoutGenerator
{
    public partial interface ILayoutMacroProvider
    {
        string GatewayLayoutNameMacro { get; set; }

        string RxLayoutNameMacro { get; set; }

        string StatusLayoutNameMacro { get; set; }

        string TxLayoutNameMacro { get; set; }
    }

    /// <summary>
    /// Records the objects whose generated layouts the adapter asked to locate.
    /// </summary>
    public partial class BusNavigatorLayoutGenerator
    {
        public static List<object> LocateRequests { get; } = new List<object>();

        public static void ShowLocateDialog(torneTec.BusNavigator.Automation.Internal.IBnMessage item)
        {
            LocateRequests.Add(item);
        }

        public static void ShowLocateDialog(torneTec.BusNavigator.Automation.Internal.IBnCommunicationMatrix item)
        {
            LocateRequests.Add(item);
        }

        public static void ShowLocateDialog(torneTec.BusNavigator.Automation.Internal.IBnGateway item)
        {
            LocateRequests.Add(item);
        }

        /// <summary>The tree's locate request for a data-model object.</summary>
        public void ShowLocateDialog(object item)
        {
            LocateRequests.Add(item);
        }
    }

    /// <summary>
    /// The host's layout generator: a generated layout is the request itself.
    /// </summary>
    public partial class BusNavigatorLayoutGenerator
    {
        private static readonly BusNavigatorLayoutGenerator instance = new BusNavigatorLayoutGenerator();

        public static BusNavigatorLayoutGenerator GetInstance()
        {
            return instance;
        }

        private object Record(string request, object item)
        {
            return new KeyValuePair<string, object>(request, item);
        }

        public object GenerateTXView(object item) => Record("TX", item);

        public object GenerateRXView(object item) => Record("RX", item);

        public object GenerateInspectionView(object item) => Record("Inspection", item);

        public object GenerateManipulationView(object item) => Record("Manipulation", item);

        public object GenerateView(object item, int layoutType = 0) => Record("View" + layoutType, item);
    }
}

namespace torneTec.BusNavigator.BusNavigatorLayoutGenerator2
{
    public partial interface ILayoutInfo
    {
    }

    public partial interface IBusNavigatorLayoutGenerator
    {
        object GenerateLayoutFromXml(IBnObject currentObject, ILayoutInfo layoutInfo);
    }

    /// <summary>
    /// The host's XML-driven layout generator: a generated layout is the request itself.
    /// </summary>
    public partial class BusNavigatorLayoutGenerator : IBusNavigatorLayoutGenerator
    {
        private static readonly BusNavigatorLayoutGenerator instance = new BusNavigatorLayoutGenerator();

        public static BusNavigatorLayoutGenerator Instance()
        {
            return instance;
        }

        public object GenerateLayoutFromXml(IBnObject currentObject, ILayoutInfo layoutInfo)
        {
            return new KeyValuePair<IBnObject, ILayoutInfo>(currentObject, layoutInfo);
        }
    }
}
