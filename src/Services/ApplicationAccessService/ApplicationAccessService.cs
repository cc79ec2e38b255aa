/*
 * Gives bus navigator code access to the host application's experiment, layouts and instruments,
 * and publishes itself as the IApplicationAccessProvider service. ApplicationAccessService checks
 * whether a layout exists in the active experiment and reaches a layout's automation object. It
 * also hands out a BnvLayoutManagement that is created on first use. BnvLayoutManagement works
 * through the host's layout document manager and instrument library manager to add layouts, find
 * open layouts holding instruments for a given accessor, and create instruments by type name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using torneTec.ProjectExperimentInternalLib5;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.Visualization.Instruments.BusNavigatorInstrument;
using torneTec.Visualization.Automation.Internal;
using torneTec.Visualization.Instruments.HierarchyArray;
using torneTec.Visualization.Layouter;
using torneTec.Common.ServiceProvider;
using torneTec.Common.FrameComponent;
using torneTec.Common.Types.Utilities;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ApplicationAccessService
{
    public class ApplicationAccessService : IApplicationAccessProvider
    {
        readonly string applicationVersionIdentifier;

        public ApplicationAccessService()
        {
            // The constructor fails when no IApplication service is registered, so create it only
            // after the host is up. It registers only once the check has passed.
            if (!TryGetApplicationVersionIdentifier(out applicationVersionIdentifier))
            {
                throw new Exception("Application version identifier could not be retrieved.");
            }

            BusNavigatorServiceProvider busNavigatorServiceProvider = new BusNavigatorServiceProvider();
            busNavigatorServiceProvider.TryAddService(this, typeof(IApplicationAccessProvider));
        }

        /// <summary>
        /// Looks in two places. It first queries the active experiment's navigator items with a
        /// template item whose display name is the layout name, then checks the layout folder on
        /// disk under the experiment's instrumentation root.
        /// </summary>
        public bool LayoutFileExistsInActiveExperiment(string name)
        {
            IDSProjectManager dsProjectManager = ServiceProviderHelper.GetService<IDSProjectManager>();
            IDSExperiment dsExperiment = dsProjectManager.GetActiveProject().GetActiveExperiment();

            IDSNavigatorItem4 expComp = (IDSNavigatorItem4)dsExperiment;
            IDSNavigatorItem4 newItem = (IDSNavigatorItem4)dsProjectManager.NewItem();
            newItem.Type = 10;
            newItem.DisplayName = name;
            IDSNavigatorItems items = (IDSNavigatorItems)expComp.GetItems((IDSNavigatorItem)newItem, 6, 0);
            // One matching navigator item is enough; the disk check below runs only when the query
            // finds none.
            if (items.Count > 0)
            {
                return true;
            }

            IDSNavigatorItem rootItem = dsExperiment.GetRootItem("instrumentation", "lay");
            // Returns false when the experiment has no such root item. Otherwise the file path is
            // the root item's storage path, then its name, then the layout name, joined with
            // backslashes.
            return (rootItem != null && System.IO.File.Exists(rootItem.StoragePath + "\\" + rootItem.Name + "\\" + name));
        }

        public object GetAutomationDocument(object document)
        {
            // The argument must be an ILayoutDocument; anything else throws InvalidCastException.
            return ((ILayoutDocument)document).LayoutAutomationInfo.AutomationParent;
        }

        private IBnvLayoutManagement layoutManagement;

        public IBnvLayoutManagement LayoutManagement
        {
            get
            {
                // Created lazily on first read; assigning null through the setter makes the next
                // read create a fresh BnvLayoutManagement.
                return this.layoutManagement ?? (this.layoutManagement = new BnvLayoutManagement());
            }
            set
            {
                this.layoutManagement = value;
            }
        }

        public string ApplicationVersionIdentifier => this.applicationVersionIdentifier;

        private bool TryGetApplicationVersionIdentifier(out string versionIdentifier)
        {
            var application = ServiceAccess.GetService<IApplication>();
            if (application != null)
            {
                // The identifier is the application name and version joined by one space.
                versionIdentifier = $"{application.Name} {application.Version}";
                return true;
            }

            versionIdentifier = null;
            return false;
        }
    }

    /// <summary>
    /// Layout and instrument operations on the host's layout document manager, which is looked up
    /// once when the object is created.
    /// </summary>
    public class BnvLayoutManagement : IBnvLayoutManagement
    {
        private readonly ILayoutDocumentManager layoutDocumentManager;

        internal BnvLayoutManagement()
        {
            this.layoutDocumentManager = ServiceProviderHelper.GetService<ILayoutDocumentManager>();
        }

        public ILayoutDocument AddLayout(string layoutName)
        {
            return this.layoutDocumentManager.CreateNewLayout(layoutName, false);
        }

        /// <summary>
        /// Returns each open layout at most once if it holds either of two things. One is a
        /// top-level tabbed array with a sub-instrument created by acc; the other is a hierarchy
        /// array tied to the same bus access item as acc.
        /// </summary>
        public IList<ILayoutDocument> GetLayoutsByAccessor(ISerializationInfo acc)
        {
            List<ILayoutDocument> result = new List<ILayoutDocument>();
            IBusAccessManager busAccessManager = BusNavigatorServiceProvider.GetService<IBusAccessManager>();

            foreach (ILayoutDocument doc in this.layoutDocumentManager.OpenLayoutDocuments)
            {
                foreach (var item in ((IInstrumentManager)doc.InstrumentContainer).ToplevelInstruments)
                {
                    if (item is ITabbedArrayInstrumentInternal tabbedArray)
                    {
                        foreach (object sub in tabbedArray.SubInstruments)
                        {
                            // An error from one sub-instrument is swallowed so the rest of the
                            // scan still runs; that sub-instrument just doesn't count as a match.
                            try
                            {
                                if (sub is IBusNavigatorInstrument bnInstrument && bnInstrument.CreatedBy(acc) &&
                                    !result.Contains(doc))
                                {
                                    result.Add(doc);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    else if (item is IHierarchyArray)
                    {
                        try
                        {
                            // Only HierarchyArrayInstrument objects can match; the item resolved
                            // from the instrument's Tag is compared with the item resolved from
                            // acc's serialization string.
                            var arrayInstrument = item as HierarchyArrayInstrument;
                            if (arrayInstrument != null &&
                                busAccessManager.GetItem(arrayInstrument.Tag) ==
                                busAccessManager.GetItem(acc.SerializationString) &&
                                !result.Contains(doc))
                            {
                                result.Add(doc);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            return result;
        }

        public ITabbedArrayInstrumentInternal CreateInstrument(object instrumentContainer, string instrumentType, string name, Rectangle rect)
        {
            object instrument = null;
            // The library manager is fetched by its interface GUID on each call; if it, the type
            // or the container is null, no instrument is created and null is returned.
            var libManager = (ILibraryManager)new ServiceProvider().GetService(typeof(ILibraryManager).GUID);

            if (instrumentType != null && instrumentContainer != null && libManager != null)
            {
                bool found = false;

                foreach (IInstrumentLibrary lib in libManager.Libraries)
                {
                    foreach (ILibraryElement lElement in lib.LibraryElements)
                    {
                        // Libraries and elements are searched in order, and the first element
                        // whose name equals instrumentType exactly, case included, creates the
                        // instrument; the flag then ends the outer loop too.
                        if (lElement.Name == instrumentType)
                        {
                            found = true;
                            instrument = lElement.CreateInstrument(instrumentContainer, name, rect, null);
                            break;
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
            }

            if (instrument is IInstrumentCore instc)
            {
                // The created object may be nested; walking up the Parent chain yields the
                // outermost instrument, which is the one renamed and returned.
                while (instc.Parent != null)
                {
                    instc = instc.Parent;
                }

                if (name != null && name != string.Empty)
                {
                    instc.Name = name;
                }

                instrument = instc;
            }

            // Null if the outermost instrument is not a tabbed array.
            return instrument as ITabbedArrayInstrumentInternal;
        }
    }
}
