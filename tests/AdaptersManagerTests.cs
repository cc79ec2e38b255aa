using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using torneTec.BusNavigator.BusConfigurationManager.SerializationV4;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Helper;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.InternalConfigurationService;
using torneTec.BusNavigator.Services.ConfigurationService;
using torneTec.BusNavigator.Services.ErrorService;
using torneTec.BusNavigator.Services.GlobalSettingsService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.Internal.MonitoringViewSettings;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.FeatureManager;
using torneTec.Common.Help;
using torneTec.ControlDesk.VariablesManagementInterfaces;
using torneTec.ControlDesk.VariablesManagementInterfaces.Model;
using torneTec.ControlDeskSequenceController;
using torneTec.ControlDeskSequenceController.Enums;
using torneTec.GlobalStateManagerInternalLib5;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.ProjectExperimentInternalLib5;
using Xunit;
using BusModel = Tests.BusModel;
using ControlDeskNG = torneTec.ToolAutomation.ControlDeskNG;
using ModelBusType = torneTec.BusNavigator.Data.Model.Bus.Enums.BusType;
using MonitorPlatform = torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Platform;

namespace BusNavigatorConfigurationAdapter.Tests
{
    /// <summary>
    /// The host drives the adapter through AdaptersManager: options, monitoring defaults, facades, and the
    /// project/experiment lifecycle, measurement and global state notifications through its stand-ins, and name resolution.
    /// </summary>
    [Collection("Host")]
    public class AdaptersManagerTests : IDisposable
    {
        /// <summary>
        /// Raises host sequence steps by sequence type and step name; every lifecycle test drives
        /// the adapter only through it.
        /// </summary>
        private readonly SequenceController controller = new SequenceController();
        /// <summary>
        /// Records in Asked each feature the adapter queries, so a test can check that operator
        /// mode was asked about.
        /// </summary>
        private readonly DSFeatureManager featureManager = new DSFeatureManager();
        /// <summary>
        /// The host experiment, set as the project's active one; load steps pass it in their
        /// context, and the deletion test hangs navigator items under it.
        /// </summary>
        private readonly Experiment experiment = new Experiment { Name = "Exp1", DisplayName = "Exp1" };
        private readonly AdapterHost host;
        private readonly AdaptersManager manager;

        public AdaptersManagerTests()
        {
            // Any variable description maps to the platform id CAN1; the global-state test expects
            // exactly that id as the device name.
            var vmExperiment = HostObject.Of<IVmExperiment>(new { GetPlatformIdOfVariableDescription = (Func<IVDVariableDescription, string>)(d => "CAN1") });
            // The experiment is both the active one and listed among the project's experiments.
            var projectManager = new ProjectManager { ActiveProject = new Project { ActiveExperiment = experiment } };
            projectManager.ActiveProject.Experiments.Add(experiment);
            host = new AdapterHost(new Dictionary<Type, object>
            {
                [typeof(IVariablesManagement)] = HostObject.Of<IVariablesManagement>(new { ActiveExperiment = vmExperiment }),
                [typeof(ISequenceController)] = controller,
                [typeof(IDSProjectManager)] = projectManager,
                [typeof(IDSFeatureManager)] = featureManager,
            });
            manager = host.Manager;
        }

        public void Dispose()
        {
            // EachOptionSetterReachesItsService turns this off, and it is read back from the
            // static Adapter.Instance, so it is set on again before the host is disposed.
            manager.LoadBnvConfigurations = true;
            host.Dispose();
        }

