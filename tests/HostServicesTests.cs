/*
 * Checks that the progress and resource services registered by the adapter reach the host. xUnit
 * builds a new instance per test, so each test gets its own AdapterHost with a recording progress
 * window factory as the host's IProgressWindowFactory, and Dispose tears it down. Progress is
 * either drawn in a host window, whose log records each change in order, or written into a
 * ProgressContext the test lends. The resource service builds icon names from bus type, message
 * kind, direction and status.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Data;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ProgressbarService;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ResourceService;
using torneTec.ControlDesk.ProgressBar;
using Xunit;
using HostProgressWindowFactory = torneTec.ControlDesk.ProgressBar.ProgressWindowFactory;
using IProgressWindowFactory = torneTec.ControlDesk.ProgressBar.IProgressWindowFactory;
using MessageType = torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ResourceService.MessageType;

namespace BusNavigatorConfigurationAdapter.Tests
{
    /// <summary>
    /// xUnit runs tests in one collection one after another; AdapterHost works on static state, so
    /// parallel runs would interfere.
    /// </summary>
    [Collection("Host")]
    public class HostServicesTests : IDisposable
    {
        /// <summary>
        /// Registered as the host's IProgressWindowFactory; each window it opens keeps a log of
        /// what it was told.
        /// </summary>
        private readonly HostProgressWindowFactory hostFactory = new HostProgressWindowFactory();
        private readonly AdapterHost host;

        public HostServicesTests()
        {
            host = new AdapterHost(new Dictionary<Type, object> { [typeof(IProgressWindowFactory)] = hostFactory });
        }

        /// <summary>
        /// Looked up on every use, so it is always the service registered by the current test's
        /// host.
        /// </summary>
        private static IProgressBarService service => BusNavigatorServiceProvider.GetService<IProgressBarService>();

        public void Dispose() => host.Dispose();

        [Fact]
        public void ProgressStartedAdvancedAndStoppedReachesTheHostWindowInOrder()
        {
            IProgress progress = service.Start(4, "Loading bus configuration");
            progress.Step(25);
            service.Stop(progress);

            // Exactly one window must have been opened for the whole start-step-stop run.
            var log = Assert.Single(hostFactory.Windows).Log;
            int shown = log.IndexOf("Shown");
            int title = log.IndexOf("Title=Loading bus configuration");
            int step = log.IndexOf("ValueText=25 %");
            int full = log.IndexOf("ValueText=100 %");
            int closed = log.IndexOf("Closed");
            // Stepping to 25 must show "25 %", and Stop must drive the bar to "100 %" before the
            // window closes; the joined log is the failure message.
            Assert.True(shown < title && title < step && step < full && full < closed, string.Join(" | ", log));
        }

        [Fact]
        public void BorrowedProgressContextShowsStatusAndIsRestoredOnStop()
        {
            var context = new ProgressContext { Title = "Loading experiment", Minimum = 0, Maximum = 100, Value = 10 };
            // With a context set, the service writes into it instead of opening a window.
            service.ProgressContext = context;

            IProgress progress = service.Start(4, "Bus configuration");
            Assert.Equal("Bus configuration", context.Status);
            // The status line takes the text passed to Start while the borrowed title stays.
            Assert.Equal("Loading experiment", context.Title);
            service.Stop(progress);

            Assert.Empty(hostFactory.Windows);
            Assert.Null(context.Status);
            // Stop clears the status it set and leaves the value at the 10 it held before.
            Assert.Equal(10, context.Value);
        }

        [Fact]
        public void IconNamesAreBuiltForEachKindOfObjectAndStateAndRefusedForOtherBuses()
        {
            // This local shadows the progress service property.
            var service = BusNavigatorServiceProvider.GetService<IResourceService>();

            // Both type flags are set together, and the multiplexed form is the one that appears
            // in the name.
            Assert.Equal("CANMultiplexedStaticTXFrameInstance", service.GetMessageIconName(new MessageIconParams
            {
                BusType = BusType.CAN,
                CANMessageIconParams = new CANMessageIconParams { MessageType = MessageType.Multiplexed | MessageType.Simple, Direction = Direction.TX },
            }));
            Assert.Equal("LINSporadicRXFrame", service.GetMessageIconName(new MessageIconParams
            {
                BusType = BusType.LIN,
                LINMessageIconParams = new LINMessageIconParams { LinFrameType = LINFrameType.Frame, LinType = LINType.TYPE_SPORADIC, Direction = Direction.RX },
            }));
            // An Ethernet message gets the bus name alone, and an icon exists for it.
            Assert.Equal("Ethernet", service.GetMessageIconName(new MessageIconParams { BusType = BusType.Ethernet }));
            Assert.NotNull(service.GetMessageIcon(new MessageIconParams { BusType = BusType.Ethernet }));
            Assert.Equal("ModeManagerRXSignalInstance", service.GetSignalIconName(new SignalIconParams { IsModeManager = true, Direction = Direction.RX }));
            // An error frame status overrides the usual frame naming.
            Assert.Equal("LINError", service.GetMessageIconName(new MessageIconParams
            {
                BusType = BusType.LIN,
                LINMessageIconParams = new LINMessageIconParams { LinFrameType = LINFrameType.Frame, FrameStatus = FrameStatus.ERR2 },
            }));
            // A status frame puts "Status" between the direction and "Frame".
            Assert.Equal("CANStaticRXStatusFrameInstance", service.GetMessageIconName(new MessageIconParams
            {
                BusType = BusType.CAN,
                CANMessageIconParams = new CANMessageIconParams { MessageType = MessageType.Simple, Direction = Direction.RX, FrameType = CANFrameType.StatusFrame },
            }));
            // A bus type the service has no names for is refused with an exception instead of a
            // fallback name.
            Assert.Throws<ArgumentOutOfRangeException>(() => service.GetMessageIconName(new MessageIconParams { BusType = BusType.FlexRay }));
        }
    }
}
