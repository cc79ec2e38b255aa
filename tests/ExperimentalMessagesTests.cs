/*
 * Drives the experimental-messages service against an in-memory variable description shaped like a
 * CAN platform with two free raw-message slots, and checks what it writes back. The constructor
 * builds the Platform/CAN/DB1 group chain and the slot variables, registers a fake platform and
 * the measurement signal list with an AdapterHost, and only then fetches the service. Every test
 * first prepares the user-defined matrix with AddUDBB and then adds, activates or removes fake
 * messages. Generated variables are found by unique name under Db, and formula results are checked
 * through Evaluate, which resolves calculated variables down to scalar values. xUnit builds a
 * fresh instance per test and disposes it afterwards, so no state carries between tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.Common.MeasurementConfiguration;
using torneTec.Common.VariableAccessLib;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using BusNavigatorConfigurationAdapter.Tests;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Experimental messages, driven through ExperimentalMessagesService on an in-memory
    /// variable description laid out as the host lays out a CAN platform with free raw slots.
    /// </summary>
    [Collection("Host")]
    public class ExperimentalMessagesTests : IDisposable
    {
        /// <summary>
        /// Trace prefix of the database under test. DB1's TRCPrefixGlobalPath and every expected
        /// path start with it, and the constructor's group chain Platform/CAN/DB1 matches it
        /// segment by segment.
        /// </summary>
        private const string Db = "Platform/CAN/DB1";
        /// <summary>
        /// Handed to the fake platform as its Device; the service writes its groups, variables and
        /// formulas here, and the tests read them back through RootNode, Variables and Formulas.
        /// </summary>
        private readonly VariableDescriptionClass vd = new VariableDescriptionClass("VD1");
        /// <summary>
        /// Registered as IMeasurementSignalAccess, so activating a message is expected to add its
        /// TX value variables to this list (checked after the first activation).
        /// </summary>
        private readonly MeasurementSignalAccess signalList = new MeasurementSignalAccess();
        /// <summary>
        /// User-defined matrix whose parent is DB1; the messages built by Message hang below it, so
        /// their variables live under Db + "/UDDB/" + message name.
        /// </summary>
        private readonly CANCommunicationMatrix uddb;
        private readonly AdapterHost host;
        private readonly IExperimentalMessagesService service;

        public ExperimentalMessagesTests()
        {
            var platform = new FakePlatform { PlatformName = "P1", Device = vd };
            // The map tells the host which object to hand out for each interface: the fake
            // platform for IExperimentPlatformAccess and signalList for IMeasurementSignalAccess.
            host = new AdapterHost(new Dictionary<Type, object> { [typeof(IExperimentPlatformAccess)] = platform, [typeof(IMeasurementSignalAccess)] = signalList });
            var db = new CANCommunicationMatrix { Name = "DB1", DataBaseType = DataBaseType.DBC, TRCPrefixGlobalPath = Db, Parent = platform };
            uddb = new CANCommunicationMatrix { Name = "UDDB", DataBaseType = DataBaseType.DBC, Parent = db };
            // Group nests from the root, so this yields RootNode/Platform/CAN/DB1, the node under
            // which the service is expected to create UDDB and RT_PlaceHolder.
            var dbGroup = Group(Group(Group(vd.RootNode, "Platform"), "CAN"), "DB1");
            var freeRaw = Group(Group(dbGroup, "RT"), "FreeRawMessages");
            // Two slots, RTFreeID1 and RTFreeID2; the activation test uses both, with the first
            // message taking slot 1 and the second taking slot 2.
            for (int slot = 1; slot <= 2; slot++)
            {
                var slotGroup = Group(freeRaw, "RTFreeID" + slot);
                // Each slot gets an RX and a TX group, filled with one scalar per name of the
                // matching variable-name enum, read through Enum.GetNames.
                foreach (var (dir, names) in new[] { ("RX", typeof(VariableDescriptionHelper.rxRTVariableNames)), ("TX", typeof(VariableDescriptionHelper.txRTVariableNames)) })
                {
                    var g = Group(slotGroup, dir);
                    foreach (var name in Enum.GetNames(names))
                    {
                        // Every slot variable starts at 0.0 in the value store, so both APPLIDX
                        // values read 0 before any activation, and Kickout exists until a test
                        // removes it.
                        values.SetValue(g.Variables.Add(new ScalarClass { Name = name }).UniqueName, 0.0);
                    }
                }
            }
            service = BusNavigatorServiceProvider.GetService<IExperimentalMessagesService>();
        }

        /// <summary>
        /// Read through on each use, so every get and set goes to the host's current variable
        /// manager.
        /// </summary>
        private VaVariableAccessManager values => host.Variables;

        public void Dispose() => host.Dispose();

        /// <summary>
        /// Adds a new block group and returns whatever the parent's SubGroups yields for that name,
        /// so nested calls build a path one segment at a time.
        /// </summary>
        private static IVDBlockGroup Group(IVDBlockGroup parent, string name)
        {
            parent.SubGroups.Add(new BlockGroupClass { Name = name });
            return parent.SubGroups[name];
        }

        /// <summary>
        /// Builds a message under uddb and attaches the signals in argument order, pointing each
        /// signal's Parent at the message before adding it.
        /// </summary>
        private FakeMessage Message(string name, params FakeSignal[] signals)
        {
            var message = new FakeMessage { Name = name, Parent = uddb };
            foreach (var signal in signals)
            {
                signal.Parent = message;
                message.Signals.Add(signal);
            }
            return message;
        }

        /// <summary>
        /// Example: Path("Msg1", "RX/CV_S1") gives "Platform/CAN/DB1/UDDB/Msg1/RX/CV_S1".
        /// </summary>
        private string Path(string message, string rest) => Db + "/UDDB/" + message + "/" + rest;

        [Fact]
        public void PreparingAMatrixCreatesItsPlaceholderVariables()
        {
            Assert.True(service.AddUDBB(uddb));

            // Where AddUDBB is expected to put the placeholder group: under UDDB, beside the
            // message groups added later.
            var placeholder = vd.RootNode.SubGroups["Platform"].SubGroups["CAN"].SubGroups["DB1"].SubGroups["UDDB"].SubGroups["RT_PlaceHolder"];
            Assert.Equal(15, placeholder.SubGroups["RX"].Variables.Count);
            Assert.Equal(19, placeholder.SubGroups["TX"].Variables.Count);
            Assert.NotNull(vd.Variables[Db + "/UDDB/RT_PlaceHolder/TX/APPLIDX"]);
        }

        [Fact]
        public void AddedMessageDecodesItsSignalsAndTakesAndFreesSlots()
        {
            service.AddUDBB(uddb);
            var intel = new FakeSignal { Name = "S1", SignalStartBit = 8, Length = 8 };
            // ByteLayout 2 is the Motorola case from the comment below; S1 keeps the default
            // layout 0 and decodes as Intel.
            var motorola = new FakeSignal { Name = "S2", SignalStartBit = 24, Length = 12, ByteLayout = 2 };
            var msg1 = Message("Msg1", intel, motorola);

            Assert.True(service.AddMessage(msg1));

            // RX: the payload 00 5A 0B CD on the placeholder raw bytes gives S1 = 0x5A (Intel,
            // bits 8..15) and S2 = 0xBCD (Motorola, LSB at byte 3, upper nibble in byte 2).
            var raw = new Dictionary<string, double>();
            byte[] payload = { 0x00, 0x5A, 0x0B, 0xCD, 0, 0, 0, 0 };
            for (int i = 0; i < 8; i++)
            {
                // The raw byte variables are numbered from 1, so payload[0] feeds RAW_Byte_1 and
                // payload[3] feeds RAW_Byte_4.
                raw[Db + "/UDDB/RT_PlaceHolder/RX/RAW_Byte_" + (i + 1)] = payload[i];
            }
            Assert.Equal(0x5A, Evaluate(vd.Variables[Path("Msg1", "RX/CV_S1")], raw));
            Assert.Equal(0xBCD, Evaluate(vd.Variables[Path("Msg1", "RX/CV_S2")], raw));
            // A formula is named "BNV_Formula__" plus its variable's path with each "/" turned
            // into "__", e.g. "BNV_Formula__Platform__CAN__DB1__UDDB__Msg1__RX__CV_S2".
            Assert.NotNull(vd.Formulas["BNV_Formula__" + Path("Msg1", "RX/CV_S2").Replace("/", "__")]);

            // Every trace path written into the message names a generated variable.
            foreach (var variable in msg1.Rx.All.Concat(msg1.Tx.All).Concat(msg1.Signals.SelectMany(s => new[] { s.SignalRx.Constant, s.SignalTx.Constant })))
            {
                // The trace path is passed as the assertion message, so a failure names the
                // variable that was not generated.
                Assert.True(vd.Variables[variable.TrcPath] != null, variable.TrcPath);
            }

            // A second add of the same message is reported as false.
            Assert.False(service.AddMessage(msg1));

            // A slot's TX APPLIDX is how the tests see occupancy: 1.0 while a message holds the
            // slot, 0.0 once it is released.
            string applIdx1 = Db + "/RT/FreeRawMessages/RTFreeID1/TX/APPLIDX";
            string applIdx2 = Db + "/RT/FreeRawMessages/RTFreeID2/TX/APPLIDX";
            // msg1 takes the first free slot, RTFreeID1, and its TX value variable VP_S1 joins the
            // measurement signal list.
            Assert.True(service.ActivateMessage(msg1));
            Assert.Equal(1.0, values.GetValue(applIdx1));
            Assert.Contains(signalList.Signals, s => s.Name == Path("Msg1", "TX/VP_S1"));

            var msg2 = Message("Msg2", new FakeSignal { Name = "T1", Length = 8 });
            service.AddMessage(msg2);
            // Slot 1 is still held by msg1, so msg2 gets RTFreeID2.
            Assert.True(service.ActivateMessage(msg2));
            Assert.Equal(1.0, values.GetValue(applIdx2));

            Assert.True(service.DeActivateMessage(msg1));
            Assert.Equal(0.0, values.GetValue(applIdx1));

            // A slot whose reset cannot be written is reported.
            values.RemoveVariable(Db + "/RT/FreeRawMessages/RTFreeID2/TX/Kickout");
            // With RTFreeID2's Kickout removed from the value store, releasing msg2's slot cannot
            // complete, and DeActivateMessage returns false instead of throwing.
            Assert.False(service.DeActivateMessage(msg2));

            Assert.True(service.RemoveMessage(msg1));
            Assert.Null(vd.RootNode.SubGroups["Platform"].SubGroups["CAN"].SubGroups["DB1"].SubGroups["UDDB"].SubGroups["Msg1"]);
            Assert.Null(vd.Variables[Path("Msg1", "RX/CV_S1")]);
            // Removal takes away the message's group, its variables and its formulas together.
            Assert.Null(vd.Formulas["BNV_Formula__" + Path("Msg1", "RX/CV_S2").Replace("/", "__")]);
        }

        [Fact]
        public void ExperimentValueChangesReachTheMessage()
        {
            service.AddUDBB(uddb);
            string idPath = Path("Msg1", "TX/VP_ID");
            // Seeded before the add so the TX VP_ID variable already exists in the value store
            // when the service writes the message ID into it.
            values.SetValue(idPath, 0.0);
            var msg1 = Message("Msg1", new FakeSignal { Name = "S1", Length = 8 });
            msg1.ID = 0x123;

            service.AddMessage(msg1);
            Assert.Equal(0x123, Convert.ToInt32(values.GetValue(idPath)));

            // A write to the value store goes back into the message object, so the service follows
            // value changes of VP_ID while the message is added.
            values.SetValue(idPath, 0x321);
            Assert.Equal(0x321, msg1.ID);

            // A failed second add leaves no live wrapper once the message is removed.
            Assert.False(service.AddMessage(msg1));
            Assert.True(service.RemoveMessage(msg1));
            // Once the message is removed, writes no longer reach it and its ID stays at 0x321,
            // even after the second AddMessage returned false.
            values.SetValue(idPath, 0x111);
            Assert.Equal(0x321, msg1.ID);
        }

        [Fact]
        public void FloatSignalIsSentWithItsFraction()
        {
            service.AddUDBB(uddb);
            service.AddMessage(Message("Msg3", new FakeSignal { Name = "F", Length = 32, DataType = 2 }));

            // Only the TX value variable VP_F is bound, at 1.5; CV_64_F is the encoded word built
            // from it.
            var encoded = Evaluate(vd.Variables[Path("Msg3", "TX/CV_64_F")], new Dictionary<string, double> { [Path("Msg3", "TX/VP_F")] = 1.5 });

            // 1.5 as a single-precision float has the bit pattern 0x3FC00000, which the encoded
            // value must equal when read as an unsigned 32-bit integer.
            Assert.Equal(BitConverter.ToUInt32(BitConverter.GetBytes(1.5f), 0), (uint)encoded);
        }

        [Fact]
        public void MessageWithOnlyItsModeSignalIsAdded()
        {
            service.AddUDBB(uddb);
            var mode = new FakeSignal { Name = "M", Length = 4, IsModeManager = true };
            var msg = Message("Msg4", mode);
            msg.ModeSignal = mode;

            Assert.True(service.AddMessage(msg));
            // With only the mode signal present, the merged TX word is just the mode value: VP_M =
            // 5 gives CV_Merged = 5.
            Assert.Equal(5, Evaluate(vd.Variables[Path("Msg4", "TX/CV_Merged")], new Dictionary<string, double> { [Path("Msg4", "TX/VP_M")] = 5 }));
        }

        [Fact]
        public void ModeDependentMotorolaSignalIsDecodedInItsMode()
        {
            service.AddUDBB(uddb);
            var mode = new FakeSignal { Name = "M", Length = 4, IsModeManager = true };
            var msg = Message("Msg5", mode, new FakeSignal { Name = "S2", SignalStartBit = 24, Length = 12, ByteLayout = 2, ModeDependent = true, ModeIndex = 1 });
            msg.ModeSignal = mode;

            Assert.True(service.AddMessage(msg));
            // Byte 0 = 0x01 puts 1 in the low bits, where M (start bit 0, length 4) sits, matching
            // S2's ModeIndex 1; bytes 2 and 3 carry 0x0B and 0xCD, as in the earlier Motorola
            // case.
            byte[] payload = { 0x01, 0x00, 0x0B, 0xCD, 0, 0, 0, 0 };
            var raw = Enumerable.Range(0, 8).ToDictionary(i => Db + "/UDDB/RT_PlaceHolder/RX/RAW_Byte_" + (i + 1), i => (double)payload[i]);
            Assert.Equal(0xBCD, Evaluate(vd.Variables[Path("Msg5", "RX/CV_S2")], raw));
        }

        /// <summary>
        /// Plays the host's calculated-variable engine: a virtual variable's formula is evaluated
        /// with each input signal bound to the value of the variable it points at; scalars take
        /// their value from the given table (by unique name).
        /// </summary>
        private static double Evaluate(IVDVariable variable, Dictionary<string, double> scalars)
        {
            // Leaves of the recursion: a non-calculated variable takes its value from the table by
            // unique name, and a missing entry throws KeyNotFoundException.
            if (!(variable is IVDVirtualVariable cv))
            {
                return scalars[variable.UniqueName];
            }
            // Each input signal is bound by name to the recursively evaluated variable it points
            // at, so chains of calculated variables resolve down to scalars; values are boxed
            // because the evaluator takes an object map.
            var env = cv.InputSignals.ToDictionary(s => s.Name, s => (object)Evaluate((IVDVariable)s.Value, scalars));
            // The formula text runs against that environment, and the result is converted to
            // double for comparison.
            return Convert.ToDouble(new FormulaEvaluator(cv.Formula.Formula, env).Run());
        }

        /// <summary>
        /// One object serves as bus configuration, processor, platform access, platform object and
        /// device. The platform events ignore subscribers, GetPlatforms returns only itself for any
        /// scope, and GetPlatform matches the name exactly and otherwise returns null.
        /// </summary>
        private sealed class FakePlatform : IBnBusConfiguration, IBnProcessor, IExperimentPlatformAccess, IPlatformObject, _Device
        {
            event EventHandler<ExperimentPlatformAccessEventArgs> IExperimentPlatformAccess.PlatformAdded { add { } remove { } }
            string IPlatformObject.PoDisplayName => default;
            event EventHandler<ExperimentPlatformAccessEventArgs> IExperimentPlatformAccess.PlatformRemoving { add { } remove { } }
            torneTec.BusNavigator.Internal.SystemType IBnBusConfiguration.SystemType => default;
            public string PlatformName { get; set; }
            public object Parent => null;
            public IVDVariableDescription Device { get; set; }
            public string PoExperimentName => PlatformName;
            public PfmPlatformType ProvidedPlatformType => PfmPlatformType.BusTools4dbcEsy;
            public object PoInternalInterfaces => this;
            public object VariableDescription => Device;
            public IEnumerable<IPlatformObject> GetPlatforms(ExperimentPlatformAccessScope scope) => new[] { this };
            public IPlatformObject GetPlatform(string platformName) => platformName == PlatformName ? this : null;
        }

        private sealed class BnVariable : IBnVariable
        {
            public string TrcPath { get; set; }
            public string Type { get; set; }
        }

        /// <summary>
        /// Each info class holds fresh BnVariable objects into which the service writes TrcPath and
        /// Type; the test checks them all after AddMessage.
        /// </summary>
        private sealed class SignalInfo : IBnPhysicalSignalVariableInfo
        {
            public IBnVariable Constant { get; } = new BnVariable();
        }

        private sealed class RxInfo : IBnMessageRXVariableInfo
        {
            public IBnVariable StdID { get; } = new BnVariable();
            public IBnVariable IDFormat { get; } = new BnVariable();
            public IBnVariable MsgLen { get; } = new BnVariable();
            public IBnVariable Time { get; } = new BnVariable();
            public IBnVariable DeltaTime { get; } = new BnVariable();
            public IBnVariable CEn { get; } = new BnVariable();
            public IBnVariable[] RawBytes { get; } = Enumerable.Range(0, 8).Select(i => (IBnVariable)new BnVariable()).ToArray();
            /// <summary>
            /// Six named variables plus eight raw bytes, 14 in all, in the order the trace path
            /// check walks them.
            /// </summary>
            public IEnumerable<IBnVariable> All => new[] { StdID, IDFormat, MsgLen, Time, DeltaTime, CEn }.Concat(RawBytes);
        }

        private sealed class TxInfo : IBnMessageTXVariableInfo
        {
            public IBnVariable ID { get; } = new BnVariable();
            public IBnVariable IDFormat { get; } = new BnVariable();
            public IBnVariable MsgLen { get; } = new BnVariable();
            public IBnVariable CycleTime { get; } = new BnVariable();
            public IBnVariable Delay { get; } = new BnVariable();
            public IBnVariable Kout { get; } = new BnVariable();
            public IBnVariable Cyclic { get; } = new BnVariable();
            public IBnVariable En { get; } = new BnVariable();
            public IBnVariable Switch { get; } = new BnVariable();
            public IBnVariable CEn { get; } = new BnVariable();
            public IBnVariable[] RawBytes { get; } = Enumerable.Range(0, 8).Select(i => (IBnVariable)new BnVariable()).ToArray();
            /// <summary>
            /// Ten named variables plus eight raw bytes, 18 in all.
            /// </summary>
            public IEnumerable<IBnVariable> All => new[] { ID, IDFormat, MsgLen, CycleTime, Delay, Kout, Cyclic, En, Switch, CEn }.Concat(RawBytes);
        }

        /// <summary>
        /// Offset and Factor are fixed at 0 and 1, so each signal's physical value equals its raw
        /// value, and the expected numbers in these tests are raw bit values.
        /// </summary>
        private sealed class FakeSignal : IBnCANPhysicalSignal
        {
            public string Name { get; set; }
            public object Parent { get; set; }
            public int SignalStartBit { get; set; }
            public int Length { get; set; }
            public double Offset => 0;
            public string Unit => "";
            public int DataType { get; set; }
            public int ByteLayout { get; set; }
            public double Factor => 1;
            public bool IsModeManager { get; set; }
            public bool ModeDependent { get; set; }
            public int ModeIndex { get; set; }
            public double IniVal { get; set; }
            public SignalInfo SignalRx { get; } = new SignalInfo();
            public SignalInfo SignalTx { get; } = new SignalInfo();
            public object RXVariableInfo => SignalRx;
            public object TXVariableInfo => SignalTx;
        }

        private sealed class SignalCollection : List<FakeSignal>, IBnPhysicalSignalCollection
        {
        }

        private sealed class FakeMessage : IBnCANMessage
        {
            torneTec.BusNavigator.BusMessageType IBnMessage.MessageType => default;
            public string Name { get; set; }
            public object Parent { get; set; }
            public int ID { get; set; }
            /// <summary>
            /// Defaults to eight bytes, the same count as the raw byte variables in the RX and TX
            /// info.
            /// </summary>
            public int Length { get; set; } = 8;
            public SignalCollection Signals { get; } = new SignalCollection();
            public IBnPhysicalSignalCollection PhysicalSignals => Signals;
            public IBnCANPhysicalSignal ModeSignal { get; set; }
            public string MsgStartValue { get; set; } = "";
            public bool MessageRawSwitch { get; set; }
            public MessageFormat MessageFormat { get; set; }
            public bool MessageEnable { get; set; }
            public bool Cyclic { get; set; }
            public double CycleT { get; set; }
            public RxInfo Rx { get; } = new RxInfo();
            public TxInfo Tx { get; } = new TxInfo();
            public IBnMessageRXVariableInfo RXVariableInfo => Rx;
            public IBnMessageTXVariableInfo TXVariableInfo => Tx;
        }
    }
}