        [Fact]
        public void InitializeRegistersTheServicesAndDeInitializeStopsFollowingTheHostsSequences()
        {
            // The services must already be registered as soon as the constructor's host exists,
            // before any step is raised.
            Assert.NotNull(BusNavigatorServiceProvider.GetService<IErrorMessageService>());
            Assert.NotNull(BusNavigatorServiceProvider.GetService<IConfigurationService>());
            Assert.NotNull(BusNavigatorServiceProvider.GetService<IInternalConfigurationService>());
            Assert.NotNull(BusNavigatorServiceProvider.GetService<ILoggerMonitorReplayService>());
            Assert.NotNull(BusNavigatorServiceProvider.GetService<IFlexRayVariableDescriptionInfoService>());
            Assert.NotNull(BusNavigatorServiceProvider.GetService<IGlobalSettingsService>());
            // null stands for the navigator root: the facade is the automation root itself.
            Assert.NotNull(manager.BusNavigator);
            Assert.Same(manager.BusNavigator, manager.CreateAutomationFacade(null));
            // PreLoadProject creates the adapter's project, as the lifecycle test also shows.
            controller.RaiseStep(SequenceTypes.LoadProject, "PreLoadProject", new CSCContext());
            var project = Adapter.Instance.Project;
            Assert.NotNull(project);

            host.DeInitialize();
            // After DeInitialize the same step must not replace the project, so
            // Adapter.Instance.Project is still the first instance.
            controller.RaiseStep(SequenceTypes.LoadProject, "PreLoadProject", new CSCContext());

            Assert.Same(project, Adapter.Instance.Project);
        }

        // The layout options are read back through the interface the layout generator reads.
        [Fact]
        public void EachOptionSetterReachesItsService()
        {
            // Each setter gets a distinct value, so a value routed to the wrong option fails one
            // of the comparisons below.
            manager.TxLayoutMacro = "tx";
            manager.RxLayoutMacro = "rx";
            manager.InspectionLayoutMacro = "insp";
            manager.ManipulationLayoutMacro = "manip";
            manager.CompactLayoutMacro = "compact";
            manager.StatusLayoutMacro = "status";
            manager.GatewayLayoutMacro = "gw";
            manager.CustomFolderPath = @"C:\layouts";
            manager.IncludeAllSignalsInRxLayouts = true;
            manager.EnableWidthAdjustment = true;
            manager.MinimumInstrumentWidth = 120;
            manager.MinimumInstrumentHeight = 40;
            manager.IdFormatHex = true;
            manager.DataByteFormatHex = false;
            manager.EnableTimeSyncMonitoring = true;
            // Turned off here and restored by Dispose.
            manager.LoadBnvConfigurations = false;

            var options = BusNavigatorServiceProvider.GetService<ILayoutGenerationOptionsProvider>();
            Assert.Equal(("rx", 120, 40), (options.RxLayoutNameMacro, options.MinimumInstrumentWidth, options.MinimumInstrumentHeight));
            // Height adjustment is never set, so it stays false while width adjustment is on.
            Assert.True(options.EnableWidthAdjustment && !options.EnableHeightAdjustment);
            var layout = Adapter.Instance.LayoutGenerationOptionsProviderService;
            // The registered provider and Adapter's property are the same object, so the other
            // options can be read from either.
            Assert.Same(layout, options);
            Assert.Equal(new[] { "tx", "insp", "manip", "compact", "status", "gw", @"C:\layouts" },
                new[] { layout.TxLayoutNameMacro, layout.InspectionLayoutNameMacro, layout.ManipulationLayoutNameMacro,
                    layout.CompactLayoutNameMacro, layout.StatusLayoutNameMacro, layout.GatewayLayoutNameMacro, layout.CustomFolderPath });
            Assert.True(layout.IncludeAllSignalsInRxLayouts);
            var visualization = BusNavigatorServiceProvider.GetService<IVisualizationInfoService>();
            // IdFormatHex true gives Hex and DataByteFormatHex false gives Decimal.
            Assert.Equal(new[] { VisualType.Hex, VisualType.Decimal }, new[] { visualization.IdFormat, visualization.DataByteFormat });
            Assert.True(Adapter.Instance.TimeSynchronizationProvider.EnableTimeSyncMonitoring);
            Assert.False(Adapter.Instance.LoadBNVConfigurations);
        }

