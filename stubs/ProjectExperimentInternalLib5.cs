// Stand-in for the host application's library torneTec.ProjectExperimentInternalLib5: the project manager's interfaces.
using System.Collections;
using torneTec.Common.Serialization;

namespace torneTec.ProjectExperimentInternalLib5
{
    public partial interface IDSProjectManager
    {
    }

    public partial interface IDSProjectManager
    {
        IDSNavigatorItem NewItem();

        IDSProject GetActiveProject();
    }

    public partial interface IDSComponentSupport
    {
        void AddComponent(string componentName, object component);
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
        string Name { get; }

        object Stream { get; }

        IDSNavigatorItem GetRootItem(string componentName, string name);

        IDSNavigatorItem GetItem(IDSNavigatorItem filter, int flags, int reserved);

        void AddItem(IDSNavigatorItem item, IDSNavigatorItem parentItem);
    }

    public partial interface IDSNavigatorItem
    {
        string Name { get; set; }

        string DisplayName { get; set; }

        string ComponentName { get; set; }

        string StoragePath { get; set; }

        string Targets { get; set; }

        int Type { get; set; }

        int Flags { get; set; }

        int Scope { get; set; }

        int Icon { get; set; }

        IDSNavigatorItem Parent { get; }
    }

    public partial interface IDSNavigatorItem4 : IDSNavigatorItem
    {
        int Modified { get; set; }

        int ExtendedFlags { get; set; }

        NavigatorItems GetItems(IDSNavigatorItem filter, int flags, int reserved);
    }

    public partial interface IDSNavigatorItem5 : IDSNavigatorItem4
    {
    }

    public partial interface IDSNavigatorItem6 : IDSNavigatorItem5
    {
        NavigatorItems GetChildren();
    }

    public partial interface IDSNavigatorItem7 : IDSNavigatorItem6
    {
        IDSNavigatorItem LinkedItem { get; }
    }

    public partial interface IDSNavigatorItems : IEnumerable
    {
        IDSNavigatorItem Item(int index);
    }

    public partial interface NavigatorItems : IDSNavigatorItems
    {
    }

    public partial interface IStrings
    {
    }

    public partial interface ILongs
    {
    }

    public partial interface IUnknowns
    {
    }

    public partial interface IDSReportCollector
    {
    }

    public enum ArtifactHandlingType
    {
        Default,
    }

    public enum MissingFileHandlingType
    {
        Delete,
    }

    public enum TreeExpandOptions
    {
    }

    public enum WizardType
    {
    }

    /// <summary>The component interface the project manager calls on each registered component.</summary>
    public partial interface IDSProjectExperimentSupport6
    {
        int CanHandleFile(string fileName, IDSNavigatorItem parentItem);
        int InsertItem(IDSNavigatorItem item, IDSNavigatorItem parentItem, int flags);
        int RemoveItem(IDSNavigatorItem item);
        void ReloadItemData(IDSNavigatorItem item);
        void ProvideCommands(IDSNavigatorItem item, out IStrings commands, out IStrings ds, out ILongs keys, out string Default);
        void Command(IDSNavigatorItem item, string commandId);
        IStrings QueryImplicitlyDependentFiles(IDSNavigatorItem item);
        void SaveItemData(IDSNavigatorItem item);
        int ReleaseFileForExternalUse(string fileName);
        void SaveExperimentInformation(IDSSerialize stream);
        void ReadExperimentInformation(IDSSerialize stream);
        void SaveProjectInformation(IDSSerialize stream);
        void ReadProjectInformation(IDSSerialize stream);
        void GetReportContentProviders(out IStrings displayNames, out IStrings settings);
        string EditReportSettings(string displayName);
        void CreateReport(string displayName, IDSReportCollector reportStream);
        void ProvideWizardPages(WizardType purpose, out IUnknowns ppgObjects, out ILongs priorities);
        void ProvideCommandsMultipleItems(IUnknowns items, out IStrings commands, out IStrings ds, out ILongs keys, out string Default);
        void CommandMultipleItems(IUnknowns items, string commandId);
        int UpdateItem(IDSNavigatorItem item);
        ArtifactHandlingType AddArtifacts(IDSNavigatorItem item);
        MissingFileHandlingType HandleMissingFile(IDSNavigatorItem item);
        void ActivateItemByName(string itemName);
        string[] GetOpenDocumentKeys();
    }

    public partial interface IDSExportImportEvents
    {
        void PrepareSelectionList(IDSNavigatorItem rootItem, NavigatorItems selectedItems);
        int FinalizeItemList(IDSNavigatorItem rootItem, NavigatorItems selectedItems);
        int PreImportItem(IDSNavigatorItem item);
        int PostImportItem(IDSNavigatorItem item);
        void SaveExportInformation(IDSNavigatorItem rootItem, IDSSerialize stream);
        void ReadExportInformation(IDSNavigatorItem rootItem, IDSSerialize stream);
    }

    public partial interface IDSNavigatorItemEvents
    {
        void ItemSelected(IDSNavigatorItem item, int selectedCount);
        void ItemChanged(IDSNavigatorItem item, string property);
        void ItemClicked(IDSNavigatorItem item, int firstSelection);
    }

    public partial interface IDSNavigatorItemEvents2 : IDSNavigatorItemEvents
    {
        void ItemVisible(IDSNavigatorItem item, int visible);
        void ItemExpanded(IDSNavigatorItem item, TreeExpandOptions expandAction);
    }

    public partial interface IDSNavigatorItemEvents3 : IDSNavigatorItemEvents2
    {
        int ItemVisibilityChanging(IDSNavigatorItem item, int visible);
        int ItemChanging(IDSNavigatorItem item, string property);
    }
}
