// Stand-in for the host application's library torneTec.BusNavigator.BusNavigatorVirtualTreeListView: the monitor's tree list view enums and its column source.

namespace torneTec.BusNavigator.BusNavigatorVirtualTreeListView
{
    public partial class VirtualTreeListView
    {
        public enum ScrollMode
        {
            Auto,
            Manual,
        }
    }
}

namespace torneTec.BusNavigator.BusNavigatorVirtualTreeListView.DataModel
{
    public enum SortOrder
    {
        None,
        Ascending,
        Descending,
    }
}

namespace torneTec.BusNavigator.BusNavigatorVirtualTreeListView.Interfaces
{
    using System.Collections.Generic;

    public partial interface IColumnSource
    {
        IEnumerable<int> DefaultProperties { get; }

        string GetDisplayStringForProperty(int propertyId);
    }
}
