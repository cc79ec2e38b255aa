/*
 * Drives the adapter through fakes of the host's sequence controller, platform access, local
 * settings stream and project manager. All of them are registered as host services before
 * AdapterHost starts the adapter, so it can subscribe to them. Each test subscribes to the
 * adapter's EventSourceBase or reads its services, raises host steps or events, and checks what
 * came through. The import and SDF tests build real folders under the temp path and delete them at
 * the end. SettingsStream keeps the sections the adapter writes, so a later read sees what was
 * saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
using torneTec.BusNavigator.Services.ErrorService;
using torneTec.BusNavigator.Services.LocalExperimentSettingsService;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.InterfaceDefinitions;
using torneTec.Common.Serialization;
using torneTec.ControlDesk.VariablesManagementInterfaces.Model;
using torneTec.ControlDeskSequenceController;
using torneTec.ControlDeskSequenceController.Enums;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.ProjectExperimentInternalLib5;
using Xunit;
using SerializationV4 = torneTec.BusNavigator.BusConfigurationManager.SerializationV4;

namespace BusNavigatorConfigurationAdapter.Tests
{
    /// <summary>
    /// The host's sequences and platform access reach the adapter through EventSourceBase.
    /// </summary>
    [Collection("Host")]
    public class LifecycleEventTests : IDisposable
    {
        private readonly SequenceController controller = new SequenceController();
        private readonly ExperimentPlatformAccess platformAccess = new ExperimentPlatformAccess();
        private readonly SettingsStream stream = new SettingsStream();
        private readonly ProjectManager projectManager = new ProjectManager();
        private readonly Experiment experiment = new Experiment { DisplayName = "Exp1", Type = 2 };
        private readonly AdapterHost host;

        public LifecycleEventTests()
        {
            // The experiment is both the active one and a member of the project's list.
            projectManager.ActiveProject = new Project { ActiveExperiment = experiment };
            projectManager.ActiveProject.Experiments.Add(experiment);
            host = new AdapterHost(new Dictionary<Type, object>
            {
                [typeof(ISequenceController)] = controller, [typeof(IExperimentPlatformAccess)] = platformAccess,
                [typeof(IDSLocalExperimentSettings)] = new LocalSettings { Stream = stream }, [typeof(IDSProjectManager)] = projectManager,
            });
        }

        /// <summary>
        /// Read from the adapter singleton on every use, so it is the current test's instance.
        /// </summary>
        private static EventSourceBase source => Adapter.Instance.EventSourceBase;

        public void Dispose() => host.Dispose();

        [Fact]
        public void OnlyLocalPlatformsOfThePlatformAccessReachTheExperiment()
        {
            var added = new List<string>();
            var removed = new List<string>();
            source.PlatformAddedToExperiment += (s, e) => added.Add(e.PlatformName);
            source.PlatformRemovedFromExperiment += (s, e) => removed.Add(e.PlatformName);

            platformAccess.RaisePlatformAdded("Local1", ExperimentPlatformAccessScope.Local | ExperimentPlatformAccessScope.Experiment);
            platformAccess.RaisePlatformAdded("Remote", ExperimentPlatformAccessScope.Experiment);
            platformAccess.RaisePlatformRemoving("Local1", ExperimentPlatformAccessScope.Local);
            platformAccess.RaisePlatformRemoving("Remote", ExperimentPlatformAccessScope.Experiment);

            Assert.Equal(new[] { "Local1" }, added);
            // Only platforms whose scope includes Local get through, for adding as well as for
            // removal.
            Assert.Equal(new[] { "Local1" }, removed);
        }

        [Fact]
        public void ReplacingReloadDeletesTheOldDescriptionOnlyWhenItsSourceFileChanged()
        {
            var seen = new List<string>();
            source.VariableDescrReloaded += (s, c) => seen.Add("reloaded " + c.VariableDescription.SourceFilePath);
            source.VariableDescrToBeDeleted += (s, c) => seen.Add("deleted " + c.VariableDescription.SourceFilePath);

            Reload(replacing: true, oldPath: "a.sdf", newPath: "b.sdf");
            Reload(replacing: true, oldPath: "c.sdf", newPath: "c.sdf");
            Reload(replacing: false, oldPath: "d.sdf", newPath: "e.sdf");

            // a->b while replacing gives a reload of b, then deletion of a. c->c keeps c because
            // the path did not change. d->e without replacing only reloads e.
            Assert.Equal(new[] { "reloaded b.sdf", "deleted a.sdf", "reloaded c.sdf", "reloaded e.sdf" }, seen);
        }

        [Fact]
        public void ALoadedDescriptionIsPassedOnOnlyWhenItNeedsActivation()
        {
            var seen = new List<string>();
            source.VariableDescriptionLoaded += (s, c) => seen.Add(c.DeviceName);

            foreach (var needed in new[] { false, true })
            {
                controller.RaiseStep(SequenceTypes.LoadVariableDescription, "VariableDescriptionLoaded",
                    new CSCContext { PlatformId = "P" + needed, IsVariableDescriptionActivationNeeded = needed, NewVariableDescription = Description("x.sdf") });
            }

            Assert.Equal(new[] { "PTrue" }, seen);
        }

        [Fact]
        public void WindowPlacementsSavedWithTheExperimentAreReadBackOnTheNextLoad()
        {
            var loading = new List<bool>();
            source.OnExperimentToBeLoaded += (s, e) => loading.Add(true);
            var settings = BusNavigatorServiceProvider.GetService<ILocalExperimentSettingsService>();
            settings.SetWindowPlacement("monitor-1", "10,20,300,200");
            settings.SetWindowPlacement("monitor-2", "0,0,50,50");

            // Saving writes the current placements into the settings stream.
            controller.RaiseStep(SequenceTypes.SaveExperiment, "SaveExperiment", new CSCContext());
            // Set after the save, so the next load must drop it.
            settings.SetWindowPlacement("stale", "1,1,1,1");
            controller.RaiseStep(SequenceTypes.LoadExperiment, "LoadExperimentPreparation", new CSCContext());

            Assert.Equal(new[] { "monitor-1=10,20,300,200", "monitor-2=0,0,50,50" }, settings.WindowPlacements.Select(p => p.Key + "=" + p.Value).OrderBy(p => p));
            // The load step raised OnExperimentToBeLoaded exactly once.
            Assert.Single(loading);
        }

        [Fact]
        public void AnErrorReportedWhileSavingLetsTheHostSequenceContinue()
        {
            EventHandler reportsError = (s, e) => throw new ErrorMessageServiceException("saving failed");
            source.ExperimentSaving += reportsError;
            var context = new CSCContext { ContinueSequence = false };

            controller.RaiseStep(SequenceTypes.SaveExperiment, "SaveExperiment", context);

            // The adapter catches the error-service exception and lets the host sequence continue.
            Assert.True(context.ContinueSequence);
            source.ExperimentSaving -= reportsError;
            // The first handler is removed, so this step sees only the handler that throws another
            // exception, which reaches the caller.
            source.ExperimentSaving += (s, e) => throw new InvalidOperationException();
            Assert.Throws<InvalidOperationException>(() => controller.RaiseStep(SequenceTypes.SaveExperiment, "SaveExperiment", new CSCContext()));
        }

        [Fact]
        public void LoadingAnExperimentReportsItsDevicesExceptTemporaryAndGroupedOnes()
        {
            var added = new List<string>();
            source.PlatformAddedToExperiment += (s, e) => added.Add(e.PlatformName);
            experiment.Add(new NavigatorItem { Type = 6, Name = "DS1" });
            experiment.Add(new NavigatorItem { Type = 6, Name = "Temporary", Flags = 32 });
            experiment.Add(new NavigatorItem { Type = 59, Name = "Group" }).Add(new NavigatorItem { Type = 6, Name = "Member" });

            controller.RaiseStep(SequenceTypes.LoadExperiment, "LoadExperiment", new CSCContext());

            // Only the plain top-level device is reported; the flagged item and the one nested
            // under another item are not.
            Assert.Equal(new[] { "DS1" }, added);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AnImportedExperimentGetsRenamedConfigurationFoldersAndNewMonitorIds(bool targetFolderTaken)
        {
            // A fresh folder per run keeps runs from colliding.
            string experimentPath = Path.Combine(Path.GetTempPath(), "bn-import-" + Guid.NewGuid());
            string oldFolder = Path.Combine(experimentPath, "BusNavigator", "VD_old");
            string newFolder = Path.Combine(experimentPath, "BusNavigator", "VD_new");
            Directory.CreateDirectory(oldFolder);
            if (targetFolderTaken)
            {
                // With the target folder already present, the rename on disk cannot happen.
                Directory.CreateDirectory(newFolder);
            }
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(SerializationV4.BNVSerialization));
            using (var writer = new StreamWriter(Path.Combine(oldFolder, "BusConfiguration.xml")))
            {
                // One monitor with the id "old-id", which is not a GUID.
                serializer.Serialize(writer, new SerializationV4.BNVSerialization { Monitor = { new SerializationV4.Monitor { UniqueObjectIdentifier = "old-id" } } });
            }
            experiment.StoragePath = experimentPath;
            var folder = experiment.Add(new NavigatorItem { Type = 3, Name = "VD_old", DisplayName = "VD_old" });
            var file = folder.Add(new NavigatorItem { Type = 4, ComponentName = "BusNavigator", Name = "BusConfiguration.xml", StoragePath = oldFolder });
            var exportRoot = new NavigatorItem();
            // Linked to the folder above through the shared display name VD_old.
            var variableDescription = exportRoot.Add(new NavigatorItem { Type = 7, ComponentName = "VariablesManagement", Targets = "a:b:c", DisplayName = "VD_old" });
            var unlinked = exportRoot.Add(new NavigatorItem { Type = 7, ComponentName = "VariablesManagement", Targets = "a:b:c", DisplayName = "VD_other" });

            // The host reads the export, then the user renames the variable description before the import finishes.
            projectManager.Raise<IDSExportImportEvents>(sink => sink.ReadExportInformation(exportRoot, null));
            // Another description loses its link: it is no longer watched.
            unlinked.Raise<IDSNavigatorItemEvents>(sink => sink.ItemChanged(unlinked, "LinkedItem"));
            Assert.Equal(0, unlinked.SinkCount<IDSNavigatorItemEvents>());
            // ItemChanging comes before the rename and ItemChanged after it, as the host sends
            // them.
            variableDescription.Raise<IDSNavigatorItemEvents>(sink => ((IDSNavigatorItemEvents3)sink).ItemChanging(variableDescription, "DisplayName"));
            variableDescription.DisplayName = "VD_new";
            variableDescription.Raise<IDSNavigatorItemEvents>(sink => sink.ItemChanged(variableDescription, "DisplayName"));
            // The post-import step renames the folder, updates the tree and rewrites the monitor
            // ids.
            controller.RaiseStep(SequenceTypes.ImportExperiment, "PostImportExperiment", new CSCContext { Experiment = experiment });

            // A folder that cannot be moved keeps its name in the tree, which then still matches the disk.
            string expected = targetFolderTaken ? oldFolder : newFolder;
            // The old folder remains only when it could not be moved.
            Assert.Equal(targetFolderTaken, Directory.Exists(oldFolder));
            // The folder's Name and DisplayName and the file's StoragePath all point at the same
            // folder on disk.
            Assert.Equal(new[] { Path.GetFileName(expected), Path.GetFileName(expected), expected }, new[] { folder.Name, folder.DisplayName, file.StoragePath });
            // After the import the description is no longer watched.
            Assert.Equal(0, variableDescription.SinkCount<IDSNavigatorItemEvents>());
            using (var reader = new StreamReader(Path.Combine(expected, "BusConfiguration.xml")))
            {
                string id = ((SerializationV4.BNVSerialization)serializer.Deserialize(reader)).Monitor.Single().UniqueObjectIdentifier;
                // A value that parses as a GUID shows that "old-id" was replaced.
                Assert.True(Guid.TryParse(id, out _), id);
            }
            // Reached only when every assertion passes.
            Directory.Delete(experimentPath, true);
        }

        // At the end of an SDF import the bus configuration files beside each .trc become related files of the description.
        [Fact]
        public void TheEndOfAnSdfImportAddsTheBusConfigurationFilesBesideTheTrcAsRelatedFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), "bn-conversion-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            // Only the three files starting with "app" sit beside app.trc by name; other.cancfg
            // does not.
            foreach (var file in new[] { "app_RTICANMM.cancfg", "app.lincfg", "app_FRCT.flxcfg", "other.cancfg" })
            {
                File.WriteAllText(Path.Combine(dir, file), string.Empty);
            }
            // Each description starts with a single TRC related file, app.trc in this folder.
            VariableDescriptionClass Imported(string creator)
            {
                var description = new VariableDescriptionClass("App");
                ((InformationClass)description.Information).CreatorName = creator;
                description.RelatedFiles.Add(new RelatedFileClass { FileType = "TRC", FilePathName = Path.Combine(dir, "app.trc"), VariableDescription = description });
                return description;
            }
            var sdf = Imported("SDF");
            var other = Imported("A2L");
            var database = new DatabaseClass();

            // Opening the database lets the adapter subscribe to its conversion events.
            new DatabaseManagerClass().RaiseOpenDatabase(database);
            database.RaiseEndConversion(VDOperationEventsConstants.VD_OPERATION_IMPORT, sdf, "system.sdf", null);
            database.RaiseEndConversion(VDOperationEventsConstants.VD_OPERATION_IMPORT, other, "app.a2l", null);

            Assert.Equal(new[] { "app_RTICANMM.cancfg cancfg BusNavigator", "app.lincfg lincfg BusNavigator", "app_FRCT.flxcfg flxcfg BusNavigator" },
                sdf.RelatedFiles.Skip(1).Select(f => $"{Path.GetFileName(f.FilePathName)} {f.FileType} {f.CreatedBy}"));
            // A description whose creator is not SDF gets nothing added.
            Assert.Single(other.RelatedFiles);
            Directory.Delete(dir, true);
        }

        private void Reload(bool replacing, string oldPath, string newPath)
        {
            controller.RaiseStep(SequenceTypes.ReloadVariableDescription, "VariableDescriptionReloaded", new CSCContext
            {
                PlatformId = "DS1", Replacing = replacing,
                OldVariableDescription = Description(oldPath), NewVariableDescription = Description(newPath),
            });
        }

        /// <summary>
        /// A HostObject whose SourceFilePath getter returns the given path.
        /// </summary>
        private static IVariableDescription Description(string sourceFilePath) => HostObject.Of<IVariableDescription>(new { SourceFilePath = sourceFilePath });

        private class LocalSettings : IDSLocalExperimentSettings
        {
            /// <summary>
            /// Through this property the adapter reaches the SettingsStream.
            /// </summary>
            public object Stream { get; set; }
        }

        /// <summary>The host's settings stream: nested named sections holding values and a version.</summary>
        private class SettingsStream : IDSSerialize, IDSSerializeExt, IDSStreamInfo
        {
            /// <summary>
            /// Children is a list, not a dictionary, so GetSubsection can walk it in insertion
            /// order; Version stays -1 until set.
            /// </summary>
            private class Section
            {
                public Section Parent;
                public readonly List<KeyValuePair<string, Section>> Children = new List<KeyValuePair<string, Section>>();
                public readonly Dictionary<string, object> Data = new Dictionary<string, object>();
                public long Version = -1;
            }

            /// <summary>
            /// The cursor starts at an unnamed root, and every read and write acts on it.
            /// </summary>
            private Section current = new Section();

            public long CurrentSectionVersion { get => current.Version; set => current.Version = value; }

            /// <summary>
            /// Reuses a child of the same name or appends a new one, moves the cursor into it, and
            /// always returns 0.
            /// </summary>
            public int OpenSection(ref string sectionName)
            {
                string name = sectionName;
                var child = current.Children.FirstOrDefault(c => c.Key == name).Value;
                if (child == null)
                {
                    child = new Section { Parent = current };
                    current.Children.Add(new KeyValuePair<string, Section>(name, child));
                }
                current = child;
                return 0;
            }

            /// <summary>
            /// Pairs with OpenSection by moving the cursor back to the parent.
            /// </summary>
            public void CloseSection() => current = current.Parent;

            public void DeleteSection(string sectionName) => current.Children.RemoveAll(c => c.Key == sectionName);

            public int GetSubsection(ref string sectionName)
            {
                string name = sectionName;
                // With children [a, b]: "" gives index 0 (a) and "a" gives 1 (b). "b" gives 2,
                // past the end, so it returns 1. An unknown name gives -1 + 1 = 0 and also returns
                // 1.
                int next = name == string.Empty ? 0 : current.Children.FindIndex(c => c.Key == name) + 1;
                if (next <= 0 && name != string.Empty || next >= current.Children.Count)
                {
                    return 1;
                }
                sectionName = current.Children[next].Key;
                return 0;
            }

            /// <summary>
            /// Returns 0 with the value when the key exists, and 1 with null when it does not.
            /// </summary>
            public int ReadData(ref string key, out object value) => current.Data.TryGetValue(key, out value) ? 0 : 1;

            /// <summary>
            /// Writing the same key again overwrites the value.
            /// </summary>
            public void WriteData(string key, object value) => current.Data[key] = value;
        }
    }
}
