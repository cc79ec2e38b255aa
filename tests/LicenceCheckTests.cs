using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ErrorMessageService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FeatureInfoService;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects;
using torneTec.BusNavigator.Services.ErrorService;
using torneTec.Common.FeatureManager;
using torneTec.Common.Help;
using torneTec.Common.MessageHandler;
using torneTec.Common.ServiceProvider;
using torneTec.InterfaceDefinitions.PlatformManagement;
using Xunit;

namespace Tests
{
    /// <summary>J12: licence and operation checks; the host's feature manager refuses every feature.</summary>
    [Collection("Host")]
    public class LicenceCheckTests : IDisposable
    {
        private const int LicenseNotValid = 5;
        private const int BusTypeNotValidForPlatform = 2024;

        private readonly RecordingMessageHandler handler = new RecordingMessageHandler(71, 510, "Bus Navigator");
        private readonly DSFeatureManager featureManager = new DSFeatureManager();

        public LicenceCheckTests()
        {
            Unregister();
            new ServiceProvider().AddService(typeof(IDSFeatureManager), featureManager);
            new ErrorMessageService(handler, new HelpDesk(), () => false);
        }

        public void Dispose()
        {
            Unregister();
        }

        private static void Unregister()
        {
            new ServiceProvider().RemoveService(typeof(IDSFeatureManager));
            var provider = new BusNavigatorServiceProvider();
            provider.TryRemoveService(typeof(IErrorMessageService));
            provider.TryRemoveService(typeof(IBusNavigatorFeatureAvailability));
            provider.TryRemoveService(typeof(IOperationRequestService));
        }

        [Fact]
        public void CanLayoutOnAPlatformIsRefusedAndReportedOnce()
        {
            new FeatureInfoService();
            var availability = BusNavigatorServiceProvider.GetService<IBusNavigatorFeatureAvailability>();

            Assert.False(availability.CheckFeaturePlatformLayout(new Platform(PfmPlatformType.AutoBox), BusType.CAN));

            Assert.Equal(new[] { "BusNavigator.Platform.CAN.CreateLayout" }, featureManager.Asked);
            var message = Assert.Single(handler.Submitted);
            Assert.Equal((LicenseNotValid, torneTec.Common.MessageHandler.Severity.Error), (message.MessageCode, message.Severity));
            Assert.Single(handler.Displayed);
        }

        [Fact]
        public void RefusalsWithinACheckPassAreReportedOnceAtItsEnd()
        {
            var service = new FeatureInfoService();
            bool supported = false, license = true;

            service.CheckFeatureStart(true);
            service.CheckFeaturePlatformLayout(new Platform(PfmPlatformType.PCBusInterface), BusType.CAN);
            service.CheckFeaturePlatformLayout(new Platform(PfmPlatformType.MicroAutoBox3), BusType.LIN);
            Assert.Empty(handler.Submitted);
            service.CheckFeatureEnd(false, false, ref supported, ref license);

            Assert.Equal(new[] { "BusNavigator.PCBusInterface.CAN.CreateLayout", "BusNavigator.Platform.LIN.CreateLayout" }, featureManager.Asked);
            Assert.Equal(LicenseNotValid, Assert.Single(handler.Submitted).MessageCode);
            Assert.True(supported);
            Assert.False(license);
        }

        [Fact]
        public void OperationAllowedByThePlatformTablesStopsAtTheLicence()
        {
            new OperationRequestService();
            var requests = BusNavigatorServiceProvider.GetService<IOperationRequestService>();
            var monitor = new Node(new BusConfiguration(PfmPlatformType.AutoBox));

            Assert.False(requests.RequestOperation(monitor, Feature.Monitoring, BusType.CAN, UserObjectOperation.Add));

            Assert.Equal(new[] { "ProductMode.Operator", "BusNavigator.Platform.CAN.AddMonitor" }, featureManager.Asked);
            Assert.Equal(LicenseNotValid, Assert.Single(handler.Submitted).MessageCode);
        }

        [Fact]
        public void OperationRefusedByThePlatformTablesNamesTheBusType()
        {
            var requests = new OperationRequestService();
            var monitor = new Node(new BusConfiguration(PfmPlatformType.PCBusInterface));

            Assert.False(requests.RequestOperation(monitor, Feature.Monitoring, BusType.LIN, UserObjectOperation.Add, suppressErrors: true));
            Assert.Empty(handler.Submitted);
            Assert.False(requests.RequestOperation(monitor, Feature.Monitoring, BusType.LIN, UserObjectOperation.Add));

            Assert.Equal(BusTypeNotValidForPlatform, Assert.Single(handler.Submitted).MessageCode);
            Assert.DoesNotContain(featureManager.Asked, id => id.StartsWith("BusNavigator."));
            // A platform outside the tables is not answered at all.
            var unknown = new Node(new BusConfiguration((PfmPlatformType)99));
            Assert.Throws<ArgumentOutOfRangeException>(() => requests.RequestOperation(unknown, Feature.Monitoring, BusType.CAN, UserObjectOperation.Add));
        }

        private class Platform : IPlatformObject
        {
            public Platform(PfmPlatformType type) => ProvidedPlatformType = type;
            string IPlatformObject.PoDisplayName => default;

            public PfmPlatformType ProvidedPlatformType { get; }

            public string PoExperimentName => null;

            public object PoInternalInterfaces => null;
        }

        private class Node : IBnObject
        {
            public Node(IBnObject parent) => Parent = parent;

            public object Parent { get; }
        }

        private class BusConfiguration : Node, IBusConfiguration
        {
            string IBusConfiguration.PlatformName => default;
            ILoggings IBusConfiguration.Loggings => default;
            IMonitoringFilters IBusConfiguration.Filters => default;
            IMonitors IBusConfiguration.Monitors => default;
            string IBnNamedObject.Name => default;
            public BusConfiguration(PfmPlatformType type) : base(null) => Platform = new Platform(type);

            public object Platform { get; }

            public IProcessors Processors => null;

            public torneTec.BusNavigator.Business.Enums.SystemType SystemType => default;

            public bool GetRTICANMMVersion(out int major, out int minor, out int patch, out int build) => throw new NotSupportedException();

            public bool GetRTILINMMVersion(out int major, out int minor, out int patch, out int build) => throw new NotSupportedException();
        }
    }
}
