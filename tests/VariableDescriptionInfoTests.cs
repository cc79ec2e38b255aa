/*
 * Builds small variable-description trees in memory and checks the FxCluster tree and the scalings
 * that the adapter derives from them. Group objects carry names, semantics, entity types and
 * bus-model references; Add links them parent to child. FxCluster is then built from the root
 * group and walked through NetworkNodes, Controllers, Channels, Frames, IPdus and Signals by group
 * name. CanTree and Cluster lay out the fixed path ECU1/CC1/Chan1/Msg1. The other tests build
 * multiplexed PDUs and Ethernet sockets by hand from the same helper classes.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using Xunit;

namespace Tests
{
    /// <summary>The variable-description info tree (FxCluster and below) and the scaling conversion.</summary>
    public class VariableDescriptionInfoTests
    {
        [Fact]
        public void CanClusterGivesTreeDownToSignals()
        {
            // Speed is unsigned, 2 bytes and big-endian, and has a numerator of (1, 0.5). The
            // asserts below read this as offset 1.0 and factor 0.5, so the first coefficient is
            // the constant term. The instance sets start bit 16 and length 12.
            var speed = new Var("Speed", NumberFormat.UnsignedFixedPoint, 2, ByteOrder.BigEndian, new Poly("Lin", 1m, 0.5m)) { Inst = new SigInst(16, 12) };
            // Mode has no byte order of its own and no signal instance, so it has no bus-model
            // reference. It still shows up in pdu.Signals.
            var mode = new Var("Mode", NumberFormat.SignedFixedPoint, 1, null, new Verbal { Name = "Modes", Entries = { new VerbalTableEntry { In = 1, Out = "On" } } });
            var cluster = CanTree(new Ecu { UniqueIdentifier = "ecu1" }, speed, mode);

            // Name comes from the root group's name, and ID comes from the CanCluster's
            // UniqueIdentifier.
            Assert.Equal(("CAN_Cluster", "clu1", FxBusClusterTypeConstants.CAN), (cluster.Name, cluster.ID, cluster.ClusterType));
            Assert.Equal(FxEBitCountingPolicy.MSBOneBased, cluster.BitCountingPolicy);
            // Every level is a dictionary keyed by group name. Node and channel IDs come from the
            // referenced objects, here "ecu1" and "ch1".
            var node = cluster.NetworkNodes["ECU1"];
            var channel = node.Controllers["CC1"].Channels["Chan1"];
            Assert.Equal(("ecu1", "ch1"), (node.ID, channel.ID));
            var frame = channel.FramesTx["Msg1"];
            // The frame's ID "ft1" and Identifier 0x123 come from the triggering, and
            // PayloadLength 8 from its Frame. The TxFrame group semantic puts the frame in
            // FramesTx with direction Tx.
            Assert.Equal(("ft1", 0x123L, 8L, Direction.Tx), (frame.ID, frame.Identifier, frame.PayloadLength, frame.Direction));
            // The triggering is named after the frame's short name "Msg1" with "_FrameTriggering"
            // added.
            Assert.Equal("Msg1_FrameTriggering", Assert.IsAssignableFrom<IFxCanFrameTriggering>(frame.Triggering).Name);
            var pdu = frame.IPdus["Pdu1"];
            // UniquePath joins the group names from the root down to the PDU with "/". The
            // layout's BigEndian endianness shows up as Motorola.
            Assert.Equal(("pdu1", "CAN_Cluster/ECU1/CC1/Chan1/Msg1/Pdu1", FxBusMultiplexTypeConstants.fxBusMultiplexType_Standard, FxEEndianness.fxEndianness_Motorola),
                         (pdu.ID, pdu.UniquePath, pdu.MultiplexType, pdu.Endianness));

            var s = pdu.Signals["Speed"];
            // The signal ID adds "/Speed" to the PDU path. An unsigned fixed-point value of 2
            // bytes gives UInt16. Start bit 16 and length 12 come from SigInst's layout and
            // BitLength.
            Assert.Equal(("CAN_Cluster/ECU1/CC1/Chan1/Msg1/Pdu1/Speed", FxByteOrderConstants.BigEndian, FxVariableDataType.UInt16, 16, 12L),
                         (s.ID, s.ByteOrder, s.BaseDataType, s.StartBitPosition, s.BitLength));
            Assert.Equal(s.ID, s.TrcPath);
            var linear = Assert.IsAssignableFrom<IFxLinearScaling>(s.Scaling);
            Assert.Equal((ScalingType.Linear, 0.5, 1.0), (linear.ConversionType, linear.Factor, linear.Offset));

            var m = pdu.Signals["Mode"];
            // No own byte order: the container's global byte order applies.
            Assert.Equal((FxByteOrderConstants.LittleEndian, FxVariableDataType.Int8), (m.ByteOrder, m.BaseDataType));
            var verbal = Assert.IsAssignableFrom<IFxVerbalTableScaling>(m.Scaling);
            Assert.Equal(ScalingType.VerbalTable, verbal.ConversionType);
            // The verbal entry's input 1 comes out as the double 1.0, and its text stays "On".
            Assert.Equal((1.0, "On"), (verbal.Table.Single().InValue, verbal.Table.Single().OutValue));
        }

        [Fact]
        public void PolynomialAndTableScalingsConvert()
        {
            // IsInterpolated = true is what makes the conversion type below read Interpolating.
            var table = new NumericTableScaling { Name = "Tab", IsInterpolated = true };
            table.Table.Add(new NumericTableEntry { In = 0, Out = 10 });
            table.Table.Add(new NumericTableEntry { In = 100, Out = 20 });
            // The CAN frame is reached here through Frames rather than FramesTx, so Frames also
            // lists Tx frames.
            var pdu = CanTree(new Ecu { UniqueIdentifier = "ecu1" },
                              new Var("Tab", NumberFormat.FloatingPoint, 4, null, table),
                              new Var("Const", NumberFormat.FloatingPoint, 8, null, new Poly("C", 3m)),
                              new Var("Rat", NumberFormat.FloatingPoint, 8, null, new Poly("R", 1m, 2m) { Denominator = { 2m } }))
                .NetworkNodes["ECU1"].Controllers["CC1"].Channels["Chan1"].Frames["Msg1"].IPdus["Pdu1"];

            var numeric = Assert.IsAssignableFrom<IFxNumericTableScaling>(pdu.Signals["Tab"].Scaling);
            Assert.Equal(ScalingType.Interpolating, numeric.ConversionType);
            // Table entries keep the order in which they were added, (0, 10) and then (100, 20).
            Assert.Equal(new[] { (0.0, 10.0), (100.0, 20.0) }, numeric.Table.Select(e => (e.InValue, e.OutValue)));

            // A constant polynomial is linear with factor 0.
            var constant = Assert.IsAssignableFrom<IFxLinearScaling>(pdu.Signals["Const"].Scaling);
            Assert.Equal((ScalingType.Linear, 0.0, 3.0), (constant.ConversionType, constant.Factor, constant.Offset));

            // A rational polynomial falls back to factor 1, offset 0.
            var rational = Assert.IsAssignableFrom<IFxLinearScaling>(pdu.Signals["Rat"].Scaling);
            // The numerator (1, 2) together with a denominator entry of 2 makes the conversion
            // type Rational.
            Assert.Equal((ScalingType.Rational, 1.0, 0.0), (rational.ConversionType, rational.Factor, rational.Offset));
        }

        [Fact]
        public void MultiplexedPduListsSwitchedAndStaticParts()
        {
            // The multiplexed PDU is a group of entity type ELEM_TYPE_IPDU_MUX that holds one
            // switched part and one static part as subgroups.
            var mux = G("Mux", GroupSemantic.PduConfiguration, EEntityType.ELEM_TYPE_IPDU_MUX, new PduInst("mux1"));
            Add(mux, G("Sw5", GroupSemantic.PduConfiguration, EEntityType.Bus_Switched_IPDU, new SwitchedInst { UniqueIdentifier = "sw5", SwitchCode = 5 }));
            Add(mux, G("Static", GroupSemantic.PduConfiguration, EEntityType.Bus_Static_IPDU, new StaticInst { UniqueIdentifier = "st" }));
            // The RxFrame semantic is why the frame is looked up in FramesRx below. CanFt keeps
            // its default Frame with short name "F".
            var frame = G("Msg1", GroupSemantic.RxFrame, EEntityType.Ipdu, new CanFt());
            Add(frame, mux);

            // Cluster(...) uses the defaults of Obj, so every ID in this tree is "id".
            var pdu = Assert.IsAssignableFrom<IFxMultiplexedIPdu>(Cluster(new CanCluster(), "Cluster", new Ecu(), new CanChannel(), frame)
                .NetworkNodes["ECU1"].Controllers["CC1"].Channels["Chan1"].FramesRx["Msg1"].IPdus["Mux"]);

            Assert.Equal(FxBusMultiplexTypeConstants.fxBusMultiplexType_MultiplexedIPdu, pdu.MultiplexType);
            // Switch code 5 comes from the SwitchedInst reference and is read back as a long.
            Assert.Equal((5L, FxBusMultiplexTypeConstants.fxBusMultiplexType_Switched), (pdu.SubIPdus["Sw5"].SwitchCode, pdu.SubIPdus["Sw5"].MultiplexType));
            // The static part has no switch code and reads 0.
            Assert.Equal((0L, FxBusMultiplexTypeConstants.fxBusMultiplexType_Static), (pdu.SubIPdus["Static"].SwitchCode, pdu.SubIPdus["Static"].MultiplexType));
        }

        [Fact]
        public void EthernetSocketGivesItsAddressingType()
        {
            // Sockets hang below a "TX" subgroup of the channel, not below frames, so this tree is
            // built by hand rather than with Cluster.
            var channel = G("EthChan", GroupSemantic.Ipdus, EEntityType.Ipdu, new EthChannel { UniqueIdentifier = "eth1" });
            var tx = G("TX", GroupSemantic.Ipdus, EEntityType.Ipdu);
            Add(channel, tx);
            Add(tx, G("Sock1", GroupSemantic.Socket, EEntityType.Ipdu, new SocketConnection("239.1.2.3")));
            var root = G("Eth_Cluster", GroupSemantic.Ipdus, EEntityType.Ipdu, new EthCluster());
            var node = G("ECU1", GroupSemantic.Ipdus, EEntityType.Ipdu, new Ecu());
            var controller = G("CC1", GroupSemantic.Ipdus, EEntityType.Ipdu, new Ctrl());
            Add(root, node);
            Add(node, controller);
            Add(controller, channel);

            // FxCluster receives the root group and the same cluster object that the root
            // references; the first argument is null here.
            var cluster = new FxCluster(null, root, new EthCluster());
            var ethernet = Assert.IsAssignableFrom<IFxEthernetChannel>(cluster.NetworkNodes["ECU1"].Controllers["CC1"].Channels["EthChan"]);
            // The "TX" subgroup name makes it the Sending side, with direction Tx.
            Assert.Equal(Direction.Tx, ethernet.Sending.Direction);
            var socket = ethernet.Sending.Sockets["Sock1"];
            Assert.Equal(torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService.Enums.SocketType.Server, socket.SocketType);
            var settings = socket.SocketSettings;
            // IPv4 comes from the IPv4 configuration, UDP from the UDP transport, and port 30490
            // from the TpPort of the same SocketConnection.
            Assert.Equal((FxAddressingType.Multicast, FxAddressFamily.IPv4, FxTransportProtocolType.UDP, "239.1.2.3", 30490u),
                         (settings.AddressingType.Value, settings.AddressFamily, settings.TransportProtocolType.Value, settings.IpAddress, settings.PortNumber.Value));
            // Unlike the CAN cluster, which gets MSBOneBased, an Ethernet cluster has no bit
            // counting policy.
            Assert.Null(cluster.BitCountingPolicy);
        }

        // ---- a stand-in variable description: groups carrying bus-model references ----

        private static FxCluster CanTree(Ecu ecu, params Var[] signals)
        {
            // Each signal gets the PDU as its parent and is added to the PDU's variable list, so
            // the tree can be walked both down and back up.
            var pdu = G("Pdu1", GroupSemantic.PduConfiguration, EEntityType.ELEM_TYPE_IPDU,
                        new PduInst("pdu1") { Layout = new LayoutStruct { Endianness = EEndianness.BigEndian } });
            foreach (var signal in signals)
            {
                signal.ParentGroup = pdu;
                pdu.VariableList.Add(signal);
            }
            var frame = G("Msg1", GroupSemantic.TxFrame, EEntityType.Ipdu,
                          new CanFt { UniqueIdentifier = "ft1", Identifier = 0x123, Frame = new Frame { ShortName = "Msg1", PayloadLength = 8 } });
            Add(frame, pdu);
            // The cluster ID is "clu1" and the channel ID is "ch1"; the ECU is passed in by the
            // test.
            return Cluster(new CanCluster { UniqueIdentifier = "clu1" }, "CAN_Cluster", ecu, new CanChannel { UniqueIdentifier = "ch1" }, frame);
        }

        /// <summary>
        /// Chains root, ECU1, CC1, Chan1 and then the given frame group under the cluster name.
        /// Each level references its bus object, and FxCluster is built from the root and the same
        /// bus cluster.
        /// </summary>
        private static FxCluster Cluster(IBusCluster busCluster, string name, Ecu ecu, IBusChannel busChannel, Group frame)
        {
            var root = G(name, GroupSemantic.Ipdus, EEntityType.Ipdu, busCluster);
            var node = G("ECU1", GroupSemantic.Ipdus, EEntityType.Ipdu, ecu);
            var controller = G("CC1", GroupSemantic.Ipdus, EEntityType.Ipdu, new Ctrl());
            var channel = G("Chan1", GroupSemantic.Ipdus, EEntityType.Ipdu, busChannel);
            Add(root, node);
            Add(node, controller);
            Add(controller, channel);
            Add(channel, frame);
            return new FxCluster(null, root, busCluster);
        }

        /// <summary>
        /// Every bus object is wrapped in a Ref. When no objects are passed, the group gets an
        /// empty reference list rather than null.
        /// </summary>
        private static Group G(string name, GroupSemantic semantic, EEntityType entityType, params IBusModelObject[] references) =>
            new Group { Name = name, Semantic = semantic, EntityType = entityType, References = references.Select(r => (IBusModelReference)new Ref(r)).ToList() };

        /// <summary>
        /// Sets both the child's ParentGroup and the parent's Groups, so both links agree.
        /// </summary>
        private static void Add(Group parent, Group child)
        {
            child.ParentGroup = parent;
            parent.Groups.Add(child);
        }

        /// <summary>
        /// Name lookup uses the first group with that name, so a later duplicate is never found.
        /// TryGetValue gives false and null when nothing matches.
        /// </summary>
        private class Groups : List<IGroup>, IGroupCollection
        {
            public bool TryGetValue(string name, out IGroup group) => (group = Find(g => g.Name == name)) != null;
            public bool Contains(string name) => Exists(g => g.Name == name);
        }

        /// <summary>
        /// The group is its own format-specific data and bus data; each of those properties returns
        /// this. BusModelReferences therefore returns exactly the list that G set in References.
        /// </summary>
        private class Group : IGroup, IGroupFormatSpecificData, IBusGroupData, IBusData
        {
            public string Name { get; set; }
            public IGroup ParentGroup { get; set; }
            public IVariableDescriptionContainerPart ParentContainerPart { get; set; }
            public Groups Groups { get; } = new Groups();
            public List<IVariable> VariableList { get; } = new List<IVariable>();
            public GroupSemantic Semantic { get; set; }
            public EEntityType EntityType { get; set; }
            public IList<IBusModelReference> References { get; set; }
            public IGroupCollection SubGroups => Groups;
            public IEnumerable<IVariable> Variables => VariableList;
            public IGroupFormatSpecificData FormatSpecificData => this;
            IBusGroupData IGroupFormatSpecificData.BusData => this;
            IBusData IBusGroupData.BusData => this;
            IList<IBusModelReference> IBusData.BusModelReferences => References;
        }

        /// <summary>
        /// Holds one bus-model object as an IBusModelReference, as the group and variable bus data
        /// require.
        /// </summary>
        private class Ref : IBusModelReference
        {
            public Ref(IBusModelObject reference) => Reference = reference;
            public IBusModelObject Reference { get; }
        }

        /// <summary>
        /// One object acts as the scalar variable, its own type information, its own bus data and
        /// its own container part. That part's global byte order is always LittleEndian, and Unit
        /// is always "km/h".
        /// </summary>
        private class Var : IScalarVariable, IScalarTypeInformation, IVariableFormatSpecificData, IVariableBusData, IBusData,
                            IVariableDescriptionContainerPart, IContainerGlobalProperties
        {
            IContainerPartFormatSpecificData IVariableDescriptionContainerPart.FormatSpecificData => null;
            public Var(string name, NumberFormat format, ulong size, ByteOrder? byteOrder, IScaling scaling) =>
                (Name, NumberFormat, SizeInBytes, ByteOrder, Scaling) = (name, format, size, byteOrder, scaling);
            public string Name { get; }
            public IGroup ParentGroup { get; set; }
            public VariableKind Kind => VariableKind.Scalar;
            public IVariableDescriptionContainerPart ParentContainerPart => this;
            public IVariableFormatSpecificData FormatSpecificData => this;
            public string Unit => "km/h";
            public IScalarTypeInformation TypeInfo => this;
            public ByteOrder? ByteOrder { get; }
            public IScaling Scaling { get; }
            public ulong? SizeInBytes { get; }
            public NumberFormat NumberFormat { get; }
            public SigInst Inst { get; set; }
            IBusData IVariableBusData.BusData => this;
            IVariableBusData IVariableFormatSpecificData.BusData => this;
            /// <summary>
            /// A new list is built on every call. Without Inst it is empty, otherwise it holds one
            /// Ref to Inst.
            /// </summary>
            IList<IBusModelReference> IBusData.BusModelReferences => Inst == null ? new List<IBusModelReference>() : new List<IBusModelReference> { new Ref(Inst) };
            EEntityType IBusData.EntityType => EEntityType.Ipdu;
            IGroup IVariableDescriptionContainerPart.RootGroup => null;
            IContainerGlobalProperties IVariableDescriptionContainerPart.GlobalProperties => this;
            IVariableDescriptionContainer IVariableDescriptionContainerPart.Container => null;
            ByteOrder IContainerGlobalProperties.ByteOrder => torneTec.Common.VariableFramework.VariableDescriptionModel.ByteOrder.LittleEndian;
        }

        /// <summary>
        /// The signal instance is also its own signal. Its layout sets only the start bit, and
        /// BitLength is given separately.
        /// </summary>
        private class SigInst : IBusSignalInstance, IBusModelObject, IBusISignal
        {
            public SigInst(int startBit, long bitLength) => (Layout, BitLength) = (new LayoutStruct { StartBitPosition = startBit }, bitLength);
            public IBusSignal Signal => this;
            public LayoutStruct? Layout { get; }
            public long? BitLength { get; }
            public string UniqueIdentifier => "sig";
        }

        /// <summary>
        /// Numerator coefficients keep the order they were passed in. Denominator stays empty
        /// unless a test adds to it, as the Rat variable does.
        /// </summary>
        private class Poly : IPolynomialScaling
        {
            public Poly(string name, params decimal[] numerator) => (Name, Numerator) = (name, numerator.ToList());
            public string Name { get; }
            public string Unit => null;
            public IList<decimal> Numerator { get; }
            public IList<decimal> Denominator { get; } = new List<decimal>();
        }

        /// <summary>
        /// Entries is exposed unchanged as Table. DefaultValue and Unit are always null.
        /// </summary>
        private class Verbal : IVerbalTableScaling
        {
            public string Name { get; set; }
            public string Unit => null;
            public string DefaultValue => null;
            public List<VerbalTableEntry> Entries { get; } = new List<VerbalTableEntry>();
            public IEnumerable<VerbalTableEntry> Table => Entries;
        }

        /// <summary>
        /// UniqueIdentifier defaults to "id", so any bus object built without setting it reports
        /// that ID.
        /// </summary>
        private class Obj : IBusModelObject
        {
            public string UniqueIdentifier { get; set; } = "id";
        }

        /// <summary>
        /// A CAN cluster with a fixed baud rate of 500000 and no CAN FD baud rate.
        /// </summary>
        private class CanCluster : Obj, IBusCANCluster
        {
            public string ProtocolVersion => null;
            public long? Baudrate => 500000;
            public long? CanFdBaudrate => null;
        }

        private class EthCluster : Obj, IBusEthernetCluster
        {
            public IEnumerable<IBusChannel> Channels => null;
            public string ProtocolVersion => null;
            public long? Baudrate => null;
        }

        /// <summary>
        /// The ECU, controller and CAN channel add nothing to Obj beyond the interface they
        /// implement.
        /// </summary>
        private class Ecu : Obj, IBusECU { }
        private class Ctrl : Obj, IBusCommunicationController { }
        private class CanChannel : Obj, IBusCANChannel { }

        /// <summary>
        /// The channel itself lists no VLAN and no socket connections; the test reaches its socket
        /// through the group tree.
        /// </summary>
        private class EthChannel : Obj, IBusEthernetChannel
        {
            public IBusVlan Vlan => null;
            public IEnumerable<IBusStaticSocketConnection> StaticSocketConnections => null;
        }

        private class Frame : IBusFrame
        {
            public string ShortName { get; set; }
            public long? PayloadLength { get; set; }
        }

        /// <summary>
        /// Identifier stays null unless it is set. Frame defaults to one with short name "F" and no
        /// payload length.
        /// </summary>
        private class CanFt : Obj, IBusCANFrameTriggering
        {
            public long? Identifier { get; set; }
            public IBusFrame Frame { get; set; } = new Frame { ShortName = "F" };
            public bool? ExtendedAddressing => false;
            public int? LowerId => null;
            public int? UpperId => null;
            public bool TxBitRateSwitch => false;
            public ECanFrameTxBehavior? CanFrameBehavior => null;
        }

        /// <summary>
        /// The ID is taken from the constructor. Layout is null unless it is set, as CanTree does
        /// to give big-endian.
        /// </summary>
        private class PduInst : Obj, IBusIPDUInstance
        {
            public PduInst(string id) => UniqueIdentifier = id;
            public IBusIPDU IPDU => null;
            public LayoutStruct? Layout { get; set; }
            public uint? UpdateIndicationBitPosition => null;
        }

        /// <summary>
        /// Only the switched part carries a SwitchCode, and StaticInst has none, which is why the
        /// static part reads 0.
        /// </summary>
        private class SwitchedInst : Obj, IBusSwitchedIPDUInstance
        {
            public IBusIPDU IPDU => null;
            public LayoutStruct? Layout => null;
            public uint? UpdateIndicationBitPosition => null;
            public long? SwitchCode { get; set; }
        }

        private class StaticInst : Obj, IBusStaticIPDUInstance
        {
            public IBusIPDU IPDU => null;
            public LayoutStruct? Layout => null;
            public uint? UpdateIndicationBitPosition => null;
        }

        /// <summary>
        /// One object stands in for every link of the socket chain: local address, network
        /// endpoint, IPv4 configuration, UDP transport and port. Each navigation property returns
        /// this, and RemoteAddress is null.
        /// </summary>
        private class SocketConnection : Obj, IBusStaticSocketConnection, IBusApplicationEndpoint, IBusNetworkEndpoint, IBusIpv4Configuration,
                                         IBusUdpTp, IBusTcpUdpConfiguration, IBusTpPort
        {
            public SocketConnection(string address) => Ipv4Address = address;
            public IBusApplicationEndpoint LocalAddress => this;
            public IBusApplicationEndpoint RemoteAddress => null;
            public IBusTransportProtocolConfiguration TransportProtocolConfiguration => this;
            public IBusNetworkEndpoint NetworkEndpoint => this;
            /// <summary>
            /// Each call returns a new one-element list that holds this same object as its IPv4
            /// address entry.
            /// </summary>
            public IList<IBusNetworkEndpointAddress> NetworkEndpointAddresses => new List<IBusNetworkEndpointAddress> { this };
            public string Ipv4Address { get; }
            public EIpv4AddressSource? Ipv4AddressSource => EIpv4AddressSource.Fixed;
            public string NetworkMask => null;
            public string DefaultGateway => null;
            public IBusTpPort TpPort => this;
            public uint? PortNumber => 30490;
            public bool? DynamicallyAssigned => false;
            public bool? IsAnyIpv4Address => false;
            public EEntityType EType => EEntityType.BUSIPV4CONFIGURATION;
            public IBusEthernetChannel EthernetChannel => null;
            public IEnumerable<IBusServiceInstance> LocalServiceInstances => null;
            public IEnumerable<IBusServiceInstance> RemoteServiceInstances => null;
        }
    }
}