        [Fact]
        public void DefaultMonitoringSettingsSetFromXmlAreReadBackPerBusTypeWithMissingSignalColumnsAddedOnce()
        {
            // Both bus types come from the one XML document that DefaultsXml builds.
            manager.DefaultMonitoringSettings = DefaultsXml();

            var can = manager.GetMonitoringViewSettingsForBusType(ControlDeskNG.BusType.CAN);
            var signals = can.ColumnSet.Single(c => c.Semantic == ColumnSetSemanticType.SymbolicSignals).ColumnSetting;
            // The CAN signal set must end up with exactly the names
            // GetValidPropertyNamesForBusType(default) returns. Comparing sorted lists fails on
            // any duplicate, so the configured Time column is not added a second time.
            Assert.Equal(PropertyHelper.GetValidPropertyNamesForBusType(default).OrderBy(n => n), signals.Select(c => c.ID).OrderBy(n => n));
            // The configured Time column keeps its own width of 120, while every column added for
            // a missing name gets 80.
            Assert.Equal(120, signals.Single(c => c.ID == "Time").Width);
            Assert.All(signals.Where(c => c.ID != "Time"), c => Assert.Equal(80, c.Width));
            // The Named set is not filled up: it still holds only its one Time column.
            Assert.Equal(new[] { "Time" }, can.ColumnSet.Single(c => c.Semantic == ColumnSetSemanticType.Named).ColumnSetting.Select(c => c.ID));
            // LIN's empty signal set stays the active one under its guid.
            Assert.Equal("lin-set", manager.GetMonitoringViewSettingsForBusType(ControlDeskNG.BusType.LIN).GuidOfActiveColumnSet);
            Assert.Contains("\"Lin\"", manager.GetMonitoringSettingsAsXml(ControlDeskNG.BusType.LIN));
        }

        [Fact]
        public void SettingViewSettingsForABusTypeReplacesItsOneEntryAndABadXmlChangesNothing()
        {
            manager.DefaultMonitoringSettings = DefaultsXml();
            var can = manager.GetMonitoringViewSettingsForBusType(ControlDeskNG.BusType.CAN);
            can.GuidOfActiveColumnSet = "named";

            // The changed CAN settings are written back as XML with the same helper that
            // DefaultsXml uses.
            manager.SetMonitoringSettingsByXml(ControlDeskNG.BusType.CAN, SerializationHelper.GetXml(can));
            // An XML that cannot be parsed must leave LIN's entry as it was.
            manager.SetMonitoringSettingsByXml(ControlDeskNG.BusType.LIN, "<no settings");

            var read = new MonitoringViewDefaultSetting();
            // Reading the stored defaults back gives one entry per bus type: CAN's entry is
            // replaced, not added beside the old one, and LIN keeps lin-set.
            read.InitByXml(manager.DefaultMonitoringSettings);
            Assert.Equal(new[] { "Can:named", "Lin:lin-set" }, read.MonitoringViewSettings.Select(m => m.ProtocolType + ":" + m.GuidOfActiveColumnSet).OrderBy(s => s));
            // The replaced CAN entry still has both of its column sets.
            Assert.Equal(2, manager.GetMonitoringViewSettingsForBusType(ControlDeskNG.BusType.CAN).ColumnSet.Count);
        }

