/*
 * Runs monitor, logger and replay objects through the logger/monitor/replay service taken from the
 * service provider, against an AdapterHost built with fake platforms, variables and a recording
 * message handler. The constructor registers a platform-access service that resolves names through
 * the platforms dictionary, and adds the two enable variables at 0. Each test builds fake model
 * objects with ModelObject under a parent from BusConfiguration, then hands them to the service.
 * It then checks the acquisition singleton's clients, run filters and capture filters, the enable
 * variables and the submitted messages. The manager's window events and MonitoringWindowClosed are
 * checked on the same objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.DataFlow;
using torneTec.BusNavigator.DataFlow.Data;
using torneTec.BusNavigator.DataFlow.Data.CAN;
using torneTec.BusNavigator.DataFlow.Data.Common;
using torneTec.BusNavigator.DataFlow.Data.LIN;
using torneTec.BusNavigator.DataFlow.PlatformManagement;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.MonitoringControl;
using torneTec.BusNavigator.MonitoringControl.Logger;
using torneTec.BusNavigator.Services.ConfigurationService;
using torneTec.BusNavigator.Services.ErrorService;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.MessageHandler;
using torneTec.ControlDesk.VariablesManagementInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement.Automation;
using torneTec.ProjectExperimentInternalLib5;
using Xunit;
using ModelBus = torneTec.BusNavigator.Data.Model.Bus.Enums.BusType;
using ModelDirection = torneTec.BusNavigator.Data.Model.Bus.Enums.Direction;
using ModelFormat = torneTec.BusNavigator.Data.Model.Bus.Enums.MessageFormat;
using ModelProtocol = torneTec.BusNavigator.Data.Model.Bus.Enums.ProtocolType;

namespace BusNavigatorConfigurationAdapter.Tests
{
    /// <summary>
    /// Monitor, logger and replay sessions through the service Adapter.Init creates,
    /// and the monitor-window events of AdaptersManager.
    /// </summary>
    [Collection("Host")]
    public class MonitorAccessTests : IDisposable
    {
        /// <summary>
        /// Paths given to the fake controller info and monitoring group; the assertions read the
        /// effect back through Value under the "MABX//Model Root/..." form registered in the
        /// constructor.
        /// </summary>
        private const string EnablePath = "MABX()//Model Root/Monitoring_Enable";
        private const string TimeStampPath = "MABX()//Model Root/TimeStamp_Enable";
        /// <summary>
        /// Filled by BusConfiguration for each platform name. The host's GetPlatform lambda looks
        /// names up here at call time, so an unknown name throws from the dictionary indexer.
        /// </summary>
        private readonly Dictionary<string, IPlatformObject> platforms = new Dictionary<string, IPlatformObject>();
        private readonly AdapterHost host;
        private readonly AdaptersManager manager;
        private readonly ILoggerMonitorReplayService service;
        private readonly RecordingMessageHandler handler;

        /// <summary>
        /// Each test gets a fresh host, so clients and variables do not carry over through the
        /// host; the acquisition service is a singleton, so lookups below select clients by their
        /// own monitor or logging object.
        /// </summary>
        public MonitorAccessTests()
        {
            // Only platform access is registered at start; DescribeCaptureVariables adds variables
            // management and the project manager later through host.Add.
            host = new AdapterHost(new Dictionary<Type, object>
            {
                [typeof(IExperimentPlatformAccess)] = HostObject.Of<IExperimentPlatformAccess>(new { GetPlatform = (Func<string, IPlatformObject>)(name => platforms[name]) }),
            });
            // Both enable variables start at 0 so the later expected 1 after a start and 0 after a
            // stop show a real change.
            host.Variables.AddVariable("MABX", "Model Root/Monitoring_Enable", 0);
            host.Variables.AddVariable("MABX", "Model Root/TimeStamp_Enable", 0);
            manager = host.Manager;
            // Switched on so the connection identifier's time-sync delegate reports true in the
            // first test; that test switches it off again to show the delegate follows this flag.
            manager.EnableTimeSyncMonitoring = true;
            // Fetched after the host is built; the last test shows a manager without a running
            // adapter has no service to use.
            service = BusNavigatorServiceProvider.GetService<ILoggerMonitorReplayService>();
            handler = host.Messages;
        }

        public void Dispose() => host.Dispose();

        /// <summary>
        /// Follows one monitor through add, start, stop and window close, checking the events, the
        /// acquisition client, the filter and the enable variables at each step.
        /// </summary>
        [Fact]
        public void MonitorIsOpenedStartedWithItsFilterStoppedAndClosedThroughTheManager()
        {
            var opened = new List<MonitoringViewEventArgs>();
            var closed = new List<MonitoringViewEventArgs>();
            manager.OpenMonitoringView += e => opened.Add(e);
            manager.CloseMonitoringView += e => closed.Add(e);
            // The extra IPlatformInformation interface on the platform lets
            // DescribeCaptureVariables attach GetPlatformInformation to it.
            var monitor = ModelObject<IMonitor>("Monitor 1", BusConfiguration("MABX", PfmPlatformType.MicroAutoBox, typeof(IPlatformInformation)), typeof(IMonitorInternal));
            // Must run after ModelObject because it writes the descriptors into the monitor's
            // single monitoring group.
            DescribeCaptureVariables(monitor, "MABX");
            var acquisition = DataAquisitionService.GetInstance();
            var access = service.MonitorAccessService;

            // Adding the monitor is expected to create its MonitoringClient and raise
            // OpenMonitoringView once, carrying the control's handle and the "id-" + name
            // identifier that ModelObject sets.
            service.UserObjectAdded(monitor, UserObject.Monitor);
            var client = acquisition.Clients.Keys.OfType<MonitoringClient>().Single(c => c.Monitor == monitor);
            var control = (BusMonitoringControl)client.MonitorControl;
            var open = Assert.Single(opened);
            Assert.Equal(("MABX", "Monitor 1", (long)control.Handle, "id-Monitor 1"), (open.DeviceName, open.Caption, (long)open.Handle, open.ObjectIdentifier));

            Assert.True(access.MonitorStarted(monitor));
            // The pass rule from ModelObject covers controller 3, ids 0x100 to 0x1FF: 0x120 falls
            // inside it, 0x300 is above it.
            var filter = acquisition.StartedClients[client].FilterPredicate;
            Assert.True(filter(Frame(3, 0x120)));
            Assert.False(filter(Frame(3, 0x300)));
            // A CAN monitor with no Ethernet filter conditions is expected to get the empty
            // capture filter.
            Assert.Equal(string.Empty, acquisition.CaptureFilters[client]);
            // Both variables go to 1: the controller info has EnableIt set, and the group carries
            // the time-stamp enable path.
            Assert.Equal((1, 1), (Value("MABX//Model Root/Monitoring_Enable"), Value("MABX//Model Root/TimeStamp_Enable")));

            // The host's data acquisition reads the connection of the platform the client came with
            // and asks the identifier's time-sync delegate, which follows the adapter's switch.
            var identifier = Assert.IsType<DTAConnectionIdentifier>(acquisition.Clients[client].DataAquisitionSupport.ConnectionIdentifer.Identifier);
            Assert.True(identifier.TimeSyncEnabled());

            // Stopping removes the client from the started set, records both states on the control
            // in order, and resets both variables to 0.
            Assert.True(access.MonitorStopped(monitor));
            Assert.False(acquisition.StartedClients.ContainsKey(client));
            Assert.Equal("MonitorStart MonitorStop", string.Join(" ", control.States));
            Assert.Equal((0, 0), (Value("MABX//Model Root/Monitoring_Enable"), Value("MABX//Model Root/TimeStamp_Enable")));

            // The host closes the window: the monitor leaves its parent's list, whose remove event
            // brings it back to the service.
            Assert.True(manager.MonitoringWindowClosed("MABX", control.Handle));
            Assert.False(acquisition.Clients.ContainsKey(client));
            Assert.True(control.Disposed);
            Assert.Equal((long)control.Handle, (long)Assert.Single(closed).Handle);
            // Changed after the close, so the identifier still reads the manager's current flag
            // rather than a value taken at start.
            manager.EnableTimeSyncMonitoring = false;
            Assert.False(identifier.TimeSyncEnabled());
            // The whole lifecycle must run without any message reaching the handler.
            Assert.Empty(handler.Submitted);
        }

        /// <summary>
        /// The rename is driven by the host's MonitorNameChanged event on the monitor object, not
        /// by a call into the service.
        /// </summary>
        [Fact]
        public void AMonitorRenamedInTheHostsModelRenamesItsWindow()
        {
            var renamed = new List<MonitoringViewEventArgs>();
            manager.MonitoringViewNameChanged += e => renamed.Add(e);
            var monitor = ModelObject<IMonitor>("Monitor 1", BusConfiguration("MABX", PfmPlatformType.MicroAutoBox), typeof(IMonitorInternal));
            service.UserObjectAdded(monitor, UserObject.Monitor);
            var handle = DataAquisitionService.GetInstance().Clients.Keys.OfType<MonitoringClient>().Single(c => c.Monitor == monitor).MonitorControl.Handle;

            // The name is changed before the event is raised, because the caption in the event
            // args is expected to be the new name.
            HostObject.MembersOf(monitor)["Name"] = "Front monitor";
            HostObject.Raise(monitor, "MonitorNameChanged", monitor, EventArgs.Empty);

            var rename = Assert.Single(renamed);
            Assert.Equal(("MABX", "Front monitor", (long)handle), (rename.DeviceName, rename.Caption, (long)rename.Handle));
            // Closing the window removes the client this test created.
            Assert.True(manager.MonitoringWindowClosed("MABX", handle));
        }

        /// <summary>
        /// Expects the host options to reach the logger: 12.5 seconds becomes a TimeSpan, and
        /// OverwriteEnabled false is expected as AppendToFile true.
        /// </summary>
        [Fact]
        public void LoggerActivatedAndStartedGetsPathDurationAndOverwriteFlag()
        {
            var options = HostObject.Of<IHostLoggingOptions>(new { Duration = 12.5, OverwriteEnabled = false, LogFileFullPath = @"C:\logs\bus.asc" });
            var logging = ModelObject<ILogging>("Logger 1", BusConfiguration("MABX", PfmPlatformType.MicroAutoBox), typeof(IBnObject), options);
            var access = service.LoggerAccessService;

            // Activation and start are separate calls; both must return true before the logger is
            // checked.
            service.UserObjectAdded(logging, UserObject.Logger);
            Assert.True(access.LoggerActivated(logging));
            Assert.True(access.LoggerStarted(logging));

            // Created is shared with the other test class, so the last logger for this very
            // logging object is taken.
            var logger = Logger.Created.Last(l => l.Logging == logging);
            Assert.Equal((@"C:\logs\bus.asc", TimeSpan.FromSeconds(12.5), true, true), (logger.LogFilePath, logger.Duration, logger.AppendToFile, logger.Started));
            var client = DataAquisitionService.GetInstance().StartedClients.Keys.OfType<LoggingClient>().Single(c => c.Logging == logging);
            // The logger's client uses the same pass rule as monitors, so id 0x300 on controller 3
            // is refused.
            Assert.False(DataAquisitionService.GetInstance().StartedClients[client].FilterPredicate(Frame(3, 0x300)));
            Assert.Equal(1, Value("MABX//Model Root/Monitoring_Enable"));

            Assert.True(access.LoggerStopped(logging));
            Assert.True(access.LoggerDeactivated(logging));
            // Stop and deactivate together are expected to leave the logger both stopped and
            // disposed.
            Assert.True(logger.Stopped && logger.Disposed);
            Assert.Equal(0, Value("MABX//Model Root/Monitoring_Enable"));
        }

        /// <summary>
        /// Monitor and logger share one monitoring filter as parent, whose condition list the test
        /// clears between two start/stop rounds.
        /// </summary>
        [Fact]
        public void AnEthernetFilterLeftWithoutConditionsClearsTheCaptureFilterOnTheNextStart()
        {
            var conditions = new List<IEthernetFilterCondition> { HostObject.Of<IEthernetFilterCondition>(new { Expression = "udp port 30490" }) };
            // The filter's own parent is a bus configuration, so the platform lookup still finds
            // "MABX".
            var filter = HostObject.Of<IMonitoringFilter>(new { Parent = BusConfiguration("MABX", PfmPlatformType.MicroAutoBox), ProtocolType = ModelProtocol.Ethernet, EthernetFilterConditions = conditions });
            var monitor = ModelObject<IMonitor>("Monitor 3", filter, typeof(IMonitorInternal));
            var logging = ModelObject<ILogging>("Logger 3", filter, typeof(IBnObject), HostObject.Of<IHostLoggingOptions>(new { LogFileFullPath = @"C:\logs\eth.asc" }));
            var acquisition = DataAquisitionService.GetInstance();
            service.UserObjectAdded(monitor, UserObject.Monitor);
            service.UserObjectAdded(logging, UserObject.Logger);
            Assert.True(service.LoggerAccessService.LoggerActivated(logging));
            var monitorClient = acquisition.Clients.Keys.OfType<MonitoringClient>().Single(c => c.Monitor == monitor);
            var loggingClient = acquisition.Clients.Keys.OfType<LoggingClient>().Single(c => c.Logging == logging);

            // First round expects the condition's expression on both clients, second round the
            // empty string after the list was cleared.
            foreach (var expected in new[] { "udp port 30490", string.Empty })
            {
                Assert.True(service.MonitorAccessService.MonitorStarted(monitor));
                Assert.True(service.LoggerAccessService.LoggerStarted(logging));
                Assert.Equal((expected, expected), (acquisition.CaptureFilters[monitorClient], acquisition.CaptureFilters[loggingClient]));
                Assert.True(service.MonitorAccessService.MonitorStopped(monitor));
                Assert.True(service.LoggerAccessService.LoggerStopped(logging));
                // Clearing the shared list after the first round makes the second start see no
                // conditions, so the earlier expression must not be kept.
                conditions.Clear();
            }

            // Deactivating the logger and removing the monitor end the test without any submitted
            // message.
            Assert.True(service.LoggerAccessService.LoggerDeactivated(logging));
            service.UserObjectRemoved(monitor, UserObject.Monitor);
            Assert.Empty(handler.Submitted);
        }

        /// <summary>
        /// A PlugInUnit platform gets its data source from device properties and is expected to
        /// leave the MABX enable variable untouched.
        /// </summary>
        [Fact]
        public void DeviceMonitorLeavesEnableVariablesAndAReplayIsOnlyPassedOn()
        {
            var monitor = ModelObject<IMonitor>("Monitor 2", BusConfiguration("Device", PfmPlatformType.PlugInUnit), typeof(IMonitorInternal));
            // Only these two "__ForConnect" names resolve; the fake returns null for any other
            // property.
            var properties = new Dictionary<string, object> { ["CANInterface_InterfaceName__ForConnect"] = "USB", ["CANInterface_ChannelIdentifier__ForConnect"] = "Ch 2" };
            // Replaces the PoInternalInterfaces member of the platform that BusConfiguration just
            // created.
            HostObject.MembersOf(platforms["Device"])["PoInternalInterfaces"] = HostObject.Of<IDeviceProperties>(new { GetPropertyValue = (Func<string, object>)(name => properties.TryGetValue(name, out var value) ? value : null) });
            var access = service.MonitorAccessService;
            // Counted before the monitor is added, so the later comparison shows the replay added
            // no client.
            var clients = DataAquisitionService.GetInstance().Clients.Count;

            Assert.True(access.MonitorAdded(monitor));
            // MonitorAdded sets the monitor's DataSourceInfo delegate, which returns the interface
            // name and channel from the two properties above.
            Assert.Equal(("USB", "Ch 2"), ((IMonitoringConfigurationProvider)monitor).DataSourceInfo());
            Assert.True(access.MonitorStarted(monitor));
            // The start succeeds, yet the variable registered for MABX stays at its initial 0.
            Assert.Equal(0, Value("MABX//Model Root/Monitoring_Enable"));
            service.UserObjectRemoved(monitor, UserObject.Monitor);

            service.UserObjectAdded(HostObject.Of<IReplay>(), UserObject.Replay);
            // The monitor was removed above, so an equal count means the replay left the
            // acquisition clients unchanged.
            Assert.Equal(clients, DataAquisitionService.GetInstance().Clients.Count);
            Assert.Empty(handler.Submitted);
        }

        /// <summary>
        /// Removing an unknown monitor must fail with one InternalError that is both submitted and
        /// displayed.
        /// </summary>
        [Fact]
        public void RemovingAMonitorNeverAddedIsReportedAndReturnsFalse()
        {
            var monitor = ModelObject<IMonitor>("Ghost", BusConfiguration("MABX", PfmPlatformType.MicroAutoBox), typeof(IMonitorInternal));

            Assert.False(service.MonitorAccessService.MonitorRemoved(monitor));
            var message = Assert.Single(handler.Submitted);
            // The message code is the integer value of CommonError.InternalError with error
            // severity, and its first parameter must be a non-empty string.
            Assert.Equal(((int)CommonError.InternalError, torneTec.Common.MessageHandler.Severity.Error), (message.MessageCode, message.Severity));
            Assert.NotEmpty((string)message.Parameters[0]);
            Assert.Same(message, Assert.Single(handler.Displayed));

            // A window handle that no monitor owns closes nothing and counts as closed.
            Assert.True(manager.MonitoringWindowClosed("MABX", new IntPtr(-5)));

            // Before the adapter starts there is no service: the close fails instead of throwing.
            host.Dispose();
            // A new manager after the host is disposed has no service and must return false.
            Assert.False(new AdaptersManager().MonitoringWindowClosed("MABX", new IntPtr(-5)));
        }

        // ---- the host's data model, as multi-interface fakes ----

        private IBnObject BusConfiguration(string platformName, PfmPlatformType type, params Type[] platformTypes)
        {
            // GetPlatformState answers from this map, so only these three states can be asked; any
            // other key throws.
            var states = new Dictionary<PlatformStates, object>
            {
                [PlatformStates.ConnectionState] = PfmConnectionState.Connected,
                [PlatformStates.CalibrationState] = PlatformCalibrationState.Online,
                [PlatformStates.MeasurementState] = MeasurementState.Stopped,
            };
            // IBasePlatform is always added to the fake platform, after any extra interfaces the
            // caller passes.
            platforms[platformName] = HostObject.Of<IPlatformObject>(new { ProvidedPlatformType = type, PoExperimentName = platformName, GetPlatformState = (Func<PlatformStates, object>)(s => states[s]) }, platformTypes.Concat(new[] { typeof(IBasePlatform) }).ToArray());
            // The configuration also implements the internal bus configuration and monitor support
            // interfaces, and is registered with the configuration service before the monitors
            // list is attached.
            var configuration = HostObject.Of<IBusConfiguration>(new { PlatformName = platformName, SystemName = platformName, Name = "Bus", ObjectModelEvents = HostObject.Of<IObjectModelEventSupport>() }, typeof(IBusConfigurationInternal), typeof(IMonitorSupport));
            BusNavigatorServiceProvider.GetService<IConfigurationService>().AddBusConfiguration(configuration);
            // Monitors.Remove forwards to MonitorRemoved; this is the path by which closing a
            // window reaches the service.
            Func<IMonitor, bool> remove = m => service.MonitorAccessService.MonitorRemoved(m);
            HostObject.MembersOf(configuration)["Monitors"] = HostObject.Of<IMonitors>(new { Remove = remove });
            return configuration;
        }

        /// <summary>
        /// The host's variable description of the platform, with the id and service capture variables
        /// the monitor's group names, and its project item.
        /// </summary>
        private void DescribeCaptureVariables(IMonitor monitor, string platformName)
        {
            // The description's name is the platform name plus "_VD"; the navigator item below
            // uses the same name.
            var description = new VariableDescriptionClass(platformName + "_VD");
            foreach (var name in new[] { "Id", "Service" })
            {
                // Both scalars get the same address info and an empty typedef; only their names
                // differ.
                description.RootNode.Variables.Add(new ScalarClass { Name = name, Typedef = new TypedefClass(), AddressInfo = HostObject.Of<IVDVariableAddressInfo>(new { AddressSafe = 0x40, AddressOffsetSafe = 0 }) });
            }

            // The experiment returns this description for any platform id and maps any description
            // back to platformName.
            var experiment = HostObject.Of<IVmExperiment>(new { GetActiveLegacyVariableDescriptionOfPlatform = (Func<string, IVDVariableDescription>)(id => description), GetPlatformIdOfVariableDescription = (Func<IVDVariableDescription, string>)(d => platformName) });
            host.Add(typeof(IVariablesManagement), HostObject.Of<IVariablesManagement>(new { ActiveExperiment = experiment }));
            var projects = new ProjectManager { ActiveProject = new Project { ActiveExperiment = new Experiment() } };
            // The project item's display name and name are the description's name, so the active
            // experiment holds one matching item.
            projects.ActiveProject.ActiveExperiment.Add(new NavigatorItem { Type = 7, DisplayName = description.Information.Name, Name = description.Information.Name, StoragePath = "exp" });
            host.Add(typeof(IDSProjectManager), projects);
            // ModelObject gives each monitor exactly one group, so Single cannot fail here.
            var group = HostObject.MembersOf(((IMonitoringConfigurationProvider)monitor).MonitoringConfig.MonitoringConfigs.Single());
            (group["IdDescriptor"], group["ServiceDescriptor"], group["PayloadDescriptors"]) = (platformName + "()://Id", platformName + "()://Service", new string[0]);
            // Overwrites the platform's PoInternalInterfaces so the device exposes the variable
            // description.
            HostObject.MembersOf(platforms[platformName])["PoInternalInterfaces"] = HostObject.Of<_Device>(new { VariableDescription = description });
            // Returns "ECU 1" for every PlatformInformation value asked.
            HostObject.MembersOf(platforms[platformName])["GetPlatformInformation"] = (Func<PlatformInformation, object>)(info => "ECU 1");
        }

        /// <summary>
        /// Builds a model object with one pass rule (controller 3, ids 0x100 to 0x1FF, any
        /// direction and format), no block rules, and one group with one enabled controller. It
        /// implements T, the configuration provider, the unique identifier and internalType;
        /// options stays null for monitors.
        /// </summary>
        private static T ModelObject<T>(string name, IBnObject parent, Type internalType, IHostLoggingOptions options = null) where T : class
        {
            var info = HostObject.Of<IBnMonitoringInfo>(new { UniqueId = 3, MsgDirection = ModelDirection.DontCare, MinId = 0x100L, MaxId = 0x1FFL, MsgFormat = ModelFormat.DontCare });
            var enable = HostObject.Of<IMonitoringControllerInfo>(new { EnableIt = true, ControllerEnablePath = EnablePath });
            var group = HostObject.Of<IMonitoringConfig>(new { TimeStampEnablePath = TimeStampPath, ControllerInfos = new[] { enable } });
            var config = HostObject.Of<IMonitoringConfiguration>(new { MonitoringPassInfos = new List<IBnMonitoringInfo> { info }, MonitoringBlockInfos = new List<IBnMonitoringInfo>(), MonitoringConfigs = new[] { group } });
            return HostObject.Of<T>(
                new { Name = name, Parent = parent, ProtocolType = ModelProtocol.CAN, BusType = ModelBus.CAN, MonitoringConfig = config, UniqueObjectIdentifier = "id-" + name, HostLoggingOptions = options },
                typeof(IMonitoringConfigurationProvider), typeof(IBnUniqueIdentifier), internalType);
        }

        /// <summary>
        /// Host variable values come back as objects, so they are converted to int before
        /// comparing.
        /// </summary>
        private int Value(string path) => Convert.ToInt32(host.Variables.GetValue(path));

        /// <summary>
        /// A received CAN frame on the given controller with the id in the CAN header and an empty
        /// LIN header.
        /// </summary>
        private static DeltaTimedFrame Frame(long controller, uint id)
        {
            var header = new FrameHeader { CanHeader = new CanHeader { Id = id }, LinHeader = new LinHeader() };
            return new DeltaTimedFrame { Frame = new Frame { MetaFrame = new MetaFrame { FrameType = MetaFrameType.CanLin, BusType = BusType.Can, ControllerId = controller, Direction = Direction.Rx, RawFrame = new RawFrame { Header = header } } } };
        }

    }
}
