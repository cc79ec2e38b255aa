// Stand-in for the host application's library torneTec.Visualization: layouts, instruments and the property grid.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;

namespace torneTec.Visualization.Automation.Internal
{
    public partial interface ITabbedArrayInstrumentInternal
    {
        IEnumerable SubInstruments { get; }
    }
}

namespace torneTec.Visualization.Instruments.BusNavigatorInstrument
{
    public partial interface IBusNavigatorInstrument
    {
        bool CreatedBy(torneTec.BusNavigator.Accessor.ISerializationInfo accessor);
    }
}

namespace torneTec.Visualization.Instruments.HierarchyArray
{
    public partial interface IHierarchyArray
    {
    }

    public partial class HierarchyArrayInstrument : IHierarchyArray
    {
        public string Tag { get; set; }
    }
}

namespace torneTec.Visualization.Layouter
{
    public partial interface ILayoutDocument
    {
        ILayoutAutomationInfo LayoutAutomationInfo { get; }

        object InstrumentContainer { get; }
    }

    public partial interface ILayoutAutomationInfo
    {
        object AutomationParent { get; }
    }

    public partial interface ILayoutDocumentManager
    {
        ILayoutDocument CreateNewLayout(string layoutName, bool show);

        IEnumerable<ILayoutDocument> OpenLayoutDocuments { get; }
    }

    public partial interface IInstrumentManager
    {
        IEnumerable ToplevelInstruments { get; }
    }

    public partial interface ILibraryManager
    {
        IEnumerable<IInstrumentLibrary> Libraries { get; }
    }

    public partial interface IInstrumentLibrary
    {
        IEnumerable<ILibraryElement> LibraryElements { get; }
    }

    public partial interface ILibraryElement
    {
        string Name { get; }

        object CreateInstrument(object instrumentContainer, string name, Rectangle rect, object options);
    }

    public partial interface IInstrumentCore
    {
        IInstrumentCore Parent { get; }

        string Name { get; set; }
    }
}

namespace torneTec.Visualization.PropertyGrid
{
    public partial interface IXGrid
    {
        void SetSelectedObject(object selectedObject, object context);

        void Refresh();

        void BringToFront();
    }

    public partial interface IXGrid2 : IXGrid
    {
        object[] SelectedObjects { get; }
    }
}