        [Fact]
        public void AutomationFacadeOfACanMessageAndOfASignalIsOfTheirKind()
        {
            // Each object only points to its parent and none is added to a collection of its
            // parent, yet the facades are still created from that chain.
            var hardware = new BusModel.Hardware { BusType = ModelBusType.CAN };
            var controllerItem = new BusModel.Controller { Parent = hardware };
            var matrix = new BusModel.Matrix { Parent = controllerItem };
            // A message with direction Unknown gets the Rx facade; here only the Tx message gets
            // the Tx one.
            var received = new BusModel.CanMessage { Name = "Rx", Parent = matrix, Direction = torneTec.BusNavigator.Data.Model.Bus.Enums.Direction.Unknown };
            var sent = new BusModel.CanMessage { Name = "Tx", Parent = matrix, Direction = torneTec.BusNavigator.Data.Model.Bus.Enums.Direction.Tx };
            var signal = new BusModel.Signal { Name = "Sig", Parent = sent };

            // IsType requires the exact type and returns the facade cast to it, so its ModelObject
            // can be checked.
            var rxFacade = Assert.IsType<torneTec.ToolAutomation.ControlDeskNG.Internal.BnCANRxIPDU>(manager.CreateAutomationFacade(received));
            var txFacade = Assert.IsType<torneTec.ToolAutomation.ControlDeskNG.Internal.BnCANTxIPDU>(manager.CreateAutomationFacade(sent));
            Assert.Same(received, rxFacade.ModelObject);
            Assert.Same(sent, txFacade.ModelObject);
            // A physical signal has no facade of its own in the automation model.
            Assert.Null(manager.CreateAutomationFacade(signal));
        }

        [Fact]
        public void ProjectAndExperimentAreCreatedOnLoadAndDroppedBeforeClose()
        {
            // Steps are raised in the order the host runs them: project load, experiment
            // preparation, post load, then experiment and project close.
            controller.RaiseStep(SequenceTypes.LoadProject, "PreLoadProject", new CSCContext());
            var project = Adapter.Instance.Project;
            Assert.NotNull(project);
            controller.RaiseStep(SequenceTypes.LoadProject, "LoadProject", new CSCContext());
            // The experiment goes in the context; the adapter's own experiment exists after this
            // step, before PostLoadExperiment.
            controller.RaiseStep(SequenceTypes.LoadExperiment, "LoadExperimentPreparation", new CSCContext { Experiment = experiment });
            // Operator mode is asked of the feature manager, whose stand-in refuses: the load goes on.
            Assert.Contains(FeatureDefinitionConstants.CdngOperatormode, featureManager.Asked);
            // The adapter's active experiment is read from a private field of BnProject; see
            // ActiveExperiment.
            var bnExperiment = ActiveExperiment(project);
            Assert.NotNull(bnExperiment?.ErrorMessageDisplayer);
            controller.RaiseStep(SequenceTypes.LoadExperiment, "PostLoadExperiment", new CSCContext { Experiment = experiment });
            // PostLoadExperiment keeps the same experiment object.
            Assert.Same(bnExperiment, ActiveExperiment(project));

            // Closing the experiment clears the active experiment and its ErrorMessageDisplayer
            // but keeps the project.
            controller.RaiseStep(SequenceTypes.CloseExperiment, "CloseExperimentPreparation", new CSCContext());
            Assert.Null(ActiveExperiment(project));
            Assert.Null(bnExperiment.ErrorMessageDisplayer);
            Assert.Same(project, Adapter.Instance.Project);

            // Only PreCloseProject drops the project.
            controller.RaiseStep(SequenceTypes.CloseProject, "PreCloseProject", new CSCContext());
            Assert.Null(Adapter.Instance.Project);
        }

        [Fact]
        public void ARolledBackExperimentLoadDropsTheExperiment()
        {
            controller.RaiseStep(SequenceTypes.LoadProject, "PreLoadProject", new CSCContext());
            controller.RaiseStep(SequenceTypes.LoadExperiment, "LoadExperimentPreparation", new CSCContext { Experiment = experiment });

            // The rollback step carries no experiment in its context, yet the experiment from the
            // preparation step is dropped.
            controller.RaiseStep(SequenceTypes.LoadExperiment, "LoadExperimentPreparation_rollback", new CSCContext());

            Assert.Null(ActiveExperiment(Adapter.Instance.Project));
        }

