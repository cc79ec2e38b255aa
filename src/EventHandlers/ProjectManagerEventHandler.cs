/*
 * Hooks this object into the host project manager through COM connection points and .NET events.
 * Connect registers it as the component "BusNavigator", advises the export/import event interface,
 * and subscribes to the platform added and removing notifications, which are re-raised as
 * PlatformEventArgs when their scope includes Local. While an export is read, variable description
 * items are advised for navigator item events. ItemChanging and ItemChanged then record each
 * rename of such an item as old name to new name in MapVariableDescriptionNameChanges. Most of the
 * remaining interface members return fixed values or do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.Common.Serialization;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.ProjectExperimentInternalLib5;
using ArtifactHandlingType = torneTec.ProjectExperimentInternalLib5.ArtifactHandlingType;
using WizardType = torneTec.ProjectExperimentInternalLib5.WizardType;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
    public class ProjectManagerEventHandler : IDSProjectExperimentSupport6, IDSExportImportEvents, IDSNavigatorItemEvents3, IDSNavigatorItemEvents2
    {
        /// <summary>
        /// Name under which Connect registers this object through the project manager's
        /// IDSComponentSupport.
        /// </summary>
        private const string ComponentName = "BusNavigator";

        /// <summary>
        /// Navigator items that are currently advised for item events, mapped to their connection
        /// cookie. A cookie of -1 means the item is tracked but no connection point was found, so
        /// UnadviseFromEvents only removes its entry.
        /// </summary>
        private readonly Dictionary<IDSNavigatorItem7, int> listOfConnectionPoints = new Dictionary<IDSNavigatorItem7, int>();

        /// <summary>
        /// Old display name mapped to new display name for variable description items renamed while
        /// they were advised.
        /// </summary>
        private readonly Dictionary<string, string> mapVariableDescriptionNameChanges = new Dictionary<string, string>();

        /// <summary>
        /// Cookie for the IDSProjectExperimentSupport6 connection; -1 means not advised.
        /// </summary>
        private int connectionPointCookie = -1;

        /// <summary>
        /// Display name captured by ItemChanging just before a rename; ItemChanged reads it as the
        /// key for the name map.
        /// </summary>
        private string changingName;

        /// <summary>
        /// Cookie for the IDSExportImportEvents connection. Here 0 means not advised, unlike the -1
        /// sentinel of connectionPointCookie.
        /// </summary>
        private int exportImportEventsCookie = 0;

        private LocalExperimentSettingsService localExperimentSettingsService;

        private IExperimentPlatformAccess platformAccess;

        public event PlatformEventHandler PlatformAddedToExperiment;

        public event PlatformEventHandler PlatformRemovedFromExperiment;

        /// <summary>
        /// Returns the dictionary itself rather than a snapshot, so readers see later renames and
        /// are affected by ClearTemporaryInformation.
        /// </summary>
        public Dictionary<string, string> MapVariableDescriptionNameChanges => this.mapVariableDescriptionNameChanges;

        public void ClearTemporaryInformation()
        {
            mapVariableDescriptionNameChanges.Clear();

            // Iterates a copy of the keys because UnadviseFromEvents removes entries from the
            // dictionary being enumerated.
            foreach (IDSNavigatorItem7 navItem in listOfConnectionPoints.Keys.ToArray())
            {
                UnadviseFromEvents(navItem);
            }

            listOfConnectionPoints.Clear();
        }

        /// <summary>
        /// Advises only while the cookie is -1. If the project manager is not a connection point
        /// container or has no matching connection point, the cookie stays -1 and a later call
        /// tries again.
        /// </summary>
        internal void AdviseProjectExperimentSupportEvents()
        {
            if (this.connectionPointCookie == -1)
            {
                if (ServiceProviderHelper.GetService<IDSProjectManager>() is IConnectionPointContainer connPtContainer)
                {
                    Guid eventID = typeof(IDSProjectExperimentSupport6).GUID;
                    connPtContainer.FindConnectionPoint(ref eventID, out IConnectionPoint connPt);
                    connPt?.Advise(this, out connectionPointCookie);
                }
            }
        }

        /// <summary>
        /// Advises each item at most once. Items that are not connection point containers are not
        /// recorded, while containers are recorded even when no connection point is found, with
        /// cookie -1.
        /// </summary>
        private void AdviseAtEvents(IDSNavigatorItem7 navItem)
        {
            if (!this.listOfConnectionPoints.ContainsKey(navItem))
            {
                if (navItem is IConnectionPointContainer connPtContainer)
                {
                    Guid eventID = typeof(IDSNavigatorItemEvents).GUID;
                    int connPtCookie = -1;
                    connPtContainer.FindConnectionPoint(ref eventID, out IConnectionPoint connPt);
                    if (connPt != null)
                    {
                        connPt.Advise(this, out connPtCookie);
                    }

                    this.listOfConnectionPoints[navItem] = connPtCookie;
                }
            }
        }

        /// <summary>
        /// Calls Unadvise only for a non-negative cookie, looking the connection point up again by
        /// the same event GUID. The entry of a tracked item is removed in every case.
        /// </summary>
        private void UnadviseFromEvents(IDSNavigatorItem7 navItem)
        {
            if (this.listOfConnectionPoints.ContainsKey(navItem))
            {
                int connPtCookie = this.listOfConnectionPoints[navItem];
                if (connPtCookie >= 0)
                {
                    if (navItem is IConnectionPointContainer connPtContainer)
                    {
                        Guid eventId = typeof(IDSNavigatorItemEvents).GUID;
                        connPtContainer.FindConnectionPoint(ref eventId, out IConnectionPoint connPt);
                        connPt?.Unadvise(connPtCookie);
                    }
                }

                this.listOfConnectionPoints.Remove(navItem);
            }
        }

        /// <summary>
        /// Each step is skipped silently when its service is missing. The stored settings service
        /// is needed later by GetOpenDocumentKeys.
        /// </summary>
        internal void Connect(LocalExperimentSettingsService experimentSettingsService)
        {
            (ServiceProviderHelper.GetService<IDSProjectManager>() as IDSComponentSupport)?.AddComponent(ComponentName, this);

            this.localExperimentSettingsService = experimentSettingsService;
            this.AdviseExportImportEvents();

            this.platformAccess = ServiceProviderHelper.GetService<IExperimentPlatformAccess>();

            if (this.platformAccess != null)
            {
                this.platformAccess.PlatformAdded += this.OnPlatformAdded;
                this.platformAccess.PlatformRemoving += this.OnPlatformRemoving;
            }
        }

        /// <summary>
        /// Releases the settings service, the export/import advice and the platform subscriptions
        /// set up by Connect.
        /// </summary>
        public void Disconnect()
        {
            this.localExperimentSettingsService = null;

            this.UnAdviseExportImportEvents();

            if (this.platformAccess != null)
            {
                this.platformAccess.PlatformAdded -= this.OnPlatformAdded;
                this.platformAccess.PlatformRemoving -= this.OnPlatformRemoving;
                this.platformAccess = null;
            }
        }

        /// <summary>
        /// Advises only while the cookie is 0. If no connection point is found, the cookie stays 0
        /// and a later call retries.
        /// </summary>
        public void AdviseExportImportEvents()
        {
            if (this.exportImportEventsCookie == 0)
            {
                if(ServiceProviderHelper.GetService<IDSProjectManager>() is IConnectionPointContainer connPtContainer)
                {
                    Guid eventID = typeof(IDSExportImportEvents).GUID;
                    connPtContainer.FindConnectionPoint(ref eventID, out IConnectionPoint connPt);
                    connPt?.Advise(this, out exportImportEventsCookie);
                }
            }
        }

        public void UnAdviseExportImportEvents()
        {
            // The cookie is reset to 0 only after the connection point is found and unadvised;
            // otherwise it is kept, so a later call can try again.
            if(this.exportImportEventsCookie != 0)
            {
                if (ServiceProviderHelper.GetService<IDSProjectManager>() is IConnectionPointContainer connPtContainer)
                {
                    Guid eventID = typeof(IDSExportImportEvents).GUID;
                    connPtContainer.FindConnectionPoint(ref eventID, out IConnectionPoint connPt);
                    if (connPt != null)
                    {
                        connPt.Unadvise(this.exportImportEventsCookie);
                        this.exportImportEventsCookie = 0;
                    }
                }
            }
        }

        private void OnPlatformAdded(object sender, ExperimentPlatformAccessEventArgs e)
        {
            // HasFlag passes any scope that includes Local, even when it is combined with other
            // flags.
            if (e.Scope.HasFlag(ExperimentPlatformAccessScope.Local))
            {
                this.RaisePlatformAddedToExperiment(new PlatformEventArgs(e.PlatformName));
            }
        }

        /// <summary>
        /// Reacts to PlatformRemoving under the same Local-scope filter as OnPlatformAdded.
        /// </summary>
        private void OnPlatformRemoving(object sender, ExperimentPlatformAccessEventArgs e)
        {
            if (e.Scope.HasFlag(ExperimentPlatformAccessScope.Local))
            {
                this.RaisePlatformRemovedFromExperiment(new PlatformEventArgs(e.PlatformName));
            }
        }

        /// <summary>
        /// Callable from outside as well. The sender passed is this handler, and nothing is invoked
        /// when there are no subscribers.
        /// </summary>
        public void RaisePlatformAddedToExperiment(PlatformEventArgs platformEventArgs)
        {
            PlatformAddedToExperiment?.Invoke(this, platformEventArgs);
        }

        public void RaisePlatformRemovedFromExperiment(PlatformEventArgs platformEventArgs)
        {
            PlatformRemovedFromExperiment?.Invoke(this, platformEventArgs);
        }

        /// <summary>
        /// Like most interface members below, this returns a fixed value without inspecting its
        /// arguments.
        /// </summary>
        public int CanHandleFile(string fileName, IDSNavigatorItem parentItem)
        {
            return 0;
        }

        public int InsertItem(IDSNavigatorItem item, IDSNavigatorItem parentItem, int flags)
        {
            return 1;
        }

        public int RemoveItem(IDSNavigatorItem item)
        {
            return 1;
        }

        public void ReloadItemData(IDSNavigatorItem item)
        {
        }

        public void ProvideCommands(IDSNavigatorItem item, out IStrings commands, out IStrings ds, out ILongs keys, out string Default)
        {
            commands = null;
            ds = null;
            keys = null;
            Default = null;
        }

        public void Command(IDSNavigatorItem item, string commandId)
        {
        }

        public IStrings QueryImplicitlyDependentFiles(IDSNavigatorItem item)
        {
            return null;
        }

        public void SaveItemData(IDSNavigatorItem item)
        {
        }

        public int ReleaseFileForExternalUse(string fileName)
        {
            return 0;
        }

        /// <summary>
        /// Writes the creation infos into the experiment stream only when BusNavigator runs
        /// standalone; otherwise nothing is written.
        /// </summary>
        public void SaveExperimentInformation(IDSSerialize stream)
        {
            if(FeatureInformation.IsBusNavigatorStandalone())
            {
                CreationInformationHandling.SaveCreationInfos(stream);
            }            
        }

        public void ReadExperimentInformation(IDSSerialize stream)
        {
        }

        public void SaveProjectInformation(IDSSerialize stream)
        {
        }

        public void ReadProjectInformation(IDSSerialize stream)
        {
        }

        public void GetReportContentProviders(out IStrings displayNames, out IStrings settings)
        {
            displayNames = null;
            settings = null;
        }

        public string EditReportSettings(string displayName)
        {
            return null;
        }

        public void CreateReport(string displayName, IDSReportCollector reportStream)
        {
        }

        public void ProvideWizardPages(WizardType purpose, out IUnknowns ppgObjects, out ILongs priorities)
        {
            ppgObjects = null;
            priorities = null;
        }

        public void ProvideCommandsMultipleItems(IUnknowns items, out IStrings commands, out IStrings ds, out ILongs keys, out string Default)
        {
            commands = null;
            ds = null;
            keys = null;
            Default = null;
        }

        public void CommandMultipleItems(IUnknowns items, string commandId)
        {
        }

        public int UpdateItem(IDSNavigatorItem item)
        {
            return 1;
        }

        public ArtifactHandlingType AddArtifacts(IDSNavigatorItem item)
        {
            return ArtifactHandlingType.Default;
        }

        /// <summary>
        /// Reports Delete for every missing file, whatever the item.
        /// </summary>
        public MissingFileHandlingType HandleMissingFile(IDSNavigatorItem item)
        {
            return MissingFileHandlingType.Delete;
        }

        public void ActivateItemByName(string itemName)
        {
        }

        /// <summary>
        /// Requires a prior Connect, because it uses the settings service that Connect stored.
        /// </summary>
        public string[] GetOpenDocumentKeys()
        {
            // Cleared first so that the returned keys are only those written by the
            // SaveWindowPositions call below, not placements left over from an earlier call.
            this.localExperimentSettingsService.WindowPlacements.Clear();
            ILoggerMonitorReplayService busService = BusNavigatorServiceProvider.GetService<ILoggerMonitorReplayService>();

            // Store the positions of all currently open documents before providing the keys of the window positions.
            busService.MonitorAccessService.SaveWindowPositions();

            // After SaveWindowPositions the window positions to be persisted are held in the WindowPlacements dictionary.
            return this.localExperimentSettingsService.WindowPlacements.Keys.ToArray();
        }

        public void PrepareSelectionList(IDSNavigatorItem rootItem, NavigatorItems selectedItems)
        {
        }

        public int FinalizeItemList(IDSNavigatorItem rootItem, NavigatorItems selectedItems)
        {
            return 0;
        }

        public int PreImportItem(IDSNavigatorItem item)
        {
            return 0;
        }

        public int PostImportItem(IDSNavigatorItem item)
        {
            return 0;
        }

        public void SaveExportInformation(IDSNavigatorItem rootItem, IDSSerialize stream)
        {
        }

        /// <summary>
        /// For an IDSNavigatorItem4 root, creates a new item with Type 7 and component
        /// "VariablesManagement" and passes it to GetItems. It then advises item events on each
        /// returned item whose Targets splits into exactly three colon-separated parts, for example
        /// "a:b:c" but not "a:b". Other roots are ignored.
        /// </summary>
        public void ReadExportInformation(IDSNavigatorItem rootItem, IDSSerialize stream)
        {
            IDSProjectManager projectManager = ServiceProviderHelper.GetService<IDSProjectManager>();

            IDSNavigatorItem4 exportItem = rootItem as IDSNavigatorItem4;

            if(exportItem != null)
            {
                var idsNavItem7 = (IDSNavigatorItem7)projectManager.NewItem();
                idsNavItem7.Type = 7;
                idsNavItem7.ComponentName = "VariablesManagement";

                    foreach (IDSNavigatorItem7 sourceItem in exportItem.GetItems(idsNavItem7, 1024, 0))
                    {
                        if (sourceItem != null && sourceItem.Targets.Split(':').Length == 3)
                        {
                            AdviseAtEvents(sourceItem);
                        }
                    }
            }
        }

        public void ItemSelected(IDSNavigatorItem item, int selectedCount)
        {
        }

        public void ItemChanged(IDSNavigatorItem item, string property)
        {
            var idsnavigatorItem7 = item as IDSNavigatorItem7;

            // Property names are compared as exact, case-sensitive strings. When the link changes,
            // listening stops on the item itself and moves to its linked item, if that is an
            // IDSNavigatorItem7.
            if (property == "LinkedItem")
            {
                UnadviseFromEvents(idsnavigatorItem7);
                if (idsnavigatorItem7?.LinkedItem is IDSNavigatorItem7 linkedItem7)
                {
                    AdviseAtEvents(linkedItem7);
                }
            }
            
            if (property == "DisplayName")
            {
                // stop listen for any name changing of the variable description
                if(idsnavigatorItem7 != null)
                {
                    // Relies on ItemChanging having stored the old name first; renaming "A" to "B"
                    // maps A to B. A later rename away from the same old name overwrites the
                    // entry.
                    this.MapVariableDescriptionNameChanges[this.changingName] = item.DisplayName;
                    UnadviseFromEvents(idsnavigatorItem7);
                }
            }
        }

        public void ItemClicked(IDSNavigatorItem item, int firstSelection)
        {
        }

        public void ItemVisible(IDSNavigatorItem item, int visible)
        {
        }

        public void ItemExpanded(IDSNavigatorItem item, TreeExpandOptions expandAction)
        {
        }

        public int ItemVisibilityChanging(IDSNavigatorItem item, int visible)
        {
            return 0;
        }

        /// <summary>
        /// Always returns 0. Its only effect is to remember the current display name just before a
        /// DisplayName change, for ItemChanged to use.
        /// </summary>
        public int ItemChanging(IDSNavigatorItem item, string property)
        {
            if (item != null)
            {
                if (property == "DisplayName")
                {
                    this.changingName = item.DisplayName;
                }
            }

            return 0;
        }
    }
}
