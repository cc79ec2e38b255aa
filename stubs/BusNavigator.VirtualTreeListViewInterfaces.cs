// Stand-in for the host application's library torneTec.BusNavigator.VirtualTreeListViewInterfaces: the monitor's table model.

namespace torneTec.BusNavigator.VirtualTreeListViewInterfaces
{
    using System.Collections.Generic;

    public partial interface ILineData
    {
        string[] Values { get; }
    }

    public partial interface IDisplayFormatConfiguration
    {
    }

    public partial interface ITableModel
    {
        int Count { get; }

        List<ILineData> GetLineData(int startIndex, int endIndex, List<int> properties, IDisplayFormatConfiguration displayFormatConfiguration);
    }
}
