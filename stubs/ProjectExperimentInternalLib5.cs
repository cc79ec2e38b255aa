// Stand-in for the host application's library torneTec.ProjectExperimentInternalLib5: the project manager's interfaces.
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System;
using torneTec.Common.Serialization;

namespace torneTec.ProjectExperimentInternalLib5
{
    using System.Collections;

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

    public partial interface IDSNavigatorItem
    {
        IDSNavigatorItem Parent { get; }
    }

    public partial interface IDSNavigatorItems : IEnumerable
    {
        int Count { get; }
    }

    public partial interface IDSComponentSupport
    {
        void AddComponent(string componentName, object component);
    }

    public partial interface IDSExperiment
    {
        string Name { get; }

        object Stream { get; }
    }

    public partial interface IDSNavigatorItem7 : IDSNavigatorItem6
    {
        IDSNavigatorItem LinkedItem { get; }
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
        void ItemVisible(IDSNavigatorItem item, int visible);
        void ItemExpanded(IDSNavigatorItem item, TreeExpandOptions expandAction);
        int ItemVisibilityChanging(IDSNavigatorItem item, int visible);
    }

    public partial interface IDSNavigatorItemEvents2 : IDSNavigatorItemEvents
    {
    }

    public partial interface IDSNavigatorItemEvents3 : IDSNavigatorItemEvents2
    {
        int ItemChanging(IDSNavigatorItem item, string property);
    }

    /// <summary>
    /// The connection points of a host object: sinks advised per event interface, called by the host's part through Raise.
    /// </summary>
    public partial class ConnectionPointContainer : IConnectionPointContainer
    {
        private readonly Dictionary<Guid, ConnectionPoint> points = new Dictionary<Guid, ConnectionPoint>();

        public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
        {
            // Any interface id gets a connection point made on first request, so this stub never
            // fails here, unlike a COM container, which returns CONNECT_E_NOCONNECTION (a
            // COMException in .NET) for an event interface it does not support.
            if (!points.TryGetValue(riid, out ConnectionPoint point))
            {
                point = new ConnectionPoint(this, riid);
                points.Add(riid, point);
            }
            ppCP = point;
        }

        public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum)
        {
            // Gives null without error, unlike a COM container, which hands back an enumerator
            // over its connection points.
            ppEnum = null;
        }

        /// <summary>The host's part: calls every sink advised for the event interface T.</summary>
        public void Raise<T>(Action<T> call) where T : class
        {
            if (points.TryGetValue(typeof(T).GUID, out ConnectionPoint point))
            {
                foreach (object sink in point.Sinks.ToList())
                {
                    call((T)sink);
                }
            }
        }

