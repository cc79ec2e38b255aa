/*
 * Tests the monitor service parts directly, without the adapter host: FilterFactory predicates,
 * the context validators, the logging client's logger, and the external time-stamp synchronisation
 * facade. The inputs are small hand-written fakes of the data model and platform interfaces
 * declared at the end of the class. Frames come from one helper that fills both CAN and LIN
 * headers, so the tests can show which header a bus type reads. Filter tests add pass and block
 * rules to a fake monitor's configuration lists, then call the returned predicate on frames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Ethernet;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ErrorMessageService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Validators;
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.DataFlow.BusInterface;
using torneTec.BusNavigator.DataFlow.Data;
using torneTec.BusNavigator.DataFlow.Data.CAN;
using torneTec.BusNavigator.DataFlow.Data.Common;
using torneTec.BusNavigator.DataFlow.Data.LIN;
using torneTec.BusNavigator.DataFlow.Synchronization;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.MonitoringControl;
using torneTec.BusNavigator.MonitoringControl.Logger;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.InterfaceDefinitions.CDNGPlatformManagement.HardwareInterface;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using SystemType = torneTec.BusNavigator.Business.Enums.SystemType;
using Xunit;
using FlowBus = torneTec.BusNavigator.DataFlow.Data.Common.BusType;
using FlowDirection = torneTec.BusNavigator.DataFlow.Data.Common.Direction;
using HwProtocol = torneTec.InterfaceDefinitions.CDNGPlatformManagement.HardwareInterface.ProtocolType;
using ModelBus = torneTec.BusNavigator.Data.Model.Bus.Enums.BusType;
using ModelDirection = torneTec.BusNavigator.Data.Model.Bus.Enums.Direction;
using ModelProtocol = torneTec.BusNavigator.Data.Model.Bus.Enums.ProtocolType;

namespace Tests
{
    // The logger stand-in's list of created loggers is shared with MonitorAccessTests.
    [Collection("Host")]
    public class MonitorServiceTests
    {
        // ---- filters built from the monitoring filters ----

        [Fact]
        public void MonitorFilterPassesOnlyFramesOfItsPassRulesAndNotBlocked()
        {
            // Pass rule for controller 3 with ids 0x100 to 0x1FF, received only; the block rule
            // covers 0x180 to 0x18F on the same controller in any direction.
            var monitor = new Monitor();
            monitor.Config.MonitoringPassInfos.Add(new Info { UniqueId = 3, MinId = 0x100, MaxId = 0x1FF, MsgDirection = ModelDirection.Rx });
            monitor.Config.MonitoringBlockInfos.Add(new Info { UniqueId = 3, MinId = 0x180, MaxId = 0x18F });

            var pass = FilterFactory.CreateFilter(monitor).FilterPredicate;

            // Id 0x120 is inside the pass range and below the blocked range.
            Assert.True(pass(Frame(FlowBus.Can, 3, 0x120)));
            Assert.False(pass(Frame(FlowBus.Can, 3, 0x300)));             // outside the pass range
            Assert.False(pass(Frame(FlowBus.Can, 4, 0x120)));             // other controller
            // Refused only because the pass rule asks for received frames.
            Assert.False(pass(Frame(FlowBus.Can, 3, 0x120, dir: FlowDirection.Tx)));
            // Id 0x185 is inside both ranges: the block rule wins over the pass rule.
            Assert.False(pass(Frame(FlowBus.Can, 3, 0x185)));             // blocked
        }

        [Fact]
        public void FilterWithoutRulesPassesAllAndMissingListsAreRefused()
        {
            // A monitor with two empty rule lists passes even a LIN frame of a controller named
            // nowhere.
            Assert.True(FilterFactory.CreateFilter(new Monitor()).FilterPredicate(Frame(FlowBus.Lin, 9, 1)));

            var broken = new Monitor();
            // A null pass list is refused when the filter is created, not when a frame is checked.
            broken.Config.MonitoringPassInfos = null;
            Assert.Throws<InvalidOperationException>(() => FilterFactory.CreateFilter(broken));
        }

        [Fact]
        public void CanFdFrameTakesItsIdFromTheCanHeader()
        {
            var monitor = new Monitor();
            monitor.Config.MonitoringPassInfos.Add(new Info { UniqueId = 1, MinId = 0x200, MaxId = 0x2FF });

            var pass = FilterFactory.CreateFilter(monitor).FilterPredicate;

            // The helper puts linId into the LIN header for non-LIN buses: the CAN id 0x210 passes
            // while the LIN id is 0.
            Assert.True(pass(Frame(FlowBus.CanFd, 1, 0x210, linId: 0)));
            // The LIN id 0x210 is inside the range but the CAN id 0x400 is not, so a CAN FD frame
            // is judged by its CAN header only.
            Assert.False(pass(Frame(FlowBus.CanFd, 1, 0x400, linId: 0x210)));
        }

        [Fact]
        public void MessageFormatRuleMatchesIdFormatAndBitRateSwitch()
        {
            var monitor = new Monitor();
            // The rule sets only the format; its ids stay at Info's int.MaxValue defaults, and the
            // expected pass of id 5 shows these defaults do not restrict the id.
            monitor.Config.MonitoringPassInfos.Add(new Info { UniqueId = 1, MsgFormat = MessageFormat.CAN_Extended_FD_BRS });

            var pass = FilterFactory.CreateFilter(monitor).FilterPredicate;

            Assert.True(pass(Frame(FlowBus.CanFd, 1, 5, flags: CanFlags.Extended | CanFlags.Fd | CanFlags.Brs)));
            // The same extended FD frame without the bit-rate-switch flag does not match the
            // format.
            Assert.False(pass(Frame(FlowBus.CanFd, 1, 5, flags: CanFlags.Extended | CanFlags.Fd)));
        }

        [Fact]
        public void LinStatusFramesOfAListedControllerPassDespiteABlockRule()
        {
            var monitor = new Monitor();
            monitor.Config.MonitoringPassInfos.Add(new Info { UniqueId = 7, MinId = 1, MaxId = 1 });
            monitor.Config.MonitoringBlockInfos.Add(new Info { UniqueId = 7 });
            // The frame's id 0x30 is outside the pass rule's single id 1, and the block rule
            // covers all of controller 7.
            var status = Frame(FlowBus.Lin, 7, 0x30);
            // Replacing the LIN header marks the frame as a controller status with an overrun
            // event.
            status.Frame.MetaFrame.RawFrame.Header.LinHeader = new LinHeader { Id = 0x30, LinFrameType = LinFrameType.ControllerStatus, EventId = EventId.OverrunError };

            var pass = FilterFactory.CreateFilter(monitor).FilterPredicate;

            Assert.True(pass(status));
            // Controller 8 appears in neither rule, so the same status frame is refused.
            status.Frame.MetaFrame.ControllerId = 8;
            Assert.False(pass(status));
        }

        // ---- validators ----

        [Fact]
        public void BusStatisticValidatorReportsTheFirstFailingCheck()
        {
            // Each monitor below gets past one more check than the one before, so each failing
            // case shows the next code in turn.
            var factory = ContextValidatorFactory.Instance;

            var lin = new Monitor { ProtocolType = ModelProtocol.PDU };
            // A PDU monitor fails the protocol check and its message carries one parameter.
            Assert.False(factory.GetBusStatisticValidator(lin).IsBusStatisticFeatureAvailable(out var message));
            Assert.Equal(2060, message.MessageCode);
            Assert.Single(message.MessageParameter);

            // The monitor hangs directly under a bus configuration, with no controller in between.
            var noController = new Monitor { Parent = new BusConfig { SystemType = SystemType.Platform } };
            Assert.False(factory.GetBusStatisticValidator(noController).IsBusStatisticFeatureAvailable(out message));
            Assert.Equal(2061, message.MessageCode);

            var adapter = new BusConfig { SystemType = SystemType.Adapter };
            // The hardware node lies under a bus configuration of system type Adapter.
            var hardware = new Tests.BusModel.Hardware { BusType = ModelBus.CAN, Parent = adapter };
            var onAdapter = new Monitor { Parent = new Controller { BusType = ModelBus.CAN, Parent = hardware } };
            Assert.False(factory.GetBusStatisticValidator(onAdapter).IsBusStatisticFeatureAvailable(out message));
            Assert.Equal(2062, message.MessageCode);

            // Same hardware and adapter, but a controller that also implements IBmIdentifier
            // passes, and no message is set.
            var onBusManager = new Monitor { Parent = new BmController { BusType = ModelBus.CAN, Parent = hardware } };
            Assert.True(factory.GetBusStatisticValidator(onBusManager).IsBusStatisticFeatureAvailable(out message));
            Assert.Null(message);
        }

        [Fact]
        public void CanFdOfADeviceIsReadFromTheConnectStatePropertyWhenConnected()
        {
            var device = new Device();
            // The connect-state property and the plain property hold opposite values, so the
            // result shows which one was read.
            device.Properties["CANSettings_FD__ForConnect"] = true;
            device.Properties["CANSettings_FD"] = false;
            var monitor = new Monitor { Parent = new BusConfig { SystemType = SystemType.Device, Platform = device } };
            var validator = ContextValidatorFactory.Instance.GetCanFdValidator(monitor);

            // The fake device answers every platform state with Connection, so this switches the
            // validator between the two properties.
            device.Connection = PfmConnectionState.Connected;
            Assert.True(validator.IsCanFdConfigured());
            device.Connection = PfmConnectionState.Disconnected;
            // When disconnected the result is false, matching the value stored under the plain
            // name.
            Assert.False(validator.IsCanFdConfigured());

            // A controller with CAN FD bus type counts as configured without any device
            // properties.
            var underFdController = new Monitor { Parent = new Controller { BusType = ModelBus.CanFd, Parent = new BusConfig { SystemType = SystemType.Platform } } };
            Assert.True(ContextValidatorFactory.Instance.GetCanFdValidator(underFdController).IsCanFdConfigured());
        }

        [Fact]
        public void EthernetAdapterFrameTypeNeedsExactlyOneSelectedInterfaceWithOneLinkLayer()
        {
            // One selected interface that supports VLAN gives the unswitched VLAN frame type.
            var provider = new HardwareProvider();
            provider.SelectedInterfaces.Add(new EthInterface { SupportedDataLinkLayerTypes = { DataLinkLayerType.VLAN } });
            var monitor = new Monitor { Parent = new BusConfig { SystemType = SystemType.Simulator, Platform = provider } };
            var validator = ContextValidatorFactory.Instance.GetEthernetAdapterFeatureInfo(monitor);

            Assert.Equal(EthernetApiFrameType.UnSwitchedEthernetVlan, validator.GetAdapterCapabilities(false).SupportedFrameTypes);

            provider.SelectedInterfaces.Add(new EthInterface { SupportedDataLinkLayerTypes = { DataLinkLayerType.Ethernet } });
            // With false the earlier result is returned although a second interface was added.
            Assert.Equal(EthernetApiFrameType.UnSwitchedEthernetVlan, validator.GetAdapterCapabilities(false).SupportedFrameTypes); // cached
            // With true the capabilities are computed again, and two selected interfaces give
            // None.
            Assert.Equal(EthernetApiFrameType.None, validator.GetAdapterCapabilities(true).SupportedFrameTypes);
        }

        // ---- logger ----

        // Path, duration and overwrite go through the service (MonitorAccessTests); here the continuous branch,
        // the absolute time axis and the logger's end.
        [Fact]
        public void ContinuousLoggingRunsWithoutEndAndAFinishedLoggerStopsRunning()
        {
            // Continuous logging replaces the 30-second duration, and the absolute time axis sets
            // the logger's absolute time.
            var logging = new Logging { Options = { ContinuousLogging = true, Duration = 30, TimeAxis = TimeAxis.Absolut } };
            // Constructing the client is enough to create the logger found in the shared Created
            // list.
            new LoggingClient(logging, Tuple.Create(DateTime.Now, 0L));
            var logger = Logger.Created.Last(l => l.Logging == logging);

            Assert.Equal((TimeSpan.MaxValue, true), (logger.Duration, logger.AbsoluteTime));
            logging.IsLoggingRunning = true;
            // Raising the logger's finished event clears the logging object's running flag.
            logger.RaiseFinished();
            Assert.False(logging.IsLoggingRunning);
        }

        // ---- time synchronisation ----

        [Fact]
        public void TimeStampsAreRescaledToTheConverterFrequencyAndUnadvisedOnce()
        {
            // Target frequency 1e9 over hardware resolution 1e6 gives a factor of 1000.
            var converter = new Converter { TargetFrequency = 1e9 };
            var facade = new ExternalSynchronizationFacade(converter, "dev", new HwInterface { HardwareTimeResolution = 1e6 });
            var stamps = new long[] { 5, 7, 9 };

            // Only the first two stamps are converted: 5 and 7 become 5000 and 7000, and 9 stays
            // as it is.
            facade.ConvertTargetTimeStamps(ref stamps, 2);

            Assert.Equal(new long[] { 5000, 7000, 9 }, stamps);
            // The fake converter leaves the stamps unchanged and records the cookie 7 it handed
            // out when advised, so the scaling comes from the facade.
            Assert.Equal(new uint[] { 7 }, converter.ConvertedWith);
            facade.Dispose();
            // Disposing twice must unadvise the cookie only once.
            facade.Dispose();
            Assert.Equal(new uint[] { 7 }, converter.Unadvised);
        }

        // ---- fakes: the host's data model as the tests build it ----

        private static DeltaTimedFrame Frame(FlowBus bus, long controller, uint canId, uint linId = 0, FlowDirection dir = FlowDirection.Rx, CanFlags flags = CanFlags.None)
        {
            // For LIN frames the LIN header id is canId; for other buses it is linId, so tests can
            // give a CAN frame a different LIN id.
            return new DeltaTimedFrame
            {
                Frame = new Frame
                {
                    MetaFrame = new MetaFrame
                    {
                        FrameType = MetaFrameType.CanLin, BusType = bus, ControllerId = controller, Direction = dir,
                        RawFrame = new RawFrame { Header = new FrameHeader { CanHeader = new CanHeader { Id = canId, Flags = flags }, LinHeader = new LinHeader { Id = bus == FlowBus.Lin ? canId : linId } } },
                    },
                },
            };
        }

        /// <summary>
        /// Base of the model fakes; Parent is the link the validators and lookups follow up the
        /// tree.
        /// </summary>
        private class Node : IBnObject
        {
            public object Parent { get; set; }
        }

        /// <summary>
        /// Collections and name return default; only PlatformName, SystemType and Platform carry
        /// test data. Both version queries report failure with all parts set to 0.
        /// </summary>
        private class BusConfig : Node, IBusConfiguration
        {
            ILoggings IBusConfiguration.Loggings => default;
            IMonitoringFilters IBusConfiguration.Filters => default;
            IMonitors IBusConfiguration.Monitors => default;
            IProcessors IBusConfiguration.Processors => default;
            string IBnNamedObject.Name => default;
            public string PlatformName { get; set; }
            public torneTec.BusNavigator.Business.Enums.SystemType SystemType { get; set; }
            public object Platform { get; set; }
            public bool GetRTICANMMVersion(out int major, out int minor, out int patch, out int build) { major = minor = patch = build = 0; return false; }
            public bool GetRTILINMMVersion(out int major, out int minor, out int patch, out int build) { major = minor = patch = build = 0; return false; }
        }

        /// <summary>
        /// Only BusType is settable; the rest of the controller interface returns default.
        /// </summary>
        private class Controller : Node, IController
        {
            ICommunicationMatrices IController.CommunicationMatrices => default;
            ILoggings IController.Loggings => default;
            IMonitoringFilters IController.Filters => default;
            IMonitors IController.Monitors => default;
            IReplays IController.Replays => default;
            string IBnNamedObject.Name => default;
            string IController.Identifier => default;
            public ModelBus BusType { get; set; }
        }

        /// <summary>
        /// Adding IBmIdentifier is the only difference from Controller, and the bus-statistic test
        /// shows it changes the result.
        /// </summary>
        private class BmController : Controller, IBmIdentifier
        {
            string IBmIdentifier.BmIdentifier => default;
        }

        /// <summary>
        /// Rule lists start empty so tests can add to them, and are settable so a test can set one
        /// to null.
        /// </summary>
        private class Config : IMonitoringConfiguration
        {
            public IList<IBnMonitoringInfo> MonitoringBlockInfos { get; set; } = new List<IBnMonitoringInfo>();
            public IList<IBnMonitoringInfo> MonitoringPassInfos { get; set; } = new List<IBnMonitoringInfo>();
            public IEnumerable<IMonitoringConfig> MonitoringConfigs { get; set; } = new List<IMonitoringConfig>();
            public int UpdateRate { get; set; }
        }

        /// <summary>
        /// Direction and format default to DontCare, and both range ends default to int.MaxValue.
        /// </summary>
        private class Info : IBnMonitoringInfo
        {
            public int UniqueId { get; set; }
            public ModelDirection MsgDirection { get; set; } = ModelDirection.DontCare;
            public long MinId { get; set; } = int.MaxValue;
            public long MaxId { get; set; } = int.MaxValue;
            public MessageFormat MsgFormat { get; set; } = MessageFormat.DontCare;
        }

        /// <summary>
        /// Config exposes the concrete configuration so tests reach the lists directly;
        /// MonitoringConfig returns the same object. GetBusObject throws NotSupportedException.
        /// </summary>
        private class Monitor : Node, IMonitor, IMonitoringConfigurationProvider
        {
            IHostMonitoringOptions IMonitor.HostMonitoringOptions => default;
            bool IMonitor.IsMonitoring { get => default; set { } }
            IMonitorSetting IMonitor.MonitorSetting { get; set; }
            torneTec.BusNavigator.Data.Model.Bus.Enums.BusType IMonitoringConfigurationProvider.BusType => default;
            System.Func<(string, string)> IMonitoringConfigurationProvider.DataSourceInfo { get; set; }
            string IBnNamedObject.Name => default;
            torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject IMonitoringConfigurationProvider.GetBusObject() { throw new System.NotSupportedException(); }
            public Config Config { get; } = new Config();
            public IMonitoringConfiguration MonitoringConfig => Config;
            public ModelProtocol ProtocolType { get; set; } = ModelProtocol.CAN;
        }

        /// <summary>
        /// Plain settable logging options; Parent returns default.
        /// </summary>
        private class Options : IHostLoggingOptions
        {
            object IBnObject.Parent => default;
            public bool ContinuousLogging { get; set; }
            public double Duration { get; set; }
            public bool OverwriteEnabled { get; set; }
            public string LogFileFullPath { get; set; }
            public TimeAxis TimeAxis { get; set; }
            public bool EnableBusStatistics { get; set; }
        }

        /// <summary>
        /// HostLoggingOptions returns the Options object the test fills, and IsLoggingRunning is
        /// settable so the finish test can see it cleared.
        /// </summary>
        private class Logging : Node, ILogging, IMonitoringConfigurationProvider
        {
            bool ILogging.Enabled => default;
            torneTec.BusNavigator.Data.Model.Bus.Enums.BusType IMonitoringConfigurationProvider.BusType => default;
            System.Func<(string, string)> IMonitoringConfigurationProvider.DataSourceInfo { get; set; }
            torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject IMonitoringConfigurationProvider.GetBusObject() { throw new System.NotSupportedException(); }
            public Options Options { get; } = new Options();
            public string Name { get; set; }
            public IHostLoggingOptions HostLoggingOptions => Options;
            public bool IsLoggingRunning { get; set; }
            public ModelProtocol ProtocolType { get; set; } = ModelProtocol.CAN;
            public IMonitoringConfiguration MonitoringConfig { get; } = new Config();
        }

        /// <summary>
        /// The device serves as its own internal interface and property source. Every platform
        /// state query returns Connection, and a missing property yields default.
        /// </summary>
        private class Device : IPlatformObject, IBasePlatform, IDeviceProperties
        {
            public Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();
            public PfmConnectionState Connection { get; set; }
            public PfmPlatformType ProvidedPlatformType => PfmPlatformType.Unsupported;
            public string PoExperimentName => "Device";
            public string PoDisplayName => "Device";
            public object PoInternalInterfaces => this;
            public object GetPlatformState(PlatformStates state) => Connection;
            public void GetProperty(string name, out object value) => Properties.TryGetValue(name, out value);
            public T GetPropertyValue<T>(string propertyName) => Properties.TryGetValue(propertyName, out var value) ? (T)value : default;
        }

        /// <summary>
        /// The validator reads SelectedInterfaces; the test adds interfaces to this list after
        /// creating the validator.
        /// </summary>
        private class HardwareProvider : IHardwareInterfaceProvider
        {
            public IList<IHardwareInterface> SelectedInterfaces { get; } = new List<IHardwareInterface>();
        }

        /// <summary>
        /// Every fake interface reports Ethernet and starts with no link-layer types.
        /// </summary>
        private class EthInterface : IEthernetHardwareInterface
        {
            public HwProtocol Protocol => HwProtocol.Ethernet;
            public string SerialNumber => default;
            public string Identifier => default;
            public string VendorName => default;
            public string InterfaceName => default;
            public IList<DataLinkLayerType> SupportedDataLinkLayerTypes { get; } = new List<DataLinkLayerType>();
        }

        /// <summary>
        /// Supplies the hardware time resolution that the facade divides by.
        /// </summary>
        private class HwInterface : IHardwareTimeResolutionInterface
        {
            public double HardwareTimeResolution { get; set; }
        }

        /// <summary>
        /// Advising always returns cookie 7; converting only records the cookie and returns count,
        /// and unadvising records each cookie it gets.
        /// </summary>
        private class Converter : ITimeStampConverter, IReferenceClock
        {
            public double TargetFrequency { get; set; }
            public List<uint> ConvertedWith { get; } = new List<uint>();
            public List<uint> Unadvised { get; } = new List<uint>();
            public void AdviseToTimeStampConverter(ITimeStampConverterConfiguration configuration, ref uint cookie) => cookie = 7;
            public int ConvertTargetTimeStampsWithoutOffset(ref long[] timestamps, int count, uint cookie) { ConvertedWith.Add(cookie); return count; }
            public void UnadviseFromTimeStampConverter(uint cookie) => Unadvised.Add(cookie);
            public int AdviseForEarlySynchronization() => 0;
            public int UnadviseForEarlySynchronization() => 0;
            public long MeasurementOffsetPCTime => 0;
            public long MeasurementOffsetTargetTime => 0;
            public double MicroTickMeaning => 0;
        }
    }
}

