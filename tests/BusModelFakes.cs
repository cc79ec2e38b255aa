/*
 * Hand-built fakes of the bus data model's interfaces, plus a Model fixture. Model starts an
 * AdapterHost, fetches the configuration, unique-identifier and bus-access services from the
 * static provider, and builds one CAN tree. Each object keeps its parent in Parent, and each owner
 * creates its typed collections with itself as their parent. So once items are added to those
 * collections, the tree can be walked both up and down. Explicitly implemented members give
 * default values, and Configuration's two version queries throw. Dispose the Model to dispose its
 * host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BusNavigatorConfigurationAdapter.Tests;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.Can;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.Services.ConfigurationService;
using torneTec.BusNavigator.Services.UniqueObjectIdentifierService;
using torneTec.Common.Help;
using torneTec.Common.VariableAccessLib;
using torneTec.GlobalStateManagerInternalLib5;

namespace Tests.BusModel
{
    // A small hand-made bus data model: configuration / processor / CAN hardware / controller /
    // matrix / message / signal, as the host's model would hand it to the adapter.
    public class Obj : IBnObject, IBnNamedObject
    {
        /// <summary>
        /// Set by whoever creates the object; nothing here keeps it in step with the collections
        /// the object is added to.
        /// </summary>
        public object Parent { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Both an Obj with a parent and an enumerable over Items; tests add to and remove from Items
    /// directly through the concrete type.
    /// </summary>
    public class Coll<T> : Obj, IEnumerable<T>
    {
        public List<T> Items { get; } = new List<T>();
        public Coll(object parent) { Parent = parent; }
        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => Items.GetEnumerator();
    }

    public class Filters : Coll<IMonitoringFilter>, IMonitoringFilters { public Filters(object p) : base(p) { } }
    public class Loggings : Coll<ILogging>, ILoggings { public Loggings(object p) : base(p) { } }
    /// <summary>
    /// Only Monitors has Remove, which returns whether the item was in Items.
    /// </summary>
    public class Monitors : Coll<IMonitor>, IMonitors { public Monitors(object p) : base(p) { } public bool Remove(IMonitor m) => Items.Remove(m); }
    public class Replays : Coll<IReplay>, IReplays { public Replays(object p) : base(p) { } }
    public class Processors : Coll<IProcessor>, IProcessors { public Processors(object p) : base(p) { } }
    public class Hardwares : Coll<IHardware>, IHardwares { public Hardwares(object p) : base(p) { } }
    public class Controllers : Coll<IController>, IControllers { public Controllers(object p) : base(p) { } }
    public class Gateways : Coll<IBaseGateway>, torneTec.BusNavigator.Data.Model.UserObjects.Interfaces.IGateways { public Gateways(object p) : base(p) { } }
    public class Matrices : Coll<ICommunicationMatrix>, ICommunicationMatrices { public Matrices(object p) : base(p) { } }
    public class Nodes : Coll<INetworkNode>, INetworkNodes { public Nodes(object p) : base(p) { } }
    public class Messages : Coll<IMessage>, IMessages { public Messages(object p) : base(p) { } }
    public class Signals : Coll<IPhysicalSignal>, IPhysicalSignals { public Signals(object p) : base(p) { } }

    public class Configuration : Obj, IBusConfiguration, IBusConfigurationBase, IBusConfigurationInternal
    {
        string IBusConfiguration.PlatformName => default;
        string IBusConfigurationInternal.SystemName => default;
        bool IBusConfigurationInternal.IsOnline => default;
        bool IBusConfigurationBase.Modified { get; set; }
        /// <summary>
        /// Calling either version query throws NotSupportedException.
        /// </summary>
        bool IBusConfiguration.GetRTICANMMVersion(out int major, out int minor, out int patch, out int build) { major = default; minor = default; patch = default; build = default; throw new System.NotSupportedException(); }
        bool IBusConfiguration.GetRTILINMMVersion(out int major, out int minor, out int patch, out int build) { major = default; minor = default; patch = default; build = default; throw new System.NotSupportedException(); }
        object IBusConfiguration.Platform => default;
        torneTec.BusNavigator.Business.Enums.SystemType IBusConfiguration.SystemType => default;
        /// <summary>
        /// Each collection gets this configuration as its Parent, the same pattern every owner
        /// below follows.
        /// </summary>
        public Configuration() { Filters = new Filters(this); Loggings = new Loggings(this); Monitors = new Monitors(this); Processors = new Processors(this); }
        public string ID { get; set; }
        public IMonitoringFilters Filters { get; }
        public ILoggings Loggings { get; }
        public IMonitors Monitors { get; }
        public IProcessors Processors { get; }
        public IObjectModelEventSupport ObjectModelEvents { get; } = new ObjectModelEventSupport();
    }

    public class Processor : Obj, IProcessor
    {
        string IProcessor.PlatformDisplayName => default;
        string IProcessor.PlatformName => default;
        int IProcessor.ServiceId => default;
        public Processor() { Hardwares = new Hardwares(this); }
        public string ID { get; set; }
        public IHardwares Hardwares { get; }
    }

    public class Hardware : Obj, IHardware
    {
        IBlocksetVersion IHardware.BlocksetVersion => default;
        public Hardware() { Controllers = new Controllers(this); Filters = new Filters(this); Monitors = new Monitors(this); Loggings = new Loggings(this); Gateways = new Gateways(this); }
        /// <summary>
        /// The bus type lives on the hardware; a controller's IController.BusType always gives
        /// default.
        /// </summary>
        public BusType BusType { get; set; }
        public IControllers Controllers { get; }
        public IMonitoringFilters Filters { get; }
        public IMonitors Monitors { get; }
        public ILoggings Loggings { get; }
        public IBaseGateways Gateways { get; }
    }

    public class Controller : Obj, IController
    {
        BusType IController.BusType => default;
        public Controller() { CommunicationMatrices = new Matrices(this); Filters = new Filters(this); Loggings = new Loggings(this); Monitors = new Monitors(this); Replays = new Replays(this); }
        public string Identifier { get; set; }
        public ICommunicationMatrices CommunicationMatrices { get; }
        public IMonitoringFilters Filters { get; }
        public ILoggings Loggings { get; }
        public IMonitors Monitors { get; }
        public IReplays Replays { get; }
    }

    /// <summary>
    /// The only fake implementing IBnUniqueIdentifier, which is why BusAccessTests advises its
    /// unique identifier on the matrix.
    /// </summary>
    public class Matrix : Obj, ICommunicationMatrix, ICommunicationMatrixInternal, IBnUniqueIdentifier
    {
        string ICommunicationMatrixInternal.TRCPrefixGlobalPath => default;
        public string UniqueObjectIdentifier { get; set; }
        public Matrix() { BusMessages = new Messages(this); NetworkNodes = new Nodes(this); }
        /// <summary>
        /// DatabaseID 7 is what BusAccessTests expects as the matrix's node key "7".
        /// </summary>
        public int DatabaseID { get; set; }
        public bool Active { get; set; }
        public IMessages BusMessages { get; }
        public INetworkNodes NetworkNodes { get; }
        /// <summary>
        /// The file name appears in brackets after the name in the short-name column, as in "Body
        /// [body.dbc]".
        /// </summary>
        public string SourceDBCFile { get; set; }
    }

    public class CanMessage : Obj, IMessage, ICanMessage
    {
        public CanMessage() { PhysicalSignals = new Signals(this); SubPDUs = new Messages(this); }
        /// <summary>
        /// ID 0x123 is 291, the number in the message's node key "(291, Msg1, None)".
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// A new message starts configured and with the CAN protocol type.
        /// </summary>
        public bool Configured { get; set; } = true;
        public Direction Direction { get; set; }
        public MessageType MessageType { get; set; }
        public ProtocolType ProtocolType { get; set; } = ProtocolType.CAN;
        public MessageFormat MessageFormat { get; set; }
        public IPhysicalSignals PhysicalSignals { get; }
        public IMessages SubPDUs { get; }
    }

    public class Signal : Obj, IPhysicalSignal
    {
        public IDecodingInfo DecodingInfo { get; set; }
        public bool ModeDependent { get; set; }
        public IRxVariableInfo RxVariableInfo { get; set; }
    }

    public class Filter : Obj, IMonitoringFilter
    {
        ProtocolType IMonitoringFilter.ProtocolType => default;
        /// <summary>
        /// Each read returns a new empty array.
        /// </summary>
        IEnumerable<IEthernetFilterCondition> IMonitoringFilter.EthernetFilterConditions => new IEthernetFilterCondition[0];
        public Filter() { Loggings = new Loggings(this); Monitors = new Monitors(this); Replays = new Replays(this); }
        public ILoggings Loggings { get; }
        public IMonitors Monitors { get; }
        public IReplays Replays { get; }
    }

    public class Logging : Obj, ILogging
    {
        public ProtocolType ProtocolType { get; set; }
        public bool Enabled { get; set; }
        public bool IsLoggingRunning { get; set; }
        public IHostLoggingOptions HostLoggingOptions { get; set; }
    }

    /// <summary>
    /// A signal that also implements IBmPhysicalSignal; AddSignal hands it back with this type.
    /// </summary>
    public class BmSignal : Signal, IBmPhysicalSignal
    {
    }

    /// <summary>
    /// The host's part, once per test: the adapter started as the host starts it, and one CAN configuration
    /// "Cfg1" with a message "Msg1" (0x123) carrying a signal "Sig1", registered with the adapter's configuration
    /// service as the bus manager wrapper registers the configuration of a platform that joins.
    /// </summary>
    public sealed class Model : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the host exists when the services
        /// are fetched.
        /// </summary>
        private readonly AdapterHost host = new AdapterHost();
        public IConfigurationService Registry;
        public IUniqueObjectIdentifierService Identifiers;
        public IBusAccessManager Manager;
        public Configuration Config;
        public Hardware Hardware;
        public Controller Controller;
        public Matrix Matrix;
        public CanMessage Message;
        public Signal Signal;

        public VaVariableAccessManager Variables => host.Variables;

        public Model()
        {
            Registry = BusNavigatorServiceProvider.GetService<IConfigurationService>();
            Identifiers = BusNavigatorServiceProvider.GetService<IUniqueObjectIdentifierService>();
            Manager = BusNavigatorServiceProvider.GetService<IBusAccessManager>();

            // Each item gets its Parent and is also added to its parent's collection, so the tree
            // works in both directions.
            Config = new Configuration { ID = "Cfg1", Name = "Cfg1" };
            var processor = new Processor { ID = "P1", Name = "P1", Parent = Config };
            ((Processors)Config.Processors).Items.Add(processor);
            Hardware = new Hardware { BusType = BusType.CAN, Name = "HW", Parent = processor };
            ((Hardwares)processor.Hardwares).Items.Add(Hardware);
            Controller = new Controller { Identifier = "Ctrl1", Name = "Ctrl1", Parent = Hardware };
            ((Controllers)Hardware.Controllers).Items.Add(Controller);
            Matrix = new Matrix { DatabaseID = 7, Name = "Body", SourceDBCFile = "body.dbc", Parent = Controller };
            ((Matrices)Controller.CommunicationMatrices).Items.Add(Matrix);
            // CAN11 is the format under which BusAccessTests expects the format string 0x{0:X3};
            // switching to CAN29 gives 0x{0:X8}.
            Message = new CanMessage { ID = 0x123, Name = "Msg1", MessageFormat = MessageFormat.CAN11, Parent = Matrix };
            ((Messages)Matrix.BusMessages).Items.Add(Message);
            Signal = AddSignal(new Signal { Name = "Sig1" });
            // Registered only after the whole tree below it has been built.
            Registry.AddBusConfiguration(Config);
        }

        /// <summary>
        /// Generic so the caller gets back the subtype it passed in. The signal is appended to the
        /// message's signals, which is how a replacement under the same name is added in
        /// BusAccessTests.
        /// </summary>
        public T AddSignal<T>(T signal) where T : Signal
        {
            signal.Parent = Message;
            ((Signals)Message.PhysicalSignals).Items.Add(signal);
            return signal;
        }

        /// <summary>
        /// Disposing the host ends the adapter for this test, so every test wraps Model in a using
        /// block.
        /// </summary>
        public void Dispose() => host.Dispose();
    }
}