        [Fact]
        public void DeletingAVariableDescriptionMarksItsBackupAndFolderForRemoval()
        {
            var busNavigator = experiment.Add(new NavigatorItem { DisplayName = "BusNavigator", Name = "BusNavigator", StoragePath = @"C:\exp" });
            var folder = busNavigator.Add(new NavigatorItem { DisplayName = "VD1", StoragePath = Path.Combine(@"C:\exp", "BusNavigator") });
            var backup = folder.Add(new NavigatorItem { DisplayName = "BusConfiguration.xml", StoragePath = Path.Combine(@"C:\exp", "BusNavigator", "VD1") });
            var other = busNavigator.Add(new NavigatorItem { DisplayName = "BusConfiguration.xml", StoragePath = Path.Combine(@"C:\exp", "BusNavigator", "VD2") });
            // The project must be loaded before the deletion step is raised.
            controller.RaiseStep(SequenceTypes.LoadProject, "PreLoadProject", new CSCContext());

            // The description's name VD1 matches the folder's DisplayName.
            controller.RaiseStep(SequenceTypes.DeleteVariableDescription, "PrepareDeleteVariableDescription",
                new CSCContext { PlatformId = "CAN1", VariableDescription = HostObject.Of<IVariableDescription>(new { Name = "VD1" }) });

            // ExtendedFlags becomes 8 on the VD1 backup and the VD1 folder only; the VD2 backup
            // and the BusNavigator item stay 0.
            Assert.Equal(new[] { 8, 8, 0, 0 }, new[] { backup.ExtendedFlags, folder.ExtendedFlags, other.ExtendedFlags, busNavigator.ExtendedFlags });
        }

        [Fact]
        public void MeasurementStartAndStopReachThePlatformTheBusManagerListensTo()
        {
            var platform = new MonitorPlatform(
                HostObject.Of<IPlatformObject>(new { ProvidedPlatformType = PfmPlatformType.PlugInUnit }),
                HostObject.Of<IMonitoringConfigurationProvider>(new { BusType = ModelBusType.CAN }));
            var seen = new List<string>();
            platform.ToolMeasurementStarted += (s, e) => seen.Add("started");
            platform.ToolMeasurementStoped += (s, e) => seen.Add("stopped");
            // Steps reach the platform only between Connect and Disconnect: the start raised after
            // Disconnect adds nothing to seen.
            platform.Connect();

            controller.RaiseStep(SequenceTypes.StartGlobalMeasurement, "FinalizeGlobalMeasurementStart", new CSCContext());
            controller.RaiseStep(SequenceTypes.StopGlobalMeasurement, "FinalizeGlobalMeasurementStop", new CSCContext());
            platform.Disconnect();
            controller.RaiseStep(SequenceTypes.StartGlobalMeasurement, "FinalizeGlobalMeasurementStart", new CSCContext());

            Assert.Equal(new[] { "started", "stopped" }, seen);
        }

        [Fact]
        public void GlobalStateNotificationsReachTheHandlerOncePerStep()
        {
            var seen = new List<string>();
            // The handler is the private globalStateManagerEventHandler field of
            // Adapter.Instance.EventSourceBase, read by reflection, so renaming that field breaks
            // this test.
            var handler = (GlobalStateManagerEventHandler)typeof(EventSourceBase)
                .GetField("globalStateManagerEventHandler", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Adapter.Instance.EventSourceBase);
            handler.VariableDescrNewlyCreated += (s, d, device, ok) => seen.Add("created " + device);
            handler.VariableDescrAdding += (s, d, device, ok) => seen.Add("adding " + device);
            var description = HostObject.Of<IVDVariableDescription>();

            // Five notifications are raised, but only three entries are expected, in the order
            // created, adding, created.
            host.GlobalState.RaiseGlobalNotify((int)GlobalNotifyEvent.NewlyCreated, null, description, null);
            host.GlobalState.RaiseGlobalNotify((int)GlobalNotifyEvent.CollectorDeviceAction, 1, description, null);
            host.GlobalState.RaiseGlobalNotify((int)GlobalNotifyEvent.NewlyCreated, null, description, null);
            host.GlobalState.RaiseGlobalNotify((int)GlobalNotifyEvent.CollectorDeviceAction, 6, description, null);
            host.GlobalState.RaiseGlobalNotify((int)GlobalNotifyEvent.NewlyCreated, null, description, null);

            Assert.Equal(new[] { "created CAN1", "adding CAN1", "created CAN1" }, seen);
        }

