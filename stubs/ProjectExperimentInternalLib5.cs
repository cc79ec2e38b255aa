// Stand-in for the host application's library torneTec.ProjectExperimentInternalLib5: the project manager's interfaces.
namespace torneTec.ProjectExperimentInternalLib5
{
    public partial interface IDSProjectManager
    {
        IDSProject GetActiveProject();
        IDSNavigatorItem NewItem();
    }

    public partial interface IDSProject
    {
        IDSExperiment GetActiveExperiment();
    }

    public partial interface IDSProject5 : IDSProject
    {
        int ExperimentCount { get; }
        IDSExperiment GetExperiment(int index);
    }

    public partial interface IDSExperiment
    {
        IDSNavigatorItem GetRootItem(string componentName, string name);
        void AddItem(IDSNavigatorItem item, IDSNavigatorItem parent);
        IDSNavigatorItem GetItem(IDSNavigatorItem filter, int flags, int depth);
    }

    public partial interface IDSNavigatorItem
    {
        int Type { get; set; }
        string Name { get; set; }
        string DisplayName { get; set; }
        string StoragePath { get; set; }
        string ComponentName { get; set; }
        int Flags { get; set; }
        int Scope { get; set; }
        int Icon { get; set; }
    }

    public partial interface IDSNavigatorItems : System.Collections.IEnumerable
    {
        IDSNavigatorItem Item(int index);
    }

    public partial interface NavigatorItems : IDSNavigatorItems
    {
    }

    public partial interface IDSNavigatorItem4 : IDSNavigatorItem
    {
        IDSNavigatorItem Parent { get; }
        int Modified { get; set; }
        int ExtendedFlags { get; set; }
        NavigatorItems GetItems(IDSNavigatorItem filter, int flags, int depth);
    }

    public partial interface IDSNavigatorItem5 : IDSNavigatorItem4
    {
        string Targets { get; set; }
    }

    public partial interface IDSNavigatorItem6 : IDSNavigatorItem5
    {
        NavigatorItems GetChildren();
    }

    public partial interface IDSNavigatorItem7 : IDSNavigatorItem6
    {
    }
}

namespace torneTec.ProjectExperimentInternalLib5
{
    using System.Collections;

    public partial interface IDSProjectManager
    {

    }

    public partial interface IDSProject
    {
    }

    public partial interface IDSProject5 : IDSProject
    {

    }

    public partial interface IDSExperiment
    {


    }

    public partial interface IDSNavigatorItem
    {








        string Targets { get; set; }

        int Modified { get; set; }

        int ExtendedFlags { get; set; }

        IDSNavigatorItem Parent { get; }

        NavigatorItems GetItems(IDSNavigatorItem filter, int searchMode, int options);

        NavigatorItems GetChildren();
    }

    public partial interface IDSNavigatorItem4 : IDSNavigatorItem
    {
    }

    public partial interface IDSNavigatorItem5 : IDSNavigatorItem4
    {
    }

    public partial interface IDSNavigatorItem6 : IDSNavigatorItem5
    {
    }

    public partial interface IDSNavigatorItem7 : IDSNavigatorItem6
    {
    }

    public partial interface IDSNavigatorItems : IEnumerable
    {
        int Count { get; }

    }

    public partial interface NavigatorItems : IDSNavigatorItems
    {
    }
}
