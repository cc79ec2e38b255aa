/*
 * Maps bus configuration storage onto the active project's navigator tree, which it reaches
 * through an IDSProjectManager obtained from ServiceProviderHelper. Many methods first resolve the
 * active project and experiment, and they do nothing or return null or false when either is
 * missing. EnsureBusNavigatorItem creates the component's folder node on demand.
 * GetBackupStoragePath builds per-description folder paths under that node.
 * AddBackupFileToExperiment registers a folder node and a FileName file node beneath it, but skips
 * this when GetBackupNodeItem already finds the file. The import helpers walk a named experiment
 * and either rename its folder on disk and in the tree or give each serialized monitor a fresh
 * identifier.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Helper;
using torneTec.Common.BasicVarDesc;
using torneTec.ProjectExperimentInternalLib5;
using SerializationV4 = torneTec.BusNavigator.BusConfigurationManager.SerializationV4;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper
{
    public class ProjectExperimentHelper
    {
        /// <summary>
        /// Used as the file name on disk and as the display name of the file node, and
        /// GetBackupNodeItem filters on it; renaming it orphans nodes created under the old value.
        /// </summary>
        private const string FileName = "BusConfiguration.xml";
        /// <summary>
        /// Serves as the component name on created nodes, as the folder segment under the
        /// experiment directory, and as the key passed to GetRootItem.
        /// </summary>
        private const string ComponentName = "BusNavigator";

        /// <summary>
        /// Builds a throwaway filter item with a type and the given display name, then returns the
        /// first item that GetItems yields from the active experiment; Item(0) is taken directly
        /// from the result.
        /// </summary>
        private static IDSNavigatorItem GetNavigatorItemForVarDesc(string variableDescriptionDisplayName)
        {
            IDSProjectManager projectManager = ServiceProviderHelper.GetService<IDSProjectManager>();
            IDSNavigatorItem4 experimentItem = (IDSNavigatorItem4)projectManager.GetActiveProject().GetActiveExperiment();
            IDSNavigatorItem4 filter = (IDSNavigatorItem4)projectManager.NewItem();
            filter.Type = 7;
            filter.DisplayName = variableDescriptionDisplayName;
            return ((IDSNavigatorItems)experimentItem.GetItems((IDSNavigatorItem)filter, 6, 0)).Item(0);
        }

        /// <summary>
        /// Joins the matching navigator item's StoragePath and Name into one file path.
        /// </summary>
        public static string GetStoragedFile(IVDVariableDescription variableDescription)
        {
            IDSNavigatorItem navigatorItem = GetNavigatorItemForVarDesc(variableDescription.Information.Name);
            return Path.Combine(navigatorItem.StoragePath, navigatorItem.Name);
        }

        /// <summary>
        /// Finds the first experiment whose display name equals experimentName. For each folder
        /// item it finds named oldName, it moves experimentPath\ComponentName\oldName to
        /// ...\newName on disk and then renames the item. The loop breaks after that experiment, so
        /// later experiments with the same display name are left alone.
        /// </summary>
        public static void RenameImportedConfiguration(string experimentPath, string experimentName, string newName, string oldName)
        {
            IDSProjectManager projectManager = ServiceProviderHelper.GetService<IDSProjectManager>();
            IDSProject5 project = projectManager.GetActiveProject() as IDSProject5;
            if (project != null)
            {
                IDSNavigatorItem7 experimentFilter = (IDSNavigatorItem7)projectManager.NewItem();
                experimentFilter.Type = 2;
                experimentFilter.DisplayName = experimentName;
                for (int index = 0; index < project.ExperimentCount; index++)
                {
                    IDSNavigatorItem7 experiment = project.GetExperiment(index) as IDSNavigatorItem7;
                    if (experiment != null && experiment.DisplayName == experimentName)
                    {
                        IDSNavigatorItem7 folderFilter = (IDSNavigatorItem7)projectManager.NewItem();
                        folderFilter.Type = 3;
                        folderFilter.Name = oldName;
                        string oldPath = Path.Combine(experimentPath, ComponentName, oldName);
                        // Every folder found shares the same oldPath, so after the first
                        // successful move Directory.Exists is false and later folders are renamed
                        // only in the tree.
                        foreach (IDSNavigatorItem6 folder in (IDSNavigatorItems)experiment.GetItems((IDSNavigatorItem)folderFilter, 5, 0))
                        {
                            if (folder != null)
                            {
                                string newPath = Path.Combine(experimentPath, ComponentName, newName);
                                // A failed move skips this folder so its navigator items keep the
                                // old name, while the remaining items are still processed.
                                try
                                {
                                    // When the old folder is absent the items are still renamed;
                                    // when newPath already exists, Directory.Move throws
                                    // IOException and this folder is skipped.
                                    if (Directory.Exists(oldPath))
                                    {
                                        Directory.Move(oldPath, newPath);
                                    }
                                }
                                catch (IOException)
                                {
                                    continue;
                                }
                                catch (UnauthorizedAccessException)
                                {
                                    continue;
                                }
                                // Navigator names and child storage paths are updated only after
                                // the disk move, so the tree matches the folder on disk.
                                folder.Name = newName;
                                folder.DisplayName = newName;
                                foreach (IDSNavigatorItem7 child in (IDSNavigatorItems)folder.GetChildren())
                                {
                                    // Only the FileName node of this component inside the renamed
                                    // folder gets its StoragePath pointed at the new directory;
                                    // other children keep their paths.
                                    if (child.ComponentName == ComponentName && child.Type == 4 && child.Name == FileName)
                                    {
                                        child.StoragePath = newPath;
                                    }
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the FileName node of this component in every experiment whose display name
        /// matches, with no break after the first match. Each file is deserialized, every Monitor
        /// gets a new GUID string as UniqueObjectIdentifier, and the file is written back in place.
        /// </summary>
        public static void ChangeGuidsInImportedConfiguration(string experimentPath, string experimentName)
        {
            IDSProjectManager projectManager = ServiceProviderHelper.GetService<IDSProjectManager>();
            IDSProject5 project = projectManager.GetActiveProject() as IDSProject5;
            if (project != null)
            {
                IDSNavigatorItem7 experimentFilter = (IDSNavigatorItem7)projectManager.NewItem();
                experimentFilter.Type = 2;
                experimentFilter.DisplayName = experimentName;
                for (int index = 0; index < project.ExperimentCount; index++)
                {
                    IDSNavigatorItem7 experiment = project.GetExperiment(index) as IDSNavigatorItem7;
                    if (experiment != null && experiment.DisplayName == experimentName)
                    {
                        IDSNavigatorItem7 fileFilter = (IDSNavigatorItem7)projectManager.NewItem();
                        fileFilter.Type = 4;
                        fileFilter.ComponentName = ComponentName;
                        fileFilter.Name = FileName;
                        foreach (IDSNavigatorItem6 fileItem in (IDSNavigatorItems)experiment.GetItems((IDSNavigatorItem)fileFilter, 1029, 0))
                        {
                            if (fileItem != null)
                            {
                                // IO and access errors on one file are swallowed so the remaining
                                // files are still processed; other exceptions, such as the
                                // InvalidOperationException that Deserialize throws on malformed
                                // XML, propagate to the caller.
                                try
                                {
                                    string filePath = Path.Combine(fileItem.StoragePath, fileItem.Name);
                                    SerializationV4.BNVSerialization serialization;
                                    // Serializer instances come from a shared cache instead of
                                    // being built for each file.
                                    XmlSerializer serializer = XMLSerializerCache.Instance.GetSerializer(typeof(SerializationV4.BNVSerialization));
                                    // The file is read as UTF-8; the write below uses
                                    // StreamWriter's default encoding, which is UTF-8 without a
                                    // byte-order mark.
                                    using (StreamReader reader = new StreamReader(filePath, Encoding.UTF8))
                                    {
                                        serialization = serializer.Deserialize(reader) as SerializationV4.BNVSerialization;
                                    }
                                    // A root element of another type gives null from the as-cast,
                                    // and the file is then left untouched.
                                    if (serialization != null)
                                    {
                                        foreach (SerializationV4.Monitor monitor in serialization.Monitor)
                                        {
                                            monitor.UniqueObjectIdentifier = Guid.NewGuid().ToString();
                                        }
                                        // The reader is already disposed here, so StreamWriter can
                                        // truncate and overwrite the same file.
                                        using (TextWriter writer = new StreamWriter(filePath))
                                        {
                                            serializer.Serialize(writer, serialization);
                                        }
                                    }
                                }
                                catch (IOException)
                                {
                                }
                                catch (UnauthorizedAccessException)
                                {
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets Modified to 1 on the active experiment's navigator item, and skips this when no
        /// project or experiment is active.
        /// </summary>
        public static void SetActiveExperimentDirty()
        {
            IDSProject project = ServiceProviderHelper.GetService<IDSProjectManager>().GetActiveProject();
            if (project != null)
            {
                IDSExperiment experiment = project.GetActiveExperiment();
                if (experiment != null)
                {
                    ((IDSNavigatorItem4)experiment).Modified = 1;
                }
            }
        }

        /// <summary>
        /// Builds bus node StoragePath\Name\variableDescriptionName\FileName and creates the bus
        /// node if needed. When no experiment is active, filePath stays empty; the result is true
        /// in both cases.
        /// </summary>
        public static bool GetBackupFilePath(string variableDescriptionName, out string filePath)
        {
            IDSNavigatorItem5 busNavigatorItem = EnsureBusNavigatorItem();
            filePath = string.Empty;
            if (busNavigatorItem != null)
            {
                // For a node created by EnsureBusNavigatorItem, Name is an absolute path, and
                // Path.Combine drops all earlier segments when a later one is rooted, so the
                // result starts at that folder.
                filePath = Path.Combine(busNavigatorItem.StoragePath, busNavigatorItem.Name, variableDescriptionName, FileName);
            }
            return true;
        }

        /// <summary>
        /// Returns the experiment's root item for ComponentName, or creates it. Creation makes the
        /// folder experiment StoragePath\Name\ComponentName on disk, fills a new folder node and
        /// adds it under the experiment root item. Returns null when no experiment is active.
        /// </summary>
        internal static IDSNavigatorItem5 EnsureBusNavigatorItem()
        {
            IDSProjectManager projectManager = ServiceProviderHelper.GetService<IDSProjectManager>();
            IDSExperiment experiment = projectManager.GetActiveProject()?.GetActiveExperiment();
            IDSNavigatorItem5 busNavigatorItem = (IDSNavigatorItem5)(experiment != null ? experiment.GetRootItem(ComponentName, string.Empty) : null);
            if (busNavigatorItem == null && experiment != null)
            {
                busNavigatorItem = (IDSNavigatorItem5)projectManager.NewItem();
                IDSNavigatorItem experimentItem = experiment.GetRootItem("experiment", string.Empty);
                string folderPath = Path.Combine(experimentItem.StoragePath, experimentItem.Name, ComponentName);
                // CreateDirectory does nothing when the folder already exists, so a folder left on
                // disk is reused.
                Directory.CreateDirectory(folderPath);
                // Name holds the full folder path, not a bare name; the path joins in
                // GetBackupFilePath and GetBackupStoragePath resolve against it.
                busNavigatorItem.Name = folderPath;
                busNavigatorItem.DisplayName = ComponentName;
                busNavigatorItem.Targets = "busnavigator,.xml";
                busNavigatorItem.Type = 3;
                busNavigatorItem.Icon = 2;
                busNavigatorItem.Scope = 3;
                // This flag bit is OR-ed into whatever Flags NewItem set, rather than replacing
                // them.
                busNavigatorItem.Flags |= 4;
                experiment.AddItem((IDSNavigatorItem)busNavigatorItem, experimentItem);
            }
            return busNavigatorItem;
        }

        /// <summary>
        /// Returns true with bus folder\variableDescriptionName when an experiment is active,
        /// creating the bus node if it is missing; otherwise storagePath is null and the result is
        /// false. For example, a node Name of D:\x\ComponentName and the name Vd give
        /// D:\x\ComponentName\Vd. The folder itself is not created here.
        /// </summary>
        public static bool GetBackupStoragePath(string variableDescriptionName, out string storagePath)
        {
            IDSProjectManager projectManager = ServiceProviderHelper.GetService<IDSProjectManager>();
            if (projectManager != null)
            {
                if (projectManager.GetActiveProject()?.GetActiveExperiment() != null)
                {
                    IDSNavigatorItem5 busNavigatorItem = EnsureBusNavigatorItem();
                    storagePath = Path.Combine(busNavigatorItem.StoragePath, busNavigatorItem.Name, variableDescriptionName);
                    return true;
                }
            }
            storagePath = null;
            return false;
        }

        /// <summary>
        /// Sets bit 8 of ExtendedFlags on the FileName node at storagePath and on its parent when
        /// the parent is an IDSNavigatorItem4. Nothing is deleted on disk, and the result is true
        /// even when no node was found.
        /// </summary>
        public static bool MarkBackupToBeRemoved(string storagePath)
        {
            IDSNavigatorItem4 backupItem = GetBackupNodeItem(storagePath);
            if (backupItem != null)
            {
                backupItem.ExtendedFlags |= 8;
                if (backupItem.Parent != null)
                {
                    IDSNavigatorItem4 parentItem = backupItem.Parent as IDSNavigatorItem4;
                    if (parentItem != null)
                    {
                        parentItem.ExtendedFlags |= 8;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Only registers the backup nodes and returns true; no file content is written here.
        /// </summary>
        public static bool Save(string storagePath, string storagedFileNameAndPath, string displayName)
        {
            AddBackupFileToExperiment(storagePath, storagedFileNameAndPath, displayName);
            return true;
        }

        /// <summary>
        /// Does nothing when a FileName node with this StoragePath already exists, so repeated
        /// calls add no duplicates. Otherwise it adds a folder node named displayName under the bus
        /// node, creates storagePath on disk, and adds a FileName file node pointing at storagePath
        /// beneath that folder.
        /// </summary>
        public static void AddBackupFileToExperiment(string storagePath, string storagedFileNameAndPath, string displayName)
        {
            if (GetBackupNodeItem(storagePath) == null)
            {
                IDSProjectManager projectManager = ServiceProviderHelper.GetService<IDSProjectManager>();
                IDSExperiment experiment = projectManager.GetActiveProject()?.GetActiveExperiment();
                if (experiment != null)
                {
                    IDSNavigatorItem4 busNavigatorItem = EnsureBusNavigatorItem();
                    IDSNavigatorItem folderItem = projectManager.NewItem();
                    folderItem.ComponentName = ComponentName;
                    folderItem.DisplayName = displayName;
                    folderItem.Flags = 16644;
                    folderItem.Name = displayName;
                    folderItem.Scope = 3;
                    folderItem.StoragePath = Path.Combine(busNavigatorItem.StoragePath, busNavigatorItem.DisplayName);
                    folderItem.Type = 3;
                    folderItem.Icon = 2;
                    experiment.AddItem(folderItem, (IDSNavigatorItem)busNavigatorItem);
                    // The directory exists before the file node that points at it is added to the
                    // tree.
                    Directory.CreateDirectory(storagePath);
                    IDSNavigatorItem fileItem = projectManager.NewItem();
                    fileItem.ComponentName = ComponentName;
                    fileItem.DisplayName = FileName;
                    fileItem.Flags = 18692;
                    fileItem.Name = FileName;
                    fileItem.Scope = 3;
                    fileItem.StoragePath = storagePath;
                    fileItem.Type = 4;
                    fileItem.Icon = 3;
                    experiment.AddItem(fileItem, folderItem);
                }
            }
        }

        /// <summary>
        /// Matches on both StoragePath and the FileName display name, so a node is found only by
        /// the exact folder path used when it was added. Returns null when there is no project
        /// manager, no active experiment or no match.
        /// </summary>
        public static IDSNavigatorItem4 GetBackupNodeItem(string storagePath)
        {
            IDSProjectManager projectManager = ServiceProviderHelper.GetService<IDSProjectManager>();
            if (projectManager != null)
            {
                IDSExperiment experiment = projectManager.GetActiveProject()?.GetActiveExperiment();
                if (experiment != null)
                {
                    IDSNavigatorItem4 filter = (IDSNavigatorItem4)projectManager.NewItem();
                    filter.StoragePath = storagePath;
                    filter.DisplayName = FileName;
                    IDSNavigatorItem4 backupItem = (IDSNavigatorItem4)experiment.GetItem((IDSNavigatorItem)filter, 66, 0);
                    if (backupItem != null)
                    {
                        return backupItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The missing-project case is handled by the null-conditional, but the project manager
        /// itself is used without a check.
        /// </summary>
        public static IDSExperiment GetActiveExperiment()
        {
            return ServiceProviderHelper.GetService<IDSProjectManager>().GetActiveProject()?.GetActiveExperiment();
        }

        /// <summary>
        /// Collects the items of one type below navigatorContext, leaving out those whose parent
        /// has type 59; an empty list comes back when GetItems returns null.
        /// </summary>
        public static List<IDSNavigatorItem4> GetDeviceNavigatorItemsFromContext(IDSNavigatorItem5 navigatorContext)
        {
            List<IDSNavigatorItem4> deviceItems = new List<IDSNavigatorItem4>();
            IDSNavigatorItem4 filter = (IDSNavigatorItem4)ServiceProviderHelper.GetService<IDSProjectManager>().NewItem();
            filter.Type = 6;
            NavigatorItems items = navigatorContext.GetItems((IDSNavigatorItem)filter, 4, 0);
            if (items != null)
            {
                foreach (IDSNavigatorItem4 item in (IDSNavigatorItems)items)
                {
                    // Parent is read without a null check, so each returned item must have a
                    // parent.
                    if (item.Parent.Type != 59)
                    {
                        deviceItems.Add(item);
                    }
                }
            }
            return deviceItems;
        }

        /// <summary>
        /// Copies a user-defined database file into the backup folder of the variable description
        /// (&lt;bus folder&gt;\&lt;variableDescriptionName&gt;) and registers that folder with the
        /// experiment. Returns false when no experiment is active.
        /// </summary>
        public static bool AddUDDBDataBase(string variableDescriptionName, string originalPath)
        {
            string storagePath;
            if (GetBackupStoragePath(variableDescriptionName, out storagePath))
            {
                // GetBackupStoragePath only computes the path, so the folder is created here
                // before copying.
                Directory.CreateDirectory(storagePath);
                string targetPath = Path.Combine(storagePath, Path.GetFileName(originalPath));
                // Overwrites a file of the same name in the folder; for example, C:\in\a.db is
                // copied to storagePath\a.db.
                File.Copy(originalPath, targetPath, true);
                AddBackupFileToExperiment(storagePath, targetPath, variableDescriptionName);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Marks the backup folder named platformName + "GenericVarDescBn" for removal; for
        /// example, platform P1 gives the folder P1GenericVarDescBn. The bus node may be created
        /// along the way, but nothing is marked when no experiment is active or no node exists
        /// there.
        /// </summary>
        public static void EnsureGenericSerializationRemoved(string platformName)
        {
            string storagePath;
            if (GetBackupStoragePath(platformName + "GenericVarDescBn", out storagePath))
            {
                MarkBackupToBeRemoved(storagePath);
            }
        }
    }
}
