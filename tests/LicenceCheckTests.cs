/*
 * Checks licence refusals and operation requests with a host feature manager that records each
 * feature id it is asked about. Each test starts an AdapterHost with that manager, then gets two
 * adapter services: feature availability and operation requests. The tests assert which ids are
 * asked and in what order, and which messages reach RecordingMessageHandler. Inside a
 * CheckFeatureStart/CheckFeatureEnd pass, refusals are gathered and reported once at the end.
 * Small private classes give the services a platform and a parent chain of nodes leading to a bus
 * configuration.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects;
using torneTec.Common.FeatureManager;
using torneTec.Common.MessageHandler;
using torneTec.InterfaceDefinitions.PlatformManagement;
using BusNavigatorConfigurationAdapter.Tests;
using Xunit;

namespace Tests
{
    /// <summary>Licence and operation checks; the host's feature manager refuses every feature.</summary>
    [Collection("Host")]
    public class LicenceCheckTests : IDisposable
    {
        /// <summary>
        /// Message codes compared with the handler's Submitted entries: one for a refused licence,
        /// one for a bus type the platform cannot carry.
        /// </summary>
        private const int LicenseNotValid = 5;
        private const int BusTypeNotValidForPlatform = 2024;

        /// <summary>
        /// Keeps the ids it was asked for in Asked.
        /// </summary>
        private readonly DSFeatureManager featureManager = new DSFeatureManager();
        private readonly AdapterHost host;
        private readonly IBusNavigatorFeatureAvailability availability;
        private readonly IOperationRequestService requests;

        public LicenceCheckTests()
        {
            host = new AdapterHost(new Dictionary<Type, object> { [typeof(IDSFeatureManager)] = featureManager });
            availability = BusNavigatorServiceProvider.GetService<IBusNavigatorFeatureAvailability>();
            requests = BusNavigatorServiceProvider.GetService<IOperationRequestService>();
        }

        private RecordingMessageHandler handler => host.Messages;

        public void Dispose() => host.Dispose();

        [Fact]
        public void CanLayoutOnAPlatformIsRefusedAndReportedOnce()
        {
            // An AutoBox platform falls under the generic "Platform" id group for CAN.
            Assert.False(availability.CheckFeaturePlatformLayout(new Platform(PfmPlatformType.AutoBox), BusType.CAN));

            Assert.Equal(new[] { "BusNavigator.Platform.CAN.CreateLayout" }, featureManager.Asked);
            var message = Assert.Single(handler.Submitted);
            Assert.Equal((LicenseNotValid, torneTec.Common.MessageHandler.Severity.Error), (message.MessageCode, message.Severity));
            // The single refusal is both submitted and displayed.
            Assert.Single(handler.Displayed);
        }

        [Fact]
        public void RefusalsWithinACheckPassAreReportedOnceAtItsEnd()
        {
            bool supported = false, license = true;

            // Opens a pass: refusals inside it are held back, as the empty Submitted below shows.
            availability.CheckFeatureStart(true);
            availability.CheckFeaturePlatformLayout(new Platform(PfmPlatformType.PCBusInterface), BusType.CAN);
            availability.CheckFeaturePlatformLayout(new Platform(PfmPlatformType.MicroAutoBox3), BusType.LIN);
            Assert.Empty(handler.Submitted);
            // Two refusals give one message, and the out flags report the platforms supported but
            // the licence missing.
            availability.CheckFeatureEnd(false, false, ref supported, ref license);

            // PCBusInterface has its own id group, while MicroAutoBox3 falls under "Platform".
            Assert.Equal(new[] { "BusNavigator.PCBusInterface.CAN.CreateLayout", "BusNavigator.Platform.LIN.CreateLayout" }, featureManager.Asked);
            Assert.Equal(LicenseNotValid, Assert.Single(handler.Submitted).MessageCode);
            Assert.True(supported);
            Assert.False(license);
        }

        [Fact]
        public void OperationAllowedByThePlatformTablesStopsAtTheLicence()
        {
            // A monitor node whose parent is an AutoBox bus configuration.
            var monitor = new Node(new BusConfiguration(PfmPlatformType.AutoBox));

            Assert.False(requests.RequestOperation(monitor, Feature.Monitoring, BusType.CAN, UserObjectOperation.Add));

            // The operator product mode is asked before the feature id itself.
            Assert.Equal(new[] { "ProductMode.Operator", "BusNavigator.Platform.CAN.AddMonitor" }, featureManager.Asked);
            Assert.Equal(LicenseNotValid, Assert.Single(handler.Submitted).MessageCode);
        }

        [Fact]
        public void OperationRefusedByThePlatformTablesNamesTheBusType()
        {
            var monitor = new Node(new BusConfiguration(PfmPlatformType.PCBusInterface));

            // With suppressErrors the request is refused without submitting a message.
            Assert.False(requests.RequestOperation(monitor, Feature.Monitoring, BusType.LIN, UserObjectOperation.Add, suppressErrors: true));
            Assert.Empty(handler.Submitted);
            Assert.False(requests.RequestOperation(monitor, Feature.Monitoring, BusType.LIN, UserObjectOperation.Add));

            Assert.Equal(BusTypeNotValidForPlatform, Assert.Single(handler.Submitted).MessageCode);
            // The table refusal comes before any feature id of the adapter is asked.
            Assert.DoesNotContain(featureManager.Asked, id => id.StartsWith("BusNavigator."));
            // A platform outside the tables is not answered at all.
            var unknown = new Node(new BusConfiguration((PfmPlatformType)99));
            // The cast yields a platform value with no named member.
            Assert.Throws<ArgumentOutOfRangeException>(() => requests.RequestOperation(unknown, Feature.Monitoring, BusType.CAN, UserObjectOperation.Add));
        }

        /// <summary>
        /// Only ProvidedPlatformType carries data; the rest return null or default.
        /// </summary>
        private class Platform : IPlatformObject
        {
            public Platform(PfmPlatformType type) => ProvidedPlatformType = type;
            string IPlatformObject.PoDisplayName => default;

            public PfmPlatformType ProvidedPlatformType { get; }

            public string PoExperimentName => null;

            public object PoInternalInterfaces => null;
        }

        /// <summary>
        /// Parent forms the chain from an object up to its bus configuration.
        /// </summary>
        private class Node : IBnObject
        {
            public Node(IBnObject parent) => Parent = parent;

            public object Parent { get; }
        }

        /// <summary>
        /// The root of the chain: its parent is null and it holds a Platform of the given type. The
        /// version queries throw, so a test fails if they are called.
        /// </summary>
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
