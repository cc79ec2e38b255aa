/*
 * Tests a value-access service against a host holding one double variable, then tests
 * variable-identifier splitting and SOME/IP service-name lookup. xUnit builds a fresh instance per
 * test, so the constructor resets Speed to 0.0 and Dispose releases the host afterwards. The
 * SOME/IP tests build a nested description graph and frame identifiers with HostObject.Of from
 * anonymous objects, then query GetSomeIpServiceName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusConfigurationManager.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableInfoService;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.ControlDesk.BusDecoder.BusModel.Interfaces.Identifier.Ethernet;
using torneTec.ControlDesk.BusDecoder.BusModel.Interfaces.Identifier.Ethernet.SomeIp;
using torneTec.ControlDesk.BusDecoder.Formatter.FrameIdentifierBased.SomeIP;
using Xunit;

namespace BusNavigatorConfigurationAdapter.Tests
{
    /// <summary>
    /// xUnit does not run tests of one collection in parallel, which matters because the service
    /// below comes from a static provider, not from this instance's host.
    /// </summary>
    [Collection("Host")]
    public class VariableValueTests : IDisposable
    {
        /// <summary>
        /// Matches the variable registered in the constructor: platform "Platform1", then "()//",
        /// then the variable path.
        /// </summary>
        private const string Path = "Platform1()//Model Root/Speed";
        private readonly AdapterHost host = new AdapterHost();
        /// <summary>
        /// Field initializers run in declaration order, so the host already exists when the service
        /// is resolved.
        /// </summary>
        private readonly IValueAccess service = BusNavigatorServiceProvider.GetService<IValueAccess>();

        public VariableValueTests()
        {
            // Starting value is a double, which is why written integers read back as doubles
            // below.
            host.Variables.AddVariable("Platform1", "Model Root/Speed", 0.0);
        }

        public void Dispose() => host.Dispose();

        /// <summary>
        /// Records every callback in arrival order so a test can count notifications and check
        /// their values and paths.
        /// </summary>
        private class Receiver : IValueChangedReceiver
        {
            public List<Tuple<object, string>> Changes { get; } = new List<Tuple<object, string>>();

            public void OnValueChanged(object value, string variablePath) => Changes.Add(Tuple.Create(value, variablePath));
        }

        [Fact]
        public void ValueWrittenByTracePathIsReadBack()
        {
            // Writes the int 42; the read must yield the boxed double 42.0, since an int 42 would
            // not equal it.
            Assert.True(service.WriteValue(42, Path));

            Assert.True(service.ReadValue(out object value, Path));
            Assert.Equal(42.0, value);
        }

        [Fact]
        public void UnknownVariableIsNeitherReadNorWritten()
        {
            // Paths with no registered variable make both calls return false.
            Assert.False(service.WriteValue(1, "Platform1()//Nothing"));
            Assert.False(service.ReadValue(out object value, "Platform1()//Nothing"));
            // A failed read still sets the out value, here to null.
            Assert.Null(value);
        }

        [Fact]
        public void WatchRaisesChangeOnWriteUntilRemoved()
        {
            var receiver = new Receiver();
            // Only the write of 7 falls between adding and removing the watch.
            service.AddVariableWatcher(receiver, Path);

            service.WriteValue(7, Path);
            service.RemoveVariableWatcher(receiver, Path);
            service.WriteValue(8, Path);

            // Assert.Single fails on zero or two changes, so this proves 7 was reported and 8 was
            // not.
            var change = Assert.Single(receiver.Changes);
            // The int 7 is reported as the variable's double 7.0, together with the watched path.
            Assert.Equal(7.0, change.Item1);
            Assert.Equal(Path, change.Item2);
        }

        /// <summary>
        /// A storage prefix before the first colon is optional, e.g. "S:Platform1(10ms)://Model
        /// Root/Speed" gives S, Platform1, 10ms and Model Root/Speed; without it Storage is null.
        /// </summary>
        [Theory]
        [InlineData("S:Platform1(10ms)://Model Root/Speed", "S", "Platform1", "10ms", "Model Root/Speed")]
        [InlineData("Platform1(10ms)://Model Root/Speed", null, "Platform1", "10ms", "Model Root/Speed")]
        public void IdentifierSplitsIntoStoragePlatformRasterAndVariable(string identifier, string storage, string platform, string raster, string variable)
        {
            Assert.True(VariableDescriptionHelper.TrySplitVariableIdentifierIntoElements(identifier, out var elements));
            Assert.Equal(storage, elements.Storage);
            Assert.Equal(platform, elements.Platform);
            Assert.Equal(raster, elements.Raster);
            Assert.Equal(variable, elements.Variable);
        }

        /// <summary>
        /// The first case has no parenthesised raster; the second contains "://" twice.
        /// </summary>
        [Theory]
        [InlineData("Platform1://Var")]
        [InlineData("P(r)://a)://b")]
        public void IdentifierWithoutRasterOrWithTwoSeparatorsIsRejected(string identifier)
        {
            Assert.False(VariableDescriptionHelper.TrySplitVariableIdentifierIntoElements(identifier, out var elements));
            // On rejection the out value is null, not a partly filled result.
            Assert.Null(elements);
        }

        /// <summary>
        /// One Ethernet channel with one UDP socket on 192.168.0.10 offering service 0x1234 as "SpeedService".
        /// </summary>
        private static VariableFrameworkAccess SomeIpDescription()
        {
            // Interface id 0x1234 matches the ServiceId that Frame puts in every SOME/IP
            // identifier.
            var service = HostObject.Of<IBusProvidedSomeipServiceInstance>(new
            {
                SomeipServiceInterface = HostObject.Of<IBusSomeipServiceInterface>(new { ServiceInterfaceId = (uint?)0x1234 }),
                ShortName = "SpeedService",
                ServiceInstanceId = (uint?)1,
            });
            // The only address in the graph; positive frames use it as the source of notifications
            // or the destination of requests.
            var address = HostObject.Of<IBusIpv4Configuration>(new
            {
                EType = EEntityType.BUSIPV4CONFIGURATION,
                Ipv4Address = "192.168.0.10",
                Ipv4AddressSource = (EIpv4AddressSource?)EIpv4AddressSource.CONFIGURABLE,
                IsAnyIpv4Address = (bool?)false,
            });
            // UDP transport is what makes the same frame sent over TCP resolve to the placeholder.
            var endpoint = HostObject.Of<IBusApplicationEndpoint>(new
            {
                NetworkEndpoint = HostObject.Of<IBusNetworkEndpoint>(new { NetworkEndpointAddresses = new List<IBusNetworkEndpointAddress> { address } }),
                TransportProtocolConfiguration = HostObject.Of<IBusUdpTp>(),
                LocalServiceInstances = new List<IBusServiceInstance> { service },
            });
            var socket = HostObject.Of<IBusStaticSocketConnection>(new { LocalAddress = endpoint });
            var channel = HostObject.Of<IBusEthernetChannel>(new { StaticSocketConnections = new List<IBusStaticSocketConnection> { socket } });
            var cluster = HostObject.Of<IBusEthernetCluster>(new { Channels = new List<IBusChannel> { channel } });
            // Lookup reaches the endpoint through the chain container, root group, format data,
            // bus data, model reference, cluster, channel, socket.
            var busData = HostObject.Of<IBusData>(new { BusModelReferences = new List<IBusModelReference> { HostObject.Of<IBusModelReference>(new { Reference = cluster }) } });
            var root = HostObject.Of<IGroup>(new
            {
                FormatSpecificData = HostObject.Of<IGroupFormatSpecificData>(new { BusData = HostObject.Of<IBusGroupData>(new { BusData = busData }) }),
            });
            return new VariableFrameworkAccess(HostObject.Of<IVariableDescriptionContainerPart>(new { RootGroup = root }));
        }

        private static IEthernetFrameIdentifier Frame(string sourceIp, TransportLayer transportLayer, MessageType messageType = MessageType.Notification, string destinationIp = "192.168.0.99")
        {
            return HostObject.Of<IEthernetFrameIdentifier>(new
            {
                SomeIpIdentifier = HostObject.Of<ISomeIpIdentifier>(new { ServiceId = (ushort)0x1234, SomeIpMessageType = messageType }),
                SourceIpAddress = new IpAddress(sourceIp),
                DestinationIpAddress = new IpAddress(destinationIp),
                TransportLayer = transportLayer,
            });
        }

        [Fact]
        public void KnownSomeIpServiceResolvesToItsName()
        {
            // A notification sent from the service's own address resolves to its short name.
            Assert.Equal("SpeedService", SomeIpDescription().GetSomeIpServiceName(0x1234, Frame("192.168.0.10", TransportLayer.Udp)));
            // Requests, with or without a response, go from a client to the service's own address.
            foreach (var request in new[] { MessageType.Request, MessageType.RequestNoReturn })
            {
                Assert.Equal("SpeedService", SomeIpDescription().GetSomeIpServiceName(0x1234, Frame("192.168.0.20", TransportLayer.Udp, request, "192.168.0.10")));
            }
        }

        [Fact]
        public void SomeIpServiceOfAnotherIdSenderOrTransportGivesPlaceholder()
        {
            // One description serves all three lookups; each differs from the match by a single
            // field.
            var access = SomeIpDescription();

            // Service id 0x4321 is not in the description.
            Assert.Equal("---", access.GetSomeIpServiceName(0x4321, Frame("192.168.0.10", TransportLayer.Udp)));
            Assert.Equal("---", access.GetSomeIpServiceName(0x1234, Frame("192.168.0.11", TransportLayer.Udp)));
            // Frame over TCP while the endpoint uses UDP.
            Assert.Equal("---", access.GetSomeIpServiceName(0x1234, Frame("192.168.0.10", TransportLayer.Tcp)));
        }
    }
}
