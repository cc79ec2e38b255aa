using System;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Data;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ProgressbarService;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ResourceService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ProgressbarService;
using torneTec.ControlDesk.ProgressBar;
using Xunit;
using HostProgressWindowFactory = torneTec.ControlDesk.ProgressBar.ProgressWindowFactory;
using IProgressWindowFactory = torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ProgressbarService.IProgressWindowFactory;
using MessageType = torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ResourceService.MessageType;
using ResourceService = torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ResourceService.ResourceService;

namespace BusNavigatorConfigurationAdapter.Tests
{
    [Collection("Host")]
    public class HostServicesTests
    {
        private static readonly BusNavigatorServiceProvider Services = new BusNavigatorServiceProvider();

        /// <summary>
        /// Runs the progress bar service over the host's progress windows, registered as Adapter.Init does.
        /// </summary>
        private static void WithProgressBarService(Action<ProgressBarService, HostProgressWindowFactory> action)
        {
            var hostFactory = new HostProgressWindowFactory();
            Services.TryRemoveService(typeof(IProgressWindowFactory));
            Services.TryAddService(new torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ProgressbarService.ProgressWindowFactory(hostFactory), typeof(IProgressWindowFactory));
            try
            {
                action(new ProgressBarService(), hostFactory);
            }
            finally
            {
                Services.TryRemoveService(typeof(IProgressWindowFactory));
                Services.TryRemoveService(typeof(IProgressBarService));
            }
        }

        [Fact]
        public void ProgressStartedAdvancedAndStoppedReachesTheHostWindowInOrder()
        {
            WithProgressBarService((service, hostFactory) =>
            {
                IProgress progress = service.Start(4, "Loading bus configuration");
                progress.Step(25);
                service.Stop(progress);

                var log = Assert.Single(hostFactory.Windows).Log;
                int shown = log.IndexOf("Shown");
                int title = log.IndexOf("Title=Loading bus configuration");
                int step = log.IndexOf("ValueText=25 %");
                int full = log.IndexOf("ValueText=100 %");
                int closed = log.IndexOf("Closed");
                Assert.True(shown < title && title < step && step < full && full < closed, string.Join(" | ", log));
            });
        }

        [Fact]
        public void BorrowedProgressContextShowsStatusAndIsRestoredOnStop()
        {
            WithProgressBarService((service, hostFactory) =>
            {
                var context = new ProgressContext { Title = "Loading experiment", Minimum = 0, Maximum = 100, Value = 10 };
                service.ProgressContext = context;

                IProgress progress = service.Start(4, "Bus configuration");
                Assert.Equal("Bus configuration", context.Status);
                Assert.Equal("Loading experiment", context.Title);
                service.Stop(progress);

                Assert.Empty(hostFactory.Windows);
                Assert.Null(context.Status);
                Assert.Equal(10, context.Value);
            });
        }

        [Fact]
        public void IconNamesAreBuiltForEachKindOfObjectAndStateAndRefusedForOtherBuses()
        {
            var service = new ResourceService();
            Services.TryRemoveService(typeof(IResourceService));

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
            Assert.Equal("Ethernet", service.GetMessageIconName(new MessageIconParams { BusType = BusType.Ethernet }));
            Assert.NotNull(service.GetMessageIcon(new MessageIconParams { BusType = BusType.Ethernet }));
            Assert.Equal("ModeManagerRXSignalInstance", service.GetSignalIconName(new SignalIconParams { IsModeManager = true, Direction = Direction.RX }));
            Assert.Equal("LINError", service.GetMessageIconName(new MessageIconParams
            {
                BusType = BusType.LIN,
                LINMessageIconParams = new LINMessageIconParams { LinFrameType = LINFrameType.Frame, FrameStatus = FrameStatus.ERR2 },
            }));
            Assert.Equal("CANStaticRXStatusFrameInstance", service.GetMessageIconName(new MessageIconParams
            {
                BusType = BusType.CAN,
                CANMessageIconParams = new CANMessageIconParams { MessageType = MessageType.Simple, Direction = Direction.RX, FrameType = CANFrameType.StatusFrame },
            }));
            Assert.Throws<ArgumentOutOfRangeException>(() => service.GetMessageIconName(new MessageIconParams { BusType = BusType.FlexRay }));
        }
    }
}
