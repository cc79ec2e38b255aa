/*
 * Simulates a host around the adapter: a SequenceController raises named sequence steps,
 * ExperimentPlatformAccess raises platform added and removed, and objects built with HostObject.Of
 * act as platforms, variable descriptions and container parts. The constructor creates a temporary
 * experiment directory, registers these host services in an AdapterHost, and raises the project
 * and experiment load steps, so each test starts with a loaded experiment. AddPlatform adds a
 * platform and returns the BusConfigurationManager the adapter created for it, and AddDescription
 * writes a file and raises the add-description steps. The assertions inspect each manager's
 * recorded ConfigurationCalls and BaseConfiguration XML, which Document deserializes into
 * BNVBaseConfig.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.InternalConfigurationService;
using torneTec.BusNavigator.BusNavigatorScriptEngine.ReplayScriptEngine;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.Services.ConfigurationService;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.Help;
using torneTec.Common.PlatformServices;
using torneTec.Common.InterfaceDefinitions;
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.ControlDesk.ProgressBar;
using torneTec.ControlDesk.VariablesManagementInterfaces;
using torneTec.ControlDesk.VariablesManagementInterfaces.Model;
using torneTec.ControlDeskSequenceController;
using torneTec.ControlDeskSequenceController.Enums;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.ProjectExperimentInternalLib5;
using Xunit;
using BusConfigurationManager = torneTec.BusNavigator.BusConfigurationManager.BusConfigurationManager;
using BusModel = Tests.BusModel;

namespace BusNavigatorConfigurationAdapter.Tests
{
    /// <summary>
    /// A platform joins the loaded experiment and its bus configuration follows its variable descriptions.
    /// </summary>
    [Collection("Host")]
    public class PlatformConfigurationTests : IDisposable
    {
        /// <summary>
        /// A Guid keeps the directory unique for each test instance, and Dispose deletes it
        /// recursively.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "bn-platform-" + Guid.NewGuid());
        private readonly SequenceController controller = new SequenceController();
        private readonly ExperimentPlatformAccess platformAccess = new ExperimentPlatformAccess();
        private readonly Experiment experiment = new Experiment { Name = "Exp1", DisplayName = "Exp1", Type = 2 };
        /// <summary>
        /// AddPlatform and AddDescription fill this dictionary after the variables-management
        /// experiment is built from it in the constructor.
        /// </summary>
        private readonly Dictionary<string, IVmPlatform> vmPlatforms = new Dictionary<string, IVmPlatform>();
        /// <summary>
        /// Keyed by experiment name, so tests can raise connection and calibration events on one
        /// specific platform.
        /// </summary>
        private readonly Dictionary<string, IPlatformObject> platforms = new Dictionary<string, IPlatformObject>();
        /// <summary>
        /// GetPlatformDisplayName returns its first argument, so a display name equals the platform
        /// id unless a test replaces the member; the events interface lets tests raise
        /// PlatformRenamed.
        /// </summary>
        private readonly IPlatformNameProvider names = HostObject.Of<IPlatformNameProvider>(
            new { GetPlatformDisplayName = (Func<object[], object>)(a => a[0]) }, typeof(IPlatformNameProviderEvents));
        private readonly AdapterHost host;

        public PlatformConfigurationTests()
        {
            Directory.CreateDirectory(dir);
            experiment.StoragePath = dir;
            // The save test expects the configuration backups under dir/BusNavigator, which is
            // this item's folder.
            experiment.Add(new NavigatorItem { Type = 3, Name = "BusNavigator", DisplayName = "BusNavigator", StoragePath = dir });
            var projectManager = new ProjectManager { ActiveProject = new Project { ActiveExperiment = experiment } };
            var vmExperiment = HostObject.Of<IVmExperiment>(new
            {
                Platforms = vmPlatforms,
                GetActiveLegacyVariableDescriptionOfPlatform = (Func<string, IVDVariableDescription>)(id => null),
            });
            // Each host service is registered under the interface the adapter looks it up by.
            host = new AdapterHost(new Dictionary<Type, object>
            {
                [typeof(ISequenceController)] = controller, [typeof(IExperimentPlatformAccess)] = platformAccess,
                [typeof(IDSLocalExperimentSettings)] = HostObject.Of<IDSLocalExperimentSettings>(), [typeof(IDSProjectManager)] = projectManager,
                [typeof(IPlatformNameProvider)] = names, [typeof(IVariablesManagement)] = HostObject.Of<IVariablesManagement>(new { ActiveExperiment = vmExperiment }),
            });
            // These two steps load the project and then the experiment before any test body runs.
            controller.RaiseStep(SequenceTypes.LoadProject, "PreLoadProject", new CSCContext());
            controller.RaiseStep(SequenceTypes.LoadExperiment, "LoadExperimentPreparation", new CSCContext());
        }

        public void Dispose()
        {
            host.Dispose();
            // The recursive delete also removes description files, sdf files and configuration
            // backups written during the test.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ADbcPlatformGetsItsGenericConfigurationThenAHostProcessorForItsDbcFile()
        {
            // A dbc-based platform receives the generic load first, before any description exists.
            var bus = AddPlatform("Can1", PfmPlatformType.BusTools4dbcEsy);

            Assert.Equal("LoadGenericBaseDBCConfiguration", bus.ConfigurationCalls[0].Key);
            var generic = Document(bus.ConfigurationCalls[0].Value).Processor.Single();
            // The generic document holds one master processor "[Host]" with a CAN configuration
            // whose source file name is empty.
            Assert.Equal(new object[] { "[Host]", true, ConfigurationBusType.CAN, "" },
                new object[] { generic.ID, generic.IsMaster, generic.Configuration.Single().BusType, generic.Configuration.Single().SourceFileName });

            // Adding the first description (not an update) is expected to replace the generic
            // configuration with one built from the dbc file.
            AddDescription("Can1", "Cluster1", "cluster1.dbc", updating: false);

            // Takes the newest call whose key starts with "Update", because the calls accumulate
            // in order.
            var call = bus.ConfigurationCalls.Last(c => c.Key.StartsWith("Update"));
            Assert.Equal("UpdateBaseDBCConfiguration", call.Key);
            // Inside this method this local named host hides the AdapterHost field.
            var host = Document(call.Value).Processor.Single();
            var configuration = host.Configuration.Single();
            // The source path is the experiment directory, and the cluster id is the description
            // name passed to AddDescription.
            Assert.Equal(new object[] { "[Host]", ConfigurationBusType.CAN, dir, "cluster1.dbc", "Cluster1" },
                new object[] { host.ID, configuration.BusType, configuration.SourcePath, configuration.SourceFileName, configuration.VarDescInfo.Single().ClusterID });
        }

        [Fact]
        public void LdfAndEthernetPlatformsGetTheirGenericConfigurations()
        {
            var lin = AddPlatform("Lin1", PfmPlatformType.BusTools4fiberopticLinEsy);
            var eth = AddPlatform("Eth1", PfmPlatformType.BusTools4ethernetEthEsy);

            // LIN and Ethernet platform types each get their own generic load call and bus type.
            Assert.Equal("LoadGenericBaseLINConfiguration", lin.ConfigurationCalls[0].Key);
            Assert.Equal(ConfigurationBusType.LIN, Document(lin.ConfigurationCalls[0].Value).Processor.Single().Configuration.Single().BusType);
            Assert.Equal("LoadGenericBaseEthernetConfiguration", eth.ConfigurationCalls[0].Key);
            Assert.Equal(ConfigurationBusType.ETH, Document(eth.ConfigurationCalls[0].Value).Processor.Single().Configuration.Single().BusType);
        }

        [Fact]
        public void AnSpPlatformHandsOneEntryPerSdfProcessorWithABusFile()
        {
            AddPlatform("SP1", PfmPlatformType.SimulatorPro);
            // RTP1 and RTP2 name processor sections, and each section gives a Type and a File; the
            // listed bus files are created empty beside the sdf.
            WriteSdf("system.sdf", "RTP1=masterA\nRTP2=slaveB\n[masterA]\nType=DS1202\nFile=appA.x86\n[slaveB]\nType=DS1202\nFile=appB.x86\n",
                "appA_RTICANMM.cancfg", "appB_RTILINMM.lincfg");

            AddDescription("SP1", "SpDesc", "system.sdf", updating: false, container: Container(Part("appA.trc", "CAN"), Part("appB.trc", "LIN")));

            var bus = Configurations().Single();
            // An SP platform is expected to receive exactly one Load call, LoadBaseConfiguration,
            // rather than a generic one.
            Assert.Equal("LoadBaseConfiguration", bus.ConfigurationCalls.Single(c => c.Key.StartsWith("Load")).Key);
            var processors = Document(bus.BaseConfiguration).Processor;
            // Expected pairing: masterA, named by RTP1, is master with the appA.trc part's CAN bus
            // and appA_RTICANMM.cancfg; slaveB is not master and gets LIN with
            // appB_RTILINMM.lincfg; "Model" is the name of the parent group built in Part.
            Assert.Equal(new[] { "masterA True CAN appA_RTICANMM.cancfg Model", "slaveB False LIN appB_RTILINMM.lincfg Model" },
                processors.Select(p => $"{p.ID} {p.IsMaster} {p.Configuration.Single().BusType} {p.Configuration.Single().SourceFileName} {p.ModelName}"));
        }

        [Fact]
        public void AnSdfWhoseFirstProcessorHasNoSectionStillGivesTheOthers()
        {
            AddPlatform("SP1", PfmPlatformType.SimulatorPro);
            // RTP1 names "aaa", which has no section in the file, so only slaveB can be resolved.
            WriteSdf("system.sdf", "RTP1=aaa\nRTP2=slaveB\n[slaveB]\nType=DS1202\nFile=appB.x86\n", "appB_RTILINMM.lincfg");

            AddDescription("SP1", "SpDesc", "system.sdf", updating: false, container: Container(Part("appB.trc", "LIN")));

            Assert.Equal("slaveB", Document(Configurations().Single().BaseConfiguration).Processor.Single().ID);
        }

        [Fact]
        public void AScalexioProcessorWithoutMatchingTrcPartIsListedWithoutBusEntries()
        {
            AddPlatform("Scx1", PfmPlatformType.Scalexio);
            // The bus files exist beside the sdf, but the empty container below offers no appA.trc
            // part.
            WriteSdf("system.sdf", "RTP1=masterA\n[masterA]\nType=DS1203\nFile=appA.x86\n", "appA.cancfg", "appA.expswcfg");

            AddDescription("Scx1", "ScxDesc", "system.sdf", updating: false, container: Container());

            var master = Document(Configurations().Single().BaseConfiguration).Processor.Single();
            Assert.Equal("masterA", master.ID);
            // Without a matching part the processor is listed but has no bus configuration
            // entries.
            Assert.Empty(master.Configuration);
        }

        [Fact]
        public void ASecondDescriptionUpdatesTheBaseConfigurationKeepingTheUserSettings()
        {
            var bus = AddPlatform("Can1", PfmPlatformType.BusTools4dbcEsy);
            var first = AddDescription("Can1", "Cluster1", "cluster1.dbc", updating: false);
            // Cleared so that only the calls made by the second description are checked.
            bus.ConfigurationCalls.Clear();

            // updating is true and the first description is passed as the old one, which selects
            // the update path.
            AddDescription("Can1", "Cluster2", "cluster2.dbc", updating: true, old: first);

            // Expected order: save the configuration, back up settings, close user objects, update
            // from the new dbc, then restore the user settings.
            Assert.Equal(new[] { "SaveBaseConfiguration", "BackupSettings", "CloseUserObjects", "UpdateBaseDBCConfiguration", "RestoreUserSettings" },
                bus.ConfigurationCalls.Select(c => c.Key));
            Assert.Equal("cluster2.dbc", Document(bus.BaseConfiguration).Processor.Single().Configuration.Single().SourceFileName);
        }

        [Fact]
        public void ConnectionAndCalibrationStatesAreMirroredToTheBusManager()
        {
            var can = AddPlatform("Can1", PfmPlatformType.BusTools4dbcEsy);
            AddPlatform("SP1", PfmPlatformType.SimulatorPro);
            WriteSdf("system.sdf", "RTP1=masterA\n[masterA]\nType=DS1202\nFile=appA.x86\n", "appA_RTICANMM.cancfg");
            AddDescription("SP1", "SpDesc", "system.sdf", updating: false, container: Container(Part("appA.trc", "CAN")));
            var sp = Configurations().Single(c => c.PlatformName == "SP1");

            // Events are raised by name on the platform objects with the platform as sender.
            HostObject.Raise(platforms["Can1"], "PlatformConnected", platforms["Can1"], EventArgs.Empty);
            HostObject.Raise(platforms["SP1"], "PlatformOnlineCalibrationStarted", platforms["SP1"], EventArgs.Empty);
            // A CAN platform goes online through connection events, while the SP platform here
            // goes online through online calibration events.
            Assert.True(can.IsOnline && sp.IsOnline);

            HostObject.Raise(platforms["Can1"], "PlatformDisconnected", platforms["Can1"], EventArgs.Empty);
            HostObject.Raise(platforms["SP1"], "PlatformOnlineCalibrationStopped", platforms["SP1"], EventArgs.Empty);
            Assert.False(can.IsOnline || sp.IsOnline);
        }

        [Fact]
        public void ARenamedPlatformReloadsUnderItsNewDisplayNameAndTheOtherReplayKeepsItsOwn()
        {
            var displayNames = new Dictionary<string, string> { ["Can1"] = "Front CAN", ["SP1"] = "SP Rack" };
            // Replaces the identity lookup with a table; every id passed from now on must be a key
            // in it.
            HostObject.MembersOf(names)["GetPlatformDisplayName"] = (Func<string, string>)(id => displayNames[id]);
            var can = AddPlatform("Can1", PfmPlatformType.BusTools4dbcEsy);
            AddPlatform("SP1", PfmPlatformType.SimulatorPro);
            WriteSdf("system.sdf", "RTP1=masterA\n[masterA]\nType=DS1202\nFile=appA.x86\n", "appA_RTICANMM.cancfg");
            var description = AddDescription("SP1", "SpDesc", "system.sdf", updating: false, container: Container(Part("appA.trc", "CAN")));
            var sp = Configurations().Single(c => c.PlatformName == "SP1");

            // Changed before the rename event, so later display-name lookups for SP1 return the
            // new name.
            displayNames["SP1"] = "HIL Rack";
            // The arguments are the platform id, the old display name and the new display name.
            HostObject.Raise(names, "PlatformRenamed", "SP1", "SP Rack", "HIL Rack");
            // The same description is passed as old and new, so the reload rebuilds from the same
            // sdf.
            var context = new CSCContext { PlatformId = "SP1", OldVariableDescription = description, NewVariableDescription = description, ProgressBarContext = new ProgressContext { Maximum = 100 } };
            // Prepare and then Reloaded, the same order in which the host raises the reload steps.
            controller.RaiseStep(SequenceTypes.ReloadVariableDescription, "PrepareReloadVariableDescription", context);
            controller.RaiseStep(SequenceTypes.ReloadVariableDescription, "VariableDescriptionReloaded", context);

            // The recorded value joins id, old name and new name with "|".
            Assert.Equal("SP1|SP Rack|HIL Rack", sp.ConfigurationCalls.Single(c => c.Key == "SetPlatformDisplayName").Value);
            var reloaded = Document(sp.ConfigurationCalls.Last(c => c.Key.StartsWith("Update")).Value);
            // Both the main platform display name and the processor's display name carry the new
            // name.
            Assert.Equal(new[] { "HIL Rack", "HIL Rack" }, new[] { reloaded.MainPlatformDisplayName, reloaded.Processor.Single().PlatformDisplayName });
            var canWrapper = BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().GetBusconfigurationBusConfiguration(can);
            // The CAN platform was not renamed, so its replay manager keeps "Front CAN".
            Assert.Equal("Front CAN", canWrapper.BusConfigurationEventHandler.InterfaceReplayManager.PlatformDisplayName);
        }

        [Fact]
        public void RemovingThePlatformClosesAndUnregistersItsConfiguration()
        {
            var bus = AddPlatform("Can1", PfmPlatformType.BusTools4dbcEsy);
            var internalService = BusNavigatorServiceProvider.GetService<IInternalConfigurationService>();
            // One platform has been added, so exactly one configuration is registered.
            Assert.Equal(1, internalService.Count);

            platformAccess.RaisePlatformRemoving("Can1", ExperimentPlatformAccessScope.Local);

            // Removal is expected to close the base configuration last, leaving no configuration
            // document, and to drop the manager from both the root and the internal service.
            Assert.Equal("CloseBaseConfiguration", bus.ConfigurationCalls.Last().Key);
            Assert.Null(bus.BaseConfiguration);
            Assert.Empty(Configurations());
            Assert.Equal(0, internalService.Count);
        }

        [Fact]
        public void SavingTheExperimentSavesTheConfigurationAndAddsTheBackupToTheExperiment()
        {
            var bus = AddPlatform("Can1", PfmPlatformType.BusTools4dbcEsy);

            controller.RaiseStep(SequenceTypes.SaveExperiment, "SaveExperiment", new CSCContext());

            Assert.Equal("SaveBaseConfiguration", bus.ConfigurationCalls.Last().Key);
            // The backup folder is the platform name followed by "GenericVarDescBn" under the
            // BusNavigator item's folder.
            string backup = Path.Combine(dir, "BusNavigator", "Can1GenericVarDescBn");
            // Single requires exactly one BusConfiguration.xml item in the whole experiment tree.
            var file = experiment.Descendants().Single(i => i.Name == "BusConfiguration.xml");
            Assert.Equal(new[] { "Can1GenericVarDescBn", backup }, new[] { file.Parent.Name, file.StoragePath });
            Assert.True(Directory.Exists(backup));
        }

        // An accessor's path reference into a host configuration resolves while the configuration the adapter made
        // for a platform is in the root before it.
        [Fact]
        public void APathReferenceResolvesWithAnAdapterMadeConfigurationInTheRoot()
        {
            AddPlatform("Can1", PfmPlatformType.BusTools4dbcEsy);
            var configuration = new BusModel.Configuration { ID = "Cfg1", Name = "Cfg1" };
            var processor = new BusModel.Processor { ID = "P1", Name = "P1", Parent = configuration };
            ((BusModel.Processors)configuration.Processors).Items.Add(processor);
            BusNavigatorServiceProvider.GetService<IConfigurationService>().AddBusConfiguration(configuration);

            var access = BusNavigatorServiceProvider.GetService<IBusAccessManager>();
            // Serializing the processor's path and resolving it again must return the same
            // instance, even though the adapter-made configuration comes first in the root.
            Assert.Same(processor, access.GetItem(access.GetSerializationInfo(processor)));
        }

        // A CAN replay goes to the script engine, a FlexRay replay under a bus-manager controller to the interface replay manager.
        [Fact]
        public void TheBusManagersReplaysAreRoutedByBusAndController()
        {
            var bus = AddPlatform("Can1", PfmPlatformType.BusTools4dbcEsy);
            // The manager's event object also implements the replay events interface used to add
            // replays.
            var replays = (IBusConfigurationReplayEvents)bus.BusConfigurationEvents;
            var canController = new BusModel.Controller { Parent = new BusModel.Hardware { BusType = BusType.CAN } };
            // The extra IBmIdentifier interface marks this controller as a bus-manager controller,
            // and its hardware is FlexRay.
            var busManagerController = HostObject.Of<IController>(new { Parent = new BusModel.Hardware { BusType = BusType.FlexRay } }, typeof(IBmIdentifier));

            Assert.True(replays.AddReplay(HostObject.Of<IReplay>(new { Name = "CanReplay", ProtocolType = ProtocolType.CAN, Parent = canController })));
            Assert.True(replays.AddReplay(HostObject.Of<IReplay>(new { Name = "FlexRayReplay", ProtocolType = ProtocolType.FlexRay, Parent = busManagerController })));

            var handler = (BusConfigurationEventHandler)replays;
            // Reads the private script-engine field by reflection, so renaming that field breaks
            // this test.
            var engine = (DsBusNavigatorScriptEngine)typeof(BusConfigurationEventHandler).GetField("busNavigatorScriptEngine", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handler);
            // Each target records one "Add:" entry per replay it received, and neither receives
            // the other's replay.
            Assert.Equal(new[] { "Add:CanReplay" }, engine.Calls);
            Assert.Equal(new[] { "Add:FlexRayReplay" }, handler.InterfaceReplayManager.Calls);
        }

        private BusConfigurationManager AddPlatform(string name, PfmPlatformType type)
        {
            // The platform starts disconnected and offline for calibration, and its extra
            // interfaces let tests raise connection and calibration events on it.
            var platform = HostObject.Of<IPlatformObject>(new
            {
                PoExperimentName = name,
                ProvidedPlatformType = type,
                GetPlatformState = (Func<PlatformStates, object>)(s => s == PlatformStates.ConnectionState
                    ? PfmConnectionState.Disconnected : (object)torneTec.PlatformManagement.Automation.PlatformCalibrationState.Offline),
            }, typeof(IConnectionEvents), typeof(ICalibrationEvents), typeof(IBasePlatform));
            platforms[name] = platform;
            platformAccess.Platforms.Add(platform);
            // Each platform starts with an empty set of variable descriptions in variables
            // management.
            vmPlatforms[name] = HostObject.Of<IVmPlatform>(new { Id = name, VariableDescriptions = new Dictionary<string, IVariableDescription>() });

            // The scope marks the platform as both local and part of the experiment.
            platformAccess.RaisePlatformAdded(name, ExperimentPlatformAccessScope.Local | ExperimentPlatformAccessScope.Experiment);

            // Returns null when the adapter created no configuration under this platform name.
            return Configurations().FirstOrDefault(c => c.PlatformName == name);
        }

        /// <summary>The host adds a description file to the platform: the file's navigator item and its variables-management entry, then the add sequence.</summary>
        private IVariableDescription AddDescription(string platform, string name, string file, bool updating, IVariableDescription old = null, IVariableDescriptionContainer container = null)
        {
            // The file is written only if it is absent, so an sdf already written by WriteSdf is
            // kept.
            if (!File.Exists(Path.Combine(dir, file)))
            {
                File.WriteAllText(Path.Combine(dir, file), "VERSION \"\"");
            }

            experiment.Add(new NavigatorItem { Type = 7, Name = file, DisplayName = name, StoragePath = dir });
            var description = HostObject.Of<IVariableDescription>(new
            {
                Name = name,
                VarDescWrapper = (IVDVariableDescription)new VariableDescriptionClass(name),
                SourceFilePath = Path.Combine(dir, file),
                Container = container,
            });
            // Keyed by description name, so a second description with the same name replaces the
            // first.
            vmPlatforms[platform].VariableDescriptions[name] = description;
            var progress = new ProgressContext { Maximum = 100 };

            // The prepare step carries the old description and the added step the new one; both
            // share one progress context and the same updating flag.
            controller.RaiseStep(SequenceTypes.AddVariableDescription, "PrepareAddVariableDescription",
                new CSCContext { PlatformId = platform, UpdatingFromPreviousVariableDescription = updating, OldVariableDescription = old, ProgressBarContext = progress });
            controller.RaiseStep(SequenceTypes.AddVariableDescription, "VariableDescriptionAdded",
                new CSCContext { PlatformId = platform, UpdatingFromPreviousVariableDescription = updating, NewVariableDescription = description, ProgressBarContext = progress });
            return description;
        }

        private void WriteSdf(string file, string content, params string[] busFiles)
        {
            File.WriteAllText(Path.Combine(dir, file), content);
            foreach (var busFile in busFiles)
            {
                // Bus files are created with no content, directly beside the sdf in the experiment
                // directory.
                File.WriteAllText(Path.Combine(dir, busFile), string.Empty);
            }
        }

        private static IVariableDescriptionContainer Container(params IVariableDescriptionContainerPart[] parts)
        {
            return HostObject.Of<IVariableDescriptionContainer>(new { VariableDescriptions = parts });
        }

        /// <summary>A .trc container part whose model group holds a BusSystems group with one bus sub group.</summary>
        private static IVariableDescriptionContainerPart Part(string name, string bus)
        {
            // Only the file name matching the bus is set, and the other one is null.
            var sdfData = HostObject.Of<ISdfVariableDescriptionContainerPartData>(new { CanFileName = bus == "CAN" ? "a.cancfg" : null, LinFileName = bus == "LIN" ? "a.lincfg" : null });
            var part = HostObject.Of<IVariableDescriptionContainerPart>(new { Name = name, FormatSpecificData = HostObject.Of<IContainerPartFormatSpecificData>(new { SdfData = sdfData }) });
            // BusSystems hangs under a group named "Model" and lists the bus name as its only
            // subgroup key, mapped to null.
            var busSystems = HostObject.Of<IGroup>(new
            {
                ParentGroup = HostObject.Of<IGroup>(new { Name = "Model" }),
                ParentContainerPart = part,
                SubGroups = Groups(new Dictionary<string, IGroup> { [bus] = null }),
            });
            var root = HostObject.Of<IGroup>(new { SubGroups = Groups(new Dictionary<string, IGroup> { ["BusSystems"] = busSystems }) });
            // The returned part carries the root group with BusSystems and shares the format data
            // built above.
            return HostObject.Of<IVariableDescriptionContainerPart>(new { Name = name, RootGroup = root, FormatSpecificData = part.FormatSpecificData });
        }

        private static IGroupCollection Groups(Dictionary<string, IGroup> groups)
        {
            return HostObject.Of<IGroupCollection>(new
            {
                TryGetValue = (Func<object[], object>)(a => { groups.TryGetValue((string)a[0], out var g); a[1] = g; return g != null; }),
                Contains = (Func<string, bool>)groups.ContainsKey,
                GetEnumerator = (Func<object[], object>)(a => groups.Values.GetEnumerator()),
            });
        }

        private static List<BusConfigurationManager> Configurations()
        {
            // Cast throws if the root holds a configuration of any other type.
            return BusNavigatorServiceProvider.GetService<IConfigurationService>().Root.Configurations.Cast<BusConfigurationManager>().ToList();
        }

        private static BNVBaseConfig Document(string xml)
        {
            // Deserializes with the cached serializer for BNVBaseConfig; XML of any other root
            // type fails here.
            return (BNVBaseConfig)XMLSerializerCache.Instance.GetSerializer(typeof(BNVBaseConfig)).Deserialize(new StringReader(xml));
        }

    }
}