        /// <summary>How many sinks are advised for the event interface T.</summary>
        public int SinkCount<T>()
        {
            return points.TryGetValue(typeof(T).GUID, out ConnectionPoint point) ? point.Sinks.Count() : 0;
        }
    }

    public partial class ConnectionPoint : IConnectionPoint
    {
        private readonly Dictionary<int, object> sinks = new Dictionary<int, object>();
        private readonly IConnectionPointContainer container;
        private readonly Guid interfaceId;
        private int nextCookie = 1;

        public ConnectionPoint(IConnectionPointContainer container, Guid interfaceId)
        {
            this.container = container;
            this.interfaceId = interfaceId;
        }

        public IEnumerable<object> Sinks => sinks.Values;

        public void Advise(object pUnkSink, out int pdwCookie)
        {
            // Any object is accepted as a sink without checking that it implements the event
            // interface, whereas COM's Advise fails with CONNECT_E_CANNOTCONNECT for such a sink.
            pdwCookie = nextCookie++;
            sinks.Add(pdwCookie, pUnkSink);
        }

        public void Unadvise(int dwCookie)
        {
            // A cookie that was never handed out, or was already removed, is silently ignored
            // here, whereas COM's Unadvise reports CONNECT_E_NOCONNECTION for it.
            sinks.Remove(dwCookie);
        }

        public void GetConnectionInterface(out Guid pIID)
        {
            pIID = interfaceId;
        }

        public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC)
        {
            ppCPC = container;
        }

        public void EnumConnections(out IEnumConnections ppEnum)
        {
            // Gives null without error, whereas under COM this either returns an enumerator over
            // the current connections or fails with E_NOTIMPL.
            ppEnum = null;
        }
    }

    /// <summary>
    /// The host's project manager: holds the active project and makes new navigator items.
    /// </summary>
    public partial class ProjectManager : ConnectionPointContainer, IDSProjectManager, IDSComponentSupport
    {
        public Project ActiveProject { get; set; }

        public void AddComponent(string componentName, object component)
        {
        }

        public IDSProject GetActiveProject()
        {
            return ActiveProject;
        }

        public IDSNavigatorItem NewItem()
        {
            return new NavigatorItem();
        }
    }

    public partial class Project : IDSProject5
    {
        public List<Experiment> Experiments { get; } = new List<Experiment>();

        public Experiment ActiveExperiment { get; set; }

        public int ExperimentCount => Experiments.Count;

        public IDSExperiment GetActiveExperiment()
        {
            return ActiveExperiment;
        }

        public IDSExperiment GetExperiment(int index)
        {
            return Experiments[index];
        }
    }

    /// <summary>
    /// A host navigator item and its children. A filter item matches the items whose properties equal every
    /// property set on the filter (Type other than 0, strings other than null).
    /// </summary>
    public partial class NavigatorItem : ConnectionPointContainer, IDSNavigatorItem7
    {
        public List<NavigatorItem> Children { get; } = new List<NavigatorItem>();

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string ComponentName { get; set; }

        public string StoragePath { get; set; }

        public string Targets { get; set; }

        public int Type { get; set; }

        public int Flags { get; set; }

        public int Scope { get; set; }

        public int Icon { get; set; }

        public int Modified { get; set; }

        public int ExtendedFlags { get; set; }

        public IDSNavigatorItem Parent { get; set; }

        public IDSNavigatorItem LinkedItem { get; set; }

        public NavigatorItem Add(NavigatorItem child)
        {
            child.Parent = this;
            Children.Add(child);
            return child;
        }

        public IEnumerable<NavigatorItem> Descendants()
        {
            return Children.SelectMany(child => new[] { child }.Concat(child.Descendants()));
        }

        public bool Matches(IDSNavigatorItem filter)
        {
            return (filter.Type == 0 || filter.Type == Type)
                && (filter.Name == null || filter.Name == Name)
                && (filter.DisplayName == null || filter.DisplayName == DisplayName)
                && (filter.ComponentName == null || filter.ComponentName == ComponentName)
                && (filter.StoragePath == null || filter.StoragePath == StoragePath);
        }

        public NavigatorItems GetItems(IDSNavigatorItem filter, int flags, int reserved)
        {
            return new NavigatorItemList(Descendants().Where(item => item.Matches(filter)));
        }

        public NavigatorItems GetChildren()
        {
            return new NavigatorItemList(Children);
        }
    }

    /// <summary>
    /// A host experiment: a navigator item (its storage folder) with a settings stream.
    /// </summary>
    public partial class Experiment : NavigatorItem, IDSExperiment
    {
        public object Stream { get; set; }

        /// <summary>"experiment" gives the experiment's own item; any other name the item below it with that display name.</summary>
        public IDSNavigatorItem GetRootItem(string componentName, string name)
        {
            return componentName == "experiment" ? this : Descendants().FirstOrDefault(item => item.DisplayName == componentName);
        }

        public IDSNavigatorItem GetItem(IDSNavigatorItem filter, int flags, int reserved)
        {
            return Descendants().FirstOrDefault(item => item.Matches(filter));
        }

        /// <summary>An added item without a storage path is stored where its parent is.</summary>
        public void AddItem(IDSNavigatorItem item, IDSNavigatorItem parentItem)
        {
            item.StoragePath = item.StoragePath ?? parentItem.StoragePath;
            ((NavigatorItem)parentItem).Add((NavigatorItem)item);
        }
    }

    public partial class NavigatorItemList : NavigatorItems
    {
        private readonly List<IDSNavigatorItem> items;

        public NavigatorItemList(IEnumerable<IDSNavigatorItem> items)
        {
            this.items = items.ToList();
        }

        public int Count => items.Count;

        public IDSNavigatorItem Item(int index)
        {
            return items[index];
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
