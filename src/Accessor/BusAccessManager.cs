/*
 * Maps bus-configuration objects to serialized identifier strings and back, hands out cached item
 * accessors for them, and moves accessor lists to and from clipboard data objects. An object that
 * carries its own unique object identifier is serialized as a global identifier; any other object
 * is serialized as a key path from its nearest identified ancestor, or from the navigator root if
 * it has none. SearchItem reverses this by looking up the identified object and walking the
 * remaining keys. The constructor subscribes to configuration and identifier events, and their
 * handlers keep the identifier table and the per-configuration accessor caches up to date. Static
 * Search helpers resolve model objects from a key/value mapping by walking down from the bus
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Accessor;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor.Properties;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.FlexRay;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.Services.ConfigurationService;
using torneTec.BusNavigator.Services.UniqueObjectIdentifierService;

using torneTec.Common.VariableAccessLib;
using torneTec.ToolAutomation.ControlDeskNG.Internal;

using IBusNavigator = torneTec.BusNavigator.Data.Model.Configuration.Interfaces.IBusNavigator;
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
	/// <summary>
	/// Central lookup object shared with the key, parent, children, enum and facade visitors, which
	/// each receive this instance in the constructor.
	/// </summary>
	public class BusAccessManager : IBusAccessManager, IBusAccessManagerInternal
	{
		/// <summary>
		/// Tells how a SerialInfo identifier is resolved: Global looks it up in
		/// globalIdentifiedObjects, Path walks slash-separated keys from the root node.
		/// </summary>
		internal enum IdentifierType
		{
			Global,
			Path
		}
		/// <summary>
		/// Navigator passed to the constructor; Path lookups and RootNode start from it.
		/// </summary>
		private readonly IBusNavigator root;
		/// <summary>
		/// A null object yields the automation root itself. Any other object is cast to dynamic so
		/// the Visit overload matching its runtime type is chosen when the call runs.
		/// </summary>
		public object CreateAutomationFacade(IBnObject busNavigatorObject)
		{
			if (busNavigatorObject == null)
			{
				return automationRoot;
			}
			return automationFacadeGenerator.Visit((dynamic)busNavigatorObject);
		}

		/// <summary>
		/// Returns null when no object with this identifier has been advised, or after it has been
		/// unadvised.
		/// </summary>
		private object GetObjectForGlobalIdentifier(SerialInfo info)
		{
			if (globalIdentifiedObjects.TryGetValue(info, out var value))
			{
				return value;
			}
			return null;
		}

		IBusNavigator IBusAccessManagerInternal.BusNavigator => root;

		IBnVisitor<string, int> IBusAccessManagerInternal.KeyGenerator => keyGenerator;

		IBnVisitor<object, int> IBusAccessManagerInternal.ParentGenerator => parentGenerator;

		IBnVisitor<IEnumerable<object>, int> IBusAccessManagerInternal.ChildrenGenerator => childrenGenerator;

		IBnVisitor<ObjectType, int> IBusAccessManagerInternal.EnumGenerator => enumGenerator;

		/// <summary>
		/// Doubles every backslash and returns input without backslashes unchanged, with no
		/// allocation. Example: a\b becomes a\\b. The builder is only created at the first
		/// backslash, and the prefix before it is copied in one piece.
		/// </summary>
		private static string Escape(string input)
		{
			int startIndex;
			for (startIndex = 0; startIndex < input.Length; startIndex++)
			{
				if (input[startIndex] == '\\')
				{
					System.Text.StringBuilder builder = new System.Text.StringBuilder();
					char c = input[startIndex];
					builder.Append(input, 0, startIndex);
					do
					{
						builder.Append('\\');
						switch (c)
						{
						case '\n':
							c = 'n';
							break;
						case '\r':
							c = 'r';
							break;
						case '\t':
							c = 't';
							break;
						case '\f':
							c = 'f';
							break;
						}
						builder.Append(c);
						int i;
						// Scans ahead to the next backslash; when none is left, i ends at
						// input.Length.
						for (i = startIndex + 1; i < input.Length; i++)
						{
							c = input[i];
							if (c == '\\')
							{
								break;
							}
						}
						// Copies the plain run between the current backslash and the next one, or
						// the end of the string.
						builder.Append(input, startIndex + 1, i - (startIndex + 1));
						// Moving to the next backslash or to the end; reaching input.Length ends
						// the do loop.
						startIndex = i;
					}
					while (startIndex < input.Length);
					return builder.ToString();
				}
			}
			return input;
		}

		private string EscapeKey(string key)
		{
			return Escape(key).Replace("/", "\\u002F");
		}

		/// <summary>
		/// Filled by OnUniqueObjectIdentifierAdvised and emptied by
		/// OnUniqueObjectIdentifierUnadvised; its keys are Global SerialInfo values built from the
		/// object's identifier.
		/// </summary>
		private IDictionary<SerialInfo, object> globalIdentifiedObjects = new Dictionary<SerialInfo, object>();
		/// <summary>
		/// One accessor cache per configuration, keyed by SerialInfo. An entry is created in
		/// OnConfigurationAdded and dropped in OnConfigurationRemoved, and GetOrCreateAccessor
		/// fails for objects whose configuration has no entry.
		/// </summary>
		private readonly IDictionary<IBusConfiguration, IDictionary<SerialInfo, ItemAccessor>> configurationMap =
			new Dictionary<IBusConfiguration, IDictionary<SerialInfo, ItemAccessor>>();
		/// <summary>
		/// Filled in the constructor. IconName has no entry here because GetPropertyGetter handles
		/// it separately.
		/// </summary>
		private readonly IDictionary<Property, IBnVisitor<IComparable>> propertyGetters =
			new Dictionary<Property, IBnVisitor<IComparable>>();
		/// <summary>
		/// Produces the escaped key of an object; used for building path strings.
		/// </summary>
		private readonly IBnVisitor<string, int> keyGenerator;
		private readonly ParentGenerator parentGenerator;
		private readonly ChildrenGenerator childrenGenerator;
		private readonly EnumGenerator enumGenerator;
		/// <summary>
		/// Receives the object-model events of every configuration that is currently added.
		/// </summary>
		private ObjectModelEventSupport eventSupport;
		private static readonly IDictionary<AccessorType, Type> legacySupportedSerializizationInfoTypeMap =
			new Dictionary<AccessorType, Type>
			{
				{AccessorType.Message, typeof(IMessage)},
				{AccessorType.CommunicationMatrix, typeof(IPhysicalSignal)},
				{AccessorType.Gateway, typeof(IGateway)},
				{AccessorType.Signal, typeof(IPhysicalSignal)},
				{AccessorType.Controller, typeof(IController)},
				{AccessorType.System, typeof(IBusConfiguration)},
				{AccessorType.Hardware, typeof(IHardware)},
				{AccessorType.Filter, typeof(IMonitoringFilter)}
			};
		/// <summary>
		/// Returned by CreateAutomationFacade for a null object.
		/// </summary>
		private BnBusNavigator automationRoot;

		/// <summary>
		/// Set once the automation root exists, which is built after this manager because it needs it.
		/// </summary>
		internal BnBusNavigator AutomationRoot { set => automationRoot = value; }
		/// <summary>
		/// Visitor that builds automation facade objects; used by CreateAutomationFacade.
		/// </summary>
		private AutomationFacadeGenerator automationFacadeGenerator;

		/// <summary>
		/// Builds the visitors before subscribing to any event, so the handlers can already compute
		/// serialization info when they fire. Configurations get an accessor cache only through the
		/// ConfigurationAdded handler subscribed at the end.
		/// </summary>
		public BusAccessManager(IBusNavigator navigator, BnBusNavigator automationRoot)
		{
			BusNavigatorServiceProvider busNavigatorServiceProvider = new BusNavigatorServiceProvider();
			// Registers this instance as the IBusAccessManager service.
			busNavigatorServiceProvider.TryAddService(this, typeof(IBusAccessManager));
			root = navigator;
			this.automationRoot = automationRoot;
			// The raw KeyGenerator result is wrapped with a non-null predicate and then passed
			// through EscapeKey, so keys arrive escaped before they are joined with "/".
			keyGenerator = new Converter<string, int>(EscapeKey, new Checker<string, int>((string x) => x != null, new KeyGenerator(this)));
			parentGenerator = new ParentGenerator(this);
			childrenGenerator = new ChildrenGenerator(this);
			enumGenerator = new EnumGenerator(this);
			automationFacadeGenerator = new AutomationFacadeGenerator(this);
			// Only the short name and identifier getters take this manager; the other getters are
			// created without it.
			propertyGetters.Add(Property.ShortName, new ShortNamePropertyGetter(this));
			propertyGetters.Add(Property.Identifier, new IdentifierPropertyGetter(this));
			propertyGetters.Add(Property.CanMessageFormat, new CanMessageFormatPropertyGetter());
			propertyGetters.Add(Property.Unit, new UnitPropertyGetter());
			propertyGetters.Add(Property.Direction, new DirectionPropertyGetter());
			propertyGetters.Add(Property.FlexRayChannel, new FlexRayChannelIdentifierPropertyGetter());
			propertyGetters.Add(Property.FlexRayBaseCycle, new FlexRayBaseCyclePropertyGetter());
			propertyGetters.Add(Property.FlexRayCycleRepetition, new FlexRayCycleRepetitionPropertyGetter());
			propertyGetters.Add(Property.FlexRaySlotId, new FleyRaySlotIdPropertyGetter());
			eventSupport = new ObjectModelEventSupport();
			// Both services are read from the static provider; the event subscriptions below
			// depend on them being registered.
			IConfigurationService configurationService = BusNavigatorServiceProvider.GetService<IConfigurationService>();
			IUniqueObjectIdentifierService identifierService = BusNavigatorServiceProvider.GetService<IUniqueObjectIdentifierService>();
			configurationService.Root.Configurations.ConfigurationAdded += OnConfigurationAdded;
			configurationService.Root.Configurations.ConfigurationRemoved += OnConfigurationRemoved;
			identifierService.UniqueObjectIdentifierAdvised += OnUniqueObjectIdentifierAdvised;
			identifierService.UniqueObjectIdentifierUnadvised += OnUniqueObjectIdentifierUnadvised;
		}

		public IObjectModelEventSupport EventSupport => eventSupport;

		/// <summary>
		/// Rebuilds the same Global SerialInfo from the object's identifier so the matching table
		/// entry is removed. Removing a key that is not present does nothing.
		/// </summary>
		private void OnUniqueObjectIdentifierUnadvised(object sender, UniqueObjectIdentifierEventHandlerArgs args)
		{
			SerialInfo serializationInfoInternal = ((IBusAccessManagerInternal)this).GetSerializationInfoInternal(args.AffectedObject);
			globalIdentifiedObjects.Remove(serializationInfoInternal);
		}

		/// <summary>
		/// The indexer assignment overwrites an existing entry with the same identifier instead of
		/// throwing.
		/// </summary>
		private void OnUniqueObjectIdentifierAdvised(object sender, UniqueObjectIdentifierEventHandlerArgs args)
		{
			SerialInfo serializationInfoInternal = ((IBusAccessManagerInternal)this).GetSerializationInfoInternal(args.AffectedObject);
			globalIdentifiedObjects[serializationInfoInternal] = args.AffectedObject;
		}

		/// <summary>
		/// Every cached accessor of the configuration is told that its item changed before the
		/// cache is dropped, so holders can react to their target going away. The handlers are then
		/// detached so events of the removed configuration stop reaching eventSupport. The indexer
		/// throws if the configuration was never added.
		/// </summary>
		private void OnConfigurationRemoved(object sender, ConfigurationEventHandlerArgs args)
		{
			IBusConfiguration configuration = args.Configuration;
			foreach (ItemAccessor value in configurationMap[configuration].Values)
			{
				value.OnItemChanged(EventArgs.Empty);
			}
			configurationMap.Remove(configuration);
			((IBusConfigurationInternal)(object)configuration).ObjectModelEvents.ObjectAdded -= eventSupport.OnObjectAdded;
			((IBusConfigurationInternal)(object)configuration).ObjectModelEvents.ObjectDeleted -= eventSupport.OnObjectDeleted;
			((IBusConfigurationInternal)(object)configuration).ObjectModelEvents.ObjectPropertyChanged -= eventSupport.OnObjectPropertyChanged;
			((IBusConfigurationInternal)(object)configuration).ObjectModelEvents.ObjectStructureChanged -= eventSupport.OnObjectStructureChanged;
		}

		/// <summary>
		/// Dictionary.Add throws if the same configuration is added twice. Attaching the four
		/// handlers forwards this configuration's object-model events to eventSupport.
		/// </summary>
		private void OnConfigurationAdded(object sender, ConfigurationEventHandlerArgs args)
		{
			configurationMap.Add(args.Configuration, new Dictionary<SerialInfo, ItemAccessor>());
			((IBusConfigurationInternal)(object)args.Configuration).ObjectModelEvents.ObjectAdded += eventSupport.OnObjectAdded;
			((IBusConfigurationInternal)(object)args.Configuration).ObjectModelEvents.ObjectDeleted += eventSupport.OnObjectDeleted;
			((IBusConfigurationInternal)(object)args.Configuration).ObjectModelEvents.ObjectPropertyChanged += eventSupport.OnObjectPropertyChanged;
			((IBusConfigurationInternal)(object)args.Configuration).ObjectModelEvents.ObjectStructureChanged += eventSupport.OnObjectStructureChanged;
		}

		/// <summary>
		/// Finds the containing message first, then its signals whose name matches SignalName. For
		/// FlexRay, signals of the message's sub-PDUs are added as candidates. When SubSignalName
		/// is present, the candidates are replaced by their matching sub-signals. Returns the first
		/// match or null.
		/// </summary>
		private static IPhysicalSignal SearchPhysicalSignal(object root, IKeyValueMap<MappingKey, string> map)
		{
			if (root is IPhysicalSignal)
			{
				return (IPhysicalSignal)root;
			}
			IMessage message = SearchMessage(root, map);
			if (message == null)
			{
				return null;
			}
			string signalName = map[MappingKey.SignalName];
			IEnumerable<IPhysicalSignal> source = ((IEnumerable<IPhysicalSignal>)new EnumeratorEnumerable<IPhysicalSignal>(((IEnumerable<IPhysicalSignal>)message.PhysicalSignals).GetEnumerator())).Where((IPhysicalSignal s) => ((IBnNamedObject)s).Name == signalName);
			// The bus type is stored in the map as text, so it is compared with the enum name.
			if (map[MappingKey.BusType] == BusType.FlexRay.ToString())
			{
				// Union also removes duplicate references, so a signal reached both directly and
				// through a sub-PDU counts once.
				source = source.Union(((IEnumerable<IMessage>)new EnumeratorEnumerable<IMessage>(((IEnumerable<IMessage>)((IFlexRayMessage)message).SubPDUs).GetEnumerator())).SelectMany((IMessage sub) => (IEnumerable<IPhysicalSignal>)new EnumeratorEnumerable<IPhysicalSignal>(((IEnumerable<IPhysicalSignal>)sub.PhysicalSignals).GetEnumerator()), (IMessage sub, IPhysicalSignal s) => new { sub, s }).Where(a => ((IBnNamedObject)a.s).Name == signalName).Select(a => a.s));
				if (map.ContainsKey(MappingKey.SubSignalName))
				{
					string subSignalName = map[MappingKey.SubSignalName];
					// After this, only sub-signals named SubSignalName remain; the parent signals
					// themselves are no longer candidates.
					source = source.SelectMany((IPhysicalSignal signal) => (IEnumerable<IPhysicalSignal>)new EnumeratorEnumerable<IPhysicalSignal>(((IEnumerable<IPhysicalSignal>)((IFlexRayPhysicalSignal)signal).SubSignals).GetEnumerator()), (IPhysicalSignal signal, IPhysicalSignal sub) => new { signal, sub }).Where(a => ((IBnNamedObject)a.sub).Name == subSignalName).Select(a => a.sub);
				}
			}
			if (source.Count() > 0)
			{
				return source.First();
			}
			return null;
		}

		/// <summary>
		/// Picks the filter owner from the keys that are present: a ControllerName selects the
		/// controller, else a ProcessorID together with a BusType selects the hardware, else the
		/// bus configuration. The first filter of that owner named FilterName is returned, or null.
		/// </summary>
		private static IMonitoringFilter SearchFilter(object root, IKeyValueMap<MappingKey, string> map)
		{
			if (root is IMonitoringFilter)
			{
				return (IMonitoringFilter)root;
			}
			IMonitoringFilters filters;
			if (map.ContainsKey(MappingKey.ControllerName))
			{
				IController controller = SearchController(root, map);
				if (controller == null)
				{
					return null;
				}
				filters = controller.Filters;
			}
			else if (map.ContainsKey(MappingKey.ProcessorID) && map.ContainsKey(MappingKey.BusType))
			{
				IHardware hardware = SearchHardware(root, map);
				if (hardware == null)
				{
					return null;
				}
				filters = hardware.Filters;
			}
			else
			{
				IBusConfiguration busConfiguration = SearchBusConfiguration(root, map);
				if (busConfiguration == null)
				{
					return null;
				}
				filters = busConfiguration.Filters;
			}
			string name = map[MappingKey.FilterName];
			IEnumerable<IMonitoringFilter> source = ((IEnumerable<IMonitoringFilter>)new EnumeratorEnumerable<IMonitoringFilter>(((IEnumerable<IMonitoringFilter>)filters).GetEnumerator())).Where((IMonitoringFilter f) => ((IBnNamedObject)f).Name == name);
			if (source.Count() > 0)
			{
				return source.First();
			}
			return null;
		}

		/// <summary>
		/// Resolves the communication matrix, then searches messages whose name, ID, direction and
		/// message type all match the text in the map, since each value is compared in its ToString
		/// form. Returns the first match or null.
		/// </summary>
		internal static IMessage SearchMessage(object root, IKeyValueMap<MappingKey, string> map)
		{
			if (root is IMessage)
			{
				return (IMessage)root;
			}
			ICommunicationMatrix communicationMatrix = SearchCommunicationMatrix(root, map);
			if (communicationMatrix == null)
			{
				return null;
			}
			IEnumerable<IMessage> flexRayMessages;
			// The bus type of the nearest hardware above the matrix selects the search. FlexRay
			// messages are the PDUs of frames on the channels of the named network node, and their
			// ID comes from the absolutely scheduled timing.
			if (ConfigurationHelper.GetFirstParent<IHardware>(communicationMatrix).BusType == BusType.FlexRay)
			{
				flexRayMessages = ((IEnumerable<INetworkNode>)new EnumeratorEnumerable<INetworkNode>(((IEnumerable<INetworkNode>)communicationMatrix.NetworkNodes).GetEnumerator())).Where((INetworkNode n) => ((IBnNamedObject)n).Name.ToString() == map[MappingKey.NetworkNodeName])
					.SelectMany((INetworkNode n) => (IEnumerable<IChannel>)new EnumeratorEnumerable<IChannel>(((IEnumerable<IChannel>)n.Channels).GetEnumerator()), (INetworkNode n, IChannel c) => new { n, c })
					.SelectMany(a => (IEnumerable<IFlexRayFrame>)new EnumeratorEnumerable<IFlexRayFrame>(((IEnumerable<IFrame>)((IFlexRayChannel)(IChannel)(object)a.c).Frames).GetEnumerator()),
					(a, f) => new { a, f }).SelectMany(a => (IEnumerable<IMessage>)new EnumeratorEnumerable<IMessage>(((IEnumerable<IMessage>)((IFrame)a.f).PDUs).GetEnumerator()),
					(a, m) => new { a, m }).Where(a =>
				{
					if (((IBnNamedObject)a.m).Name.ToString() == map[MappingKey.MessageName] && ((IFlexRayFrameTiming)((IFlexRayMessage)(object)a.m).AbsolutelyScheduledTiming).ID == map[MappingKey.MessageID] && a.m.Direction.ToString() == map[MappingKey.Direction])
					{
						return a.m.MessageType.ToString() == map[MappingKey.MessageType];
					}
					return false;
				})
					.Select(a => a.m);
				if (flexRayMessages.Count() > 0)
				{
					return flexRayMessages.First();
				}
				return null;
			}
			IEnumerable<IMessage> candidateMessages;
			// Without a NetworkNodeName, every bus message of the matrix is a candidate; with one,
			// only the messages on that node's channels are.
			if (!map.ContainsKey(MappingKey.NetworkNodeName))
			{
				candidateMessages = new EnumeratorEnumerable<IMessage>(((IEnumerable<IMessage>)communicationMatrix.BusMessages).GetEnumerator());
			}
			else
			{
				candidateMessages =
					(from n in ((IEnumerable<INetworkNode>)new EnumeratorEnumerable<INetworkNode>(((IEnumerable<INetworkNode>)communicationMatrix.NetworkNodes).GetEnumerator())).Where(
						(INetworkNode n) => ((IBnNamedObject)n).Name.ToString() == map[MappingKey.NetworkNodeName])
					from c in (IEnumerable<IChannel>)new EnumeratorEnumerable<IChannel>(((IEnumerable<IChannel>)n.Channels).GetEnumerator())
					from m2 in (IEnumerable<IMessage>)new EnumeratorEnumerable<IMessage>(((IEnumerable<IMessage>)c.BusMessages).GetEnumerator())
					select m2);
			}
			IEnumerable<IMessage> matchingMessages = candidateMessages.Where(delegate (IMessage m)
			{
				if (m.ID.ToString() == map[MappingKey.MessageID] && ((IBnNamedObject)m).Name.ToString() == map[MappingKey.MessageName] && m.Direction.ToString() == map[MappingKey.Direction])
				{
					return m.MessageType.ToString() == map[MappingKey.MessageType];
				}
				return false;
			});
			if (matchingMessages.Count() > 0)
			{
				return matchingMessages.First();
			}
			return null;
		}

		/// <summary>
		/// A root that already is a configuration is returned as is. Otherwise the configurations
		/// of the adapter's configuration service are scanned by index, and the first one whose ID
		/// equals ConfigurationID is returned, or null.
		/// </summary>
		private static IBusConfiguration SearchBusConfiguration(object root, IKeyValueMap<MappingKey, string> map)
		{
			if (root is IBusConfiguration)
			{
				return (IBusConfiguration)root;
			}
			string text = map[MappingKey.ConfigurationID];
			for (int count = Adapter.Instance.ConfigurationService.Root.Configurations.Count, i = 0; i < count; i++)
			{
				IBusConfiguration busConfiguration = Adapter.Instance.ConfigurationService.Root.Configurations.Item(i);
				if (((IBusConfigurationBase)(object)busConfiguration).ID == text)
				{
					return busConfiguration;
				}
			}
			return null;
		}
		/// <summary>
		/// Within the resolved configuration, keeps processors whose ID equals ProcessorID, then
		/// their hardware whose BusType text equals BusType; returns the first match or null.
		/// </summary>
		private static IHardware SearchHardware(object root, IKeyValueMap<MappingKey, string> map)
		{
			if (root is IHardware)
			{
				return (IHardware)root;
			}
			IBusConfiguration busConfiguration = SearchBusConfiguration(root, map);
			if (busConfiguration == null)
			{
				return null;
			}
			string processorID = map[MappingKey.ProcessorID];
			string busType = map[MappingKey.BusType];
			IEnumerable<IHardware> source = ((IEnumerable<IProcessor>)new EnumeratorEnumerable<IProcessor>(((IEnumerable<IProcessor>)busConfiguration.Processors)
				.GetEnumerator()))
				.Where((IProcessor p) => p.ID == processorID)
				.SelectMany(
					(IProcessor p) => (IEnumerable<IHardware>)new EnumeratorEnumerable<IHardware>(((IEnumerable<IHardware>)p.Hardwares).GetEnumerator()), (IProcessor p, IHardware hardware) => new { p, hardware })
				.Where(a => a.hardware.BusType.ToString() == busType)
				.Select(a => a.hardware);
			if (source.Count() > 0)
			{
				return source.First();
			}
			return null;
		}
		/// <summary>
		/// Matches controllers of the resolved hardware by Identifier, not by name.
		/// </summary>
		private static IController SearchController(object root, IKeyValueMap<MappingKey, string> map)
		{
			if (root is IController)
			{
				return (IController)root;
			}
			IHardware hardware = SearchHardware(root, map);
			if (hardware == null)
			{
				return null;
			}
			IEnumerable<IController> source = null;
			string controllerName = map[MappingKey.ControllerName];
			source = ((IEnumerable<IController>)new EnumeratorEnumerable<IController>(((IEnumerable<IController>)hardware.Controllers).GetEnumerator())).Where((IController c) => c.Identifier == controllerName);
			if (source.Count() > 0)
			{
				return source.First();
			}
			return null;
		}
		/// <summary>
		/// The hardware is taken as the controller's parent. On FlexRay matrices are matched by
		/// DatabaseName; otherwise DatabaseID is parsed as an int inside the filter. The parse only
		/// runs when a matrix is tested, so a non-numeric ID throws only if the controller has at
		/// least one matrix.
		/// </summary>
		private static ICommunicationMatrix SearchCommunicationMatrix(object root, IKeyValueMap<MappingKey, string> map)
		{
			if (root is ICommunicationMatrix)
			{
				return (ICommunicationMatrix)root;
			}
			IController controller = SearchController(root, map);
			if (controller == null)
			{
				return null;
			}
			IHardware hardware = (IHardware)((IBnObject)controller).Parent;
			IEnumerable<ICommunicationMatrix> communicationMatrices =
				((IEnumerable<ICommunicationMatrix>)new EnumeratorEnumerable<ICommunicationMatrix>(((IEnumerable<ICommunicationMatrix>)controller
					.CommunicationMatrices).GetEnumerator())).Where(
						(ICommunicationMatrix cm) => hardware.BusType == BusType.FlexRay ? ((IBnNamedObject)cm).Name == map[MappingKey.DatabaseName] : ((ICommunicationMatrixInternal)(object)cm).DatabaseID == int.Parse(map[MappingKey.DatabaseID]));
			if (communicationMatrices.Count() > 0)
			{
				return communicationMatrices.First();
			}
			return null;
		}
		/// <summary>
		/// Resolves the hardware, then returns the first gateway whose name equals GatewayID, or
		/// null.
		/// </summary>
		private static IGateway SearchGateway(object root, IKeyValueMap<MappingKey, string> map)
		{
			if (root is IGateway)
			{
				return (IGateway)root;
			}
			string gatewayID = map[MappingKey.GatewayID];
			IHardware hardware = SearchHardware(root, map);
			if (hardware == null)
			{
				return null;
			}
			IEnumerable<IGateway> source = ((IEnumerable<IGateway>)new EnumeratorEnumerable<IGateway>(((IEnumerable<IBaseGateway>)hardware.Gateways).GetEnumerator())).Where((IGateway g) => ((IBnNamedObject)g).Name == gatewayID);
			if (source.Count() > 0)
			{
				return source.First();
			}
			return null;
		}
		/// <summary>
		/// When no variable access manager service is available, the data object is left untouched.
		/// Variables for which no info can be created are skipped, and the rest are written into
		/// the data object in one call.
		/// </summary>
		private void SetVariables(IDataObject clip, IEnumerable<IVariable> vars)
		{
			IVaVariableAccessManager service = ServiceProviderHelper.GetService<IVaVariableAccessManager>();
			if (service != null)
			{
				IVaVariableInfos variableInfos = (IVaVariableInfos)(object)service.CreateInstance(typeof(IVaVariableInfos).GUID);
				foreach (IVariable var in vars)
				{
					IVaVariableInfo variableInfo = GetVariableInfo(service, var);
					if (variableInfo != null)
					{
						variableInfos.Add(variableInfo);
					}
				}
				service.FillDataObject(variableInfos, clip);
			}
		}
		/// <summary>
		/// Builds the info from the variable's device name, unique variable name and raster name.
		/// </summary>
		private IVaVariableInfo GetVariableInfo(IVaVariableAccessManager variableAccessManager, IVariable variable)
		{
			return (IVaVariableInfo)(object)((IVaDeviceVariableInfoCreation)(object)variableAccessManager).GetVariableInfoForDeviceName(variable.DeviceName, variable.UniqueVariableName, variable.RasterName, string.Empty);
		}
		/// <summary>
		/// Creates or reuses an accessor for every signal and collects the constant variable of
		/// each signal's RX variable info, if there is one. The variables are written first, then
		/// the accessor list under the signal format.
		/// </summary>
		private void SetSignalAccessors(IDataObject container, IEnumerable<IPhysicalSignal> signals)
		{
			List<IItemAccessor> accessors = new List<IItemAccessor>();
			List<IVariable> variables = new List<IVariable>();
			foreach (IPhysicalSignal signal in signals)
			{
				accessors.Add(GetAccessor(signal));
				IVariable constant = signal.RxVariableInfo?.Constant;
				if (constant != null)
				{
					variables.Add(constant);
				}
			}
			SetVariables(container, variables);
			container.SetData(CreateDataFormat(ClipboardType.Signal), accessors);
		}
		/// <summary>
		/// A null variable gives an empty string; otherwise the result is the variable's TRC path
		/// unchanged.
		/// </summary>
		public string CreateConnectionString(IVariable variable)
		{
			if (variable == null)
			{
				return string.Empty;
			}
			return CreateConnectionString(variable.TrcPath);
		}

		public string CreateConnectionString(string platformName, string trcPath)
		{
			return CreateConnectionString(trcPath);
		}
		private string CreateConnectionString(string trcPath)
		{
			return trcPath;
		}
		public IDataObject CreateClipBoardObject()
		{
			return new DataObject();
		}

		/// <summary>
		/// Global identifiers with nested info resolve the identified base object and walk the
		/// nested path below it. Plain global identifiers return the identified object itself. Path
		/// identifiers walk from the navigator root. In both walks the first segment is not passed
		/// to ChildForKeyPath, because the walk already starts at that node. An unidentified base
		/// object gives null, and any other identifier type throws ArgumentOutOfRangeException.
		/// </summary>
		IBnNode IBusAccessManagerInternal.SearchItem(SerialInfo serializationInfo, params object[] privileged)
		{
			IBusAccessManagerInternal _this = (IBusAccessManagerInternal)this;
			if (serializationInfo.IdentifierType == IdentifierType.Global)
			{
				if (serializationInfo.NestedInfo != null)
				{
					object objectForGlobalIdentifier = GetObjectForGlobalIdentifier(serializationInfo.BaseSerialInfo);
					if (objectForGlobalIdentifier != null)
					{
						return new BnNode(objectForGlobalIdentifier, _this).ChildForKeyPath(serializationInfo.NestedInfo.Identifier.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries)
							.Skip(1), serializationInfo.Version, privileged.Select((object x) => new BnNode(x, this)));
					}
					return null;
				}
				object objectForGlobalIdentifier2 = GetObjectForGlobalIdentifier(serializationInfo);
				if (objectForGlobalIdentifier2 != null)
				{
					return new BnNode(objectForGlobalIdentifier2, this);
				}
				return null;
			}
			if (serializationInfo.IdentifierType == IdentifierType.Path)
			{
				return new BnNode(_this.BusNavigator, _this).ChildForKeyPath(serializationInfo.Identifier.Split(new string[1] { "/" }, StringSplitOptions.RemoveEmptyEntries).Skip(1), serializationInfo.Version, privileged.Select((object x) => new BnNode(x, this)));
			}
			throw new ArgumentOutOfRangeException();
		}
		public IItemAccessor GetAccessor(object item)
		{
			return GetOrCreateAccessor(item);
		}

		/// <summary>
		/// Locates the object's bus configuration by scanning the path of its node. If that path
		/// contains no bus configuration, First throws. The accessor is cached per configuration
		/// and SerialInfo, so repeated calls for the same object return the same instance until the
		/// configuration is removed.
		/// </summary>
		private IItemAccessor GetOrCreateAccessor(object item)
		{
			SerialInfo serializationInfoInternal = ((IBusAccessManagerInternal)this).GetSerializationInfoInternal(item);
			IBusConfiguration config = (IBusConfiguration)new BnNode(item, this).GetPath(null).First(x => x.ObjectType == ObjectType.BusConfiguration).Object;
			if (!configurationMap[config].TryGetValue(serializationInfoInternal, out var value))
			{
				configurationMap[config][serializationInfoInternal] = (value = new ItemAccessor(serializationInfoInternal, this));
			}
			return value;
		}
		/// <summary>
		/// Only message, signal, gateway, communication matrix and processor types are accepted;
		/// any other T throws ArgumentOutOfRangeException. If the data object holds no data in that
		/// format, the result is null.
		/// </summary>
		public IEnumerable<IItemAccessor> GetAccessors<T>(IDataObject container)
		{
			Type requestedType = typeof(T);
			ClipboardType type;
			if (requestedType == typeof(IMessage))
			{
				type = ClipboardType.Message;
			}
			else if (requestedType == typeof(IPhysicalSignal))
			{
				type = ClipboardType.Signal;
			}
			else if (requestedType == typeof(IGateway))
			{
				type = ClipboardType.Gateway;
			}
			else if (requestedType == typeof(ICommunicationMatrix))
			{
				type = ClipboardType.CommunicationMatrix;
			}
			else
			{
				if (!(requestedType == typeof(IProcessor)))
				{
					throw new ArgumentOutOfRangeException();
				}
				type = ClipboardType.Processor;
			}
			return (IEnumerable<IItemAccessor>)container.GetData(CreateDataFormat(type));
		}
		/// <summary>
		/// Signals take a separate path that also stores their variables. Other lists are
		/// materialized into a List, so every accessor is created before the data is stored.
		/// </summary>
		public void SetAccessors<T>(IDataObject container, IEnumerable<T> items)
		{
			Type requestedType = typeof(T);
			if (requestedType.Equals(typeof(IPhysicalSignal)))
			{
				SetSignalAccessors(container, (IEnumerable<IPhysicalSignal>)(object)items);
				return;
			}
			ClipboardType type;
			if (requestedType == typeof(IMessage))
			{
				type = ClipboardType.Message;
			}
			else if (requestedType == typeof(IGateway))
			{
				type = ClipboardType.Gateway;
			}
			else if (requestedType == typeof(ICommunicationMatrix))
			{
				type = ClipboardType.CommunicationMatrix;
			}
			else
			{
				if (!(requestedType == typeof(IProcessor)))
				{
					throw new ArgumentOutOfRangeException();
				}
				type = ClipboardType.Processor;
			}
			container.SetData(CreateDataFormat(type), new List<IItemAccessor>(items.Select((T x) => GetAccessor(x))));
		}

		/// <summary>
		/// Example: ClipboardType.Signal gives bnv_signal_accessors.
		/// </summary>
		private string CreateDataFormat(ClipboardType type)
		{
			return "bnv_" + type.ToString().ToLower() + "_accessors";
		}
		/// <summary>
		/// A null string gives null. Every exception from parsing or searching is caught, so a
		/// malformed or stale string also gives null.
		/// </summary>
		public object GetItem(string serializationInfo, params object[] privileged)
		{
			if (serializationInfo == null)
			{
				return null;
			}
			IBnNode bnNode;
			try
			{
				bnNode = SearchItemInternal(new SerialInfo(serializationInfo), privileged);
			}
			catch
			{
				bnNode = null;
			}

			if (bnNode != null)
			{
				return bnNode.Object;
			}
			return null;
		}

		/// <summary>
		/// An object with its own identifier is serialized as that global identifier. Otherwise the
		/// first node of its reverse path that has one becomes the base, and the key path from that
		/// base is nested inside a Global SerialInfo. An object with no identified node on its path
		/// gets a plain Path relative to the root.
		/// </summary>
		SerialInfo IBusAccessManagerInternal.GetSerializationInfoInternal(object item)
		{
			BnNode node = new BnNode(item, this);
			if (HasGlobalIdentifier(item))
			{
				return new SerialInfo(GetGlobalIdentifier(item), IdentifierType.Global, null);
			}
			IBnNode bnNode = node.GetReversePath().FirstOrDefault(x => HasGlobalIdentifier(x.Object));
			if (bnNode != null)
			{
				SerialInfo serialInfo = new SerialInfo(node.GetKeyPathString(bnNode, "/"), IdentifierType.Path, null);
				return new SerialInfo(GetGlobalIdentifier(bnNode.Object), IdentifierType.Global, serialInfo);
			}
			return new SerialInfo(node.GetKeyPathString(null, "/"), IdentifierType.Path, null);
		}
		/// <summary>
		/// A null item gives null; other items get the serialization string of their SerialInfo.
		/// </summary>
		public string GetSerializationInfo(object item)
		{
			if (item == null)
			{
				return null;
			}
			return ((IBusAccessManagerInternal)this).GetSerializationInfoInternal(item).SerializationString;
		}
		private IBnNode SearchItemInternal(SerialInfo serializationInfo, params object[] privileged)
		{
			return ((IBusAccessManagerInternal)this).SearchItem(serializationInfo, privileged);
		}
		/// <summary>
		/// A key that resolves now gives the cached accessor. Otherwise a new, uncached accessor is
		/// built from the key alone, so a key for an object that is not currently present still
		/// yields an accessor. Only a key that SerialInfo cannot parse gives null.
		/// </summary>
		public IItemAccessor GetAccessor(string key)
		{
			object item = GetItem(key);
			if (item != null)
			{
				return GetOrCreateAccessor(item);
			}
			try
			{
				return new ItemAccessor(new SerialInfo(key), this);
			}
			catch
			{
				return null;
			}
		}

		private bool HasGlobalIdentifier(object obj)
		{
			return GetGlobalIdentifier(obj) != null;
		}
		/// <summary>
		/// Only IBnUniqueIdentifier objects can have an identifier. A null UniqueObjectIdentifier
		/// counts as none, so such objects are serialized by path.
		/// </summary>
		private string GetGlobalIdentifier(object obj)
		{
			if (obj is IBnUniqueIdentifier)
			{
				return ((IBnUniqueIdentifier)obj).UniqueObjectIdentifier;
			}
			return null;
		}
		/// <summary>
		/// Each access creates a new node over the navigator.
		/// </summary>
		public IBnNode RootNode
		{
			get
			{
				return new BnNode(((IBusAccessManagerInternal)this).BusNavigator, this);
			}
		}
		public IBnNode GetNode(object o)
		{
			return new BnNode(o, this);
		}
		/// <summary>
		/// Yields every Property value, including IconName, which has no entry in propertyGetters.
		/// </summary>
		public IEnumerable<Property> AvailableProperties
		{
			get
			{
				foreach (Property value in Enum.GetValues(typeof(Property)))
				{
					yield return value;
				}
			}
		}
		/// <summary>
		/// IconName gets a new getter on each call. Any other property without a dictionary entry
		/// throws KeyNotFoundException. The returned function casts to dynamic, so the Visit
		/// overload is chosen for each object's runtime type.
		/// </summary>
		public Func<object, IComparable> GetPropertyGetter(Property property)
		{
			if (property == Property.IconName)
			{
				return new IconNamePropertyGetter(this).GetIconName;
			}
			IBnVisitor<IComparable> pg = propertyGetters[property];
			return (object o) => pg.Visit((dynamic)o);
		}
	}
}