        // The lines of a routing file that map no MAC to an IP are the warnings of the last read, ten at most.
        [Fact]
        public void NameResolutionMapsARoutingFileAndKeepsTheFirstTenWarningsOfTheLastRead()
        {
            // GetTempFileName creates an empty file; it is overwritten below and removed in
            // finally.
            string file = Path.GetTempFileName();
            // Eleven bad lines, one more than the warnings keep.
            var bad = Enumerable.Range(1, 11).Select(i => "bad line " + i).ToArray();
            // A valid line is a MAC address, a semicolon and an IP address.
            File.WriteAllLines(file, new[] { "00:11:22:33:44:55;10.0.0.1" }.Concat(bad));
            var service = BusNavigatorServiceProvider.GetService<INameResolutionProviderService>();
            try
            {
                // Only the valid line becomes a mapping, keyed by the MAC address.
                var mapping = Assert.Single(service.GetMappings(file));

                Assert.Equal(("00:11:22:33:44:55", "10.0.0.1"), (mapping.Key, mapping.Value));
                // Warnings hold the first ten bad lines in file order; the eleventh is dropped.
                Assert.Equal(bad.Take(10), service.Warnings);
                File.WriteAllLines(file, new[] { "66:77:88:99:AA:BB;10.0.0.2" });
                // A read with no bad lines clears the warnings of the previous read.
                service.GetMappings(file);
                Assert.Empty(service.Warnings);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Reads the private activeExperiment field of BnProject; the cast gives null when the
        /// project holds none, which the close and rollback tests check.
        /// </summary>
        private static BnExperiment ActiveExperiment(BnProject project)
        {
            return (BnExperiment)typeof(BnProject).GetField("activeExperiment", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(project);
        }

        /// <summary>CAN with a signal column set holding one configured column and a named set; LIN with an empty signal set.</summary>
        private static string DefaultsXml()
        {
            var settings = new MonitoringViewDefaultSetting();
            // The CAN entry's signal set is active, and its Time column is 120 wide, against 60 in
            // the named set.
            settings.MonitoringViewSettings.Add(new MonitoringViewSettings
            {
                ProtocolType = ProtocolType.Can, GuidOfActiveColumnSet = "signals",
                ColumnSet =
                {
                    new ColumnSet { Guid = "signals", Name = "Signals", Semantic = ColumnSetSemanticType.SymbolicSignals,
                        ColumnSetting = new List<Column> { new Column { ID = "Time", IsConfigured = true, Width = 120 } } },
                    new ColumnSet { Guid = "named", Name = "Named", Semantic = ColumnSetSemanticType.Named,
                        ColumnSetting = new List<Column> { new Column { ID = "Time", IsConfigured = true, Width = 60 } } },
                },
            });
            settings.MonitoringViewSettings.Add(new MonitoringViewSettings
            {
                ProtocolType = ProtocolType.Lin, GuidOfActiveColumnSet = "lin-set",
                ColumnSet = { new ColumnSet { Guid = "lin-set", Name = "Lin", Semantic = ColumnSetSemanticType.SymbolicSignals, ColumnSetting = new List<Column>() } },
            });
            // Serialized with the same helper that the replacement test uses to write CAN's
            // settings back.
            return SerializationHelper.GetXml(settings);
        }

    }
}
