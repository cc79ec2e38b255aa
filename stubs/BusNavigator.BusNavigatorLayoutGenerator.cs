// Stand-in for the host application's library torneTec.BusNavigator.BusNavigatorLayoutGenerator: the layout generator's macro interface.
using System.Collections.Generic;
using torneTec.BusNavigator.BusNavigatorLayoutGenerator2;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorLayoutGenerator
{
    public partial interface ILayoutMacroProvider
    {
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
    /// The host's layout generator: records each layout and locate request; a generated layout is the request itself.
    /// </summary>
    public partial class BusNavigatorLayoutGenerator
    {
        private static readonly BusNavigatorLayoutGenerator instance = new BusNavigatorLayoutGenerator();

        public static BusNavigatorLayoutGenerator GetInstance()
        {
            return instance;
        }

        /// <summary>The requests in the order they came: (what, item).</summary>
        public List<KeyValuePair<string, object>> Requests { get; } = new List<KeyValuePair<string, object>>();

        private object Record(string request, object item)
        {
            var entry = new KeyValuePair<string, object>(request, item);
            Requests.Add(entry);
            return entry;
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
    /// The host's XML-driven layout generator: records each request; a generated layout is the request itself.
    /// </summary>
    public partial class BusNavigatorLayoutGenerator : IBusNavigatorLayoutGenerator
    {
        private static readonly BusNavigatorLayoutGenerator instance = new BusNavigatorLayoutGenerator();

        public static BusNavigatorLayoutGenerator Instance()
        {
            return instance;
        }

        public List<KeyValuePair<IBnObject, ILayoutInfo>> Requests { get; } = new List<KeyValuePair<IBnObject, ILayoutInfo>>();

        public object GenerateLayoutFromXml(IBnObject currentObject, ILayoutInfo layoutInfo)
        {
            var entry = new KeyValuePair<IBnObject, ILayoutInfo>(currentObject, layoutInfo);
            Requests.Add(entry);
            return entry;
        }
    }
}
