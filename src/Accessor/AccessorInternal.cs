using System;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusConfigurationDocument.InternalInterfaces;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Accessor;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
  /// <summary>
  /// Base class of the accessors to be used in instance of the <see cref="IItemAccessors"/>.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public abstract class ItemAccessor<T> : ItemAccessor, IItemAccessor<T>
  {
    /// <summary>
    /// Gets the instance to be accessed.
    /// </summary>
    protected abstract T ItemInternal { get; }

    /// <summary>
    /// The key is kept and the item is looked up again on every access, so a replaced item is found
    /// under the same key and a missing one yields null.
    /// </summary>
    protected ItemAccessor(string key)
      : base(key)
    {
    }

    public override object Item
    {
      // Routes the untyped Item through the explicit typed implementation, so both always return
      // the same ItemInternal lookup.
      get { return ((IItemAccessor<T>)this).Item; }
    }

    T IItemAccessor<T>.Item
    {
      get { return ItemInternal; }
    }
  }

  public class PhysicalSignalAccessor : ItemAccessor<IBnPhysicalSignal>, IPhysicalSignalAccessor
  {
    public PhysicalSignalAccessor(string key)
      : base(key)
    {
    }

    protected override IBnPhysicalSignal ItemInternal
    {
      get
      {
        // Searches on every read; two reads in a row may return different instances or null if the
        // configuration changes in between.
        return BusAccessManager.SearchPhysicalSignal(key);
      }
    }

    public IBnPhysicalSignal PhysicalSignal
    {
      get { return ItemInternal; }
    }

    event EventHandler IPhysicalSignalAccessor.PhysicalSignalChanged
    {
      add { ItemChanged += value; }
      remove { ItemChanged -= value; }
    }

    public string DisplayString
    {
      get
      {
        // ItemInternal is read twice here, so the null check and the Name read are two separate
        // searches.
        return ItemInternal != null ? ItemInternal.Name : "unknown";
      }
    }
  }

  class GatewayAccessor : ItemAccessor<IBnGateway>, IGatewayAccessor
  {
    public GatewayAccessor(string key)
      : base(key)
    { 
    }

    protected override IBnGateway ItemInternal
    {
      get
      {
        // Searches on every read, like the signal accessor; null when no gateway matches the key.
        return BusAccessManager.SearchGateway(key);
      }
    }

    public override string ToString()
    {
      // Cached in a local so the null check and the Name read use the same search result.
      var intern = ItemInternal;
      return intern != null ? intern.Name : "unknown";
    }

    public string DisplayString
    {
      get { return ToString(); }
    }

    public IBnGateway Gateway
    {
      get { return ItemInternal; }
    }

    event EventHandler IGatewayAccessor.GatewayChanged
    {
      add { ItemChanged += value; }
      remove { ItemChanged -= value; }
    }
  }

  /// <summary>
  /// Helpers for the accessors.
  /// </summary>
  public static class Helpers
  {
    /// <summary>
    /// Gets the first parent of <paramref name="o"/>, that is of type <typeparamref name="T"/>.
    /// Usefull to get the parent document etc.
    /// </summary>
    /// <typeparam name="T">The desired target type.</typeparam>
    /// <param name="o">An object, that implements <see cref="IChildInternal"/></param>
    /// <returns>An instance of type <typeparamref name="T"/>.</returns>
    public static T GetFirstParent<T>(object o)
      where T : class
    {
      // Starts at the parent, so o itself is never returned even if it is a T. The walk stops at
      // the first T, at null, or at a node that is not IChildInternal; in the last case o as T
      // gives null. The first cast throws if o is not IChildInternal.
      for (o = ((IChildInternal)o).Parent;
           o != null && !(o is T) && o is IChildInternal;
           o = (o as IChildInternal).Parent)
      {
      }

      return o as T;
    }

    /// <summary>
    /// Gets the last parent of <paramref name="o"/>, that is of type <typeparamref name="T"/> without a <i>gap.</i>
    /// A gap is in this context a node, that either does not implement <see cref="IChildInternal"/> or has no child node (last node in a tree).
    /// Useful to detect the last child in a group of parent-child relationship.
    /// </summary>
    /// <typeparam name="T">The target type.</typeparam>
    /// <param name="o">An object, that implements <see cref="IChildInternal"/></param>
    /// <returns>An intstance of type <typeparamref name="T"/>.</returns>
    public static T GetLastInSeriesParent<T>(object o)
      where T : class
    {
      // Unlike GetFirstParent, o itself is tested first, so a T passed in can be the result.
      for (;
           o != null && o is IChildInternal;
           o = (o as IChildInternal).Parent)
      {
        var start = o as IChildInternal;
        if (start is T)
        {
          // Climbs while the parent is still a T, so for message > message > signal it returns the
          // outer message, the top of the unbroken run of T.
          while (start != null && start.Parent != null && start.Parent is T)
          {
            start = start.Parent as IChildInternal;
          }

          return start as T;
        }
      }

      // Reached when no T is met before the chain ends or leaves IChildInternal; callers that pass
      // the result on to Add will then fail on null.
      return null;
    }
  }

  /// <summary>
  /// Extensions for the accessors.
  /// </summary>
  public static class Extensions
  {
    /// <summary>
    /// Indicates wheter this signal is a sub signal.
    /// </summary>
    /// <param name="signal"></param>
    /// <returns></returns>
    internal static bool IsSubSignal(this IBnPhysicalSignal signal)
    {
      // Only the direct parent is checked, so a signal nested under a sub signal is also a sub
      // signal.
      return signal.Parent is IBnPhysicalSignal;
    }

    /// <summary>
    /// Adds the configuration filter information.
    /// </summary>
    /// <param name="map"></param>
    /// <param name="filter"></param>
    internal static void Add(this IKeyValueMap<MappingKey, string> map, IBnMonitoringFilter filter)
    {
      var parent = filter.Parent;
      // Only controller, hardware and configuration parents add location keys; any other parent
      // leaves just the filter name.
      if (parent is IBnController)
        Add(map, (IBnController)parent);
      else
        if (parent is IBnHardware)
          Add(map, (IBnHardware)parent);
        else
          if (parent is IBnBusConfiguration)
            Add(map, (IBnBusConfiguration)parent);

      map[MappingKey.FilterName] = filter.Name;
    }

    /// <summary>
    /// Adds the configuration information.
    /// </summary>
    /// <param name="map"></param>
    /// <param name="config"></param>
    internal static void Add(this IKeyValueMap<MappingKey, string> map, IBnBusConfiguration config)
    {
      // Indexer assignment, so a value written earlier under the same key is overwritten.
      map[MappingKey.ConfigurationID] = config.ID;
    }

    /// <summary>
    /// Adds the mesage information.
    /// </summary>
    /// <param name="map"></param>
    /// <param name="message"></param>
    internal static void Add(this IKeyValueMap<MappingKey, string> map, IBnMessage message)
    {
      var matrix = Helpers.GetFirstParent<IBnCommunicationMatrix>(message);
      // The matrix chain fills BusType, so it must run before the FlexRay check below reads that
      // key.
      Add(map, matrix);

      if (map[MappingKey.BusType] == BusType.FlexRay.ToString())
      {
        // On FlexRay the message must be an IBnFlexRayMessage, or this cast throws.
        var fmsg = (IBnFlexRayMessage)message;
        map[MappingKey.MessageID] = fmsg.AbsolutelyScheduledTiming.Id.ToString();
      }
      else
        map[MappingKey.MessageID] = message.ID.ToString();

      map[MappingKey.MessageName] = message.Name.ToString();
      map[MappingKey.Direction] = message.Direction.ToString();
      map[MappingKey.MessageType] = message.MessageType.ToString();
      var node = Helpers.GetFirstParent<IBnNetworkNode>(message);
      if (node != null)
        map[MappingKey.NetworkNodeName] = node.Name.ToString();
    }

    /// <summary>
    /// Adds the hardware information.
    /// </summary>
    /// <param name="map"></param>
    /// <param name="hardware"></param>
    internal static void Add(this IKeyValueMap<MappingKey, string> map, IBnHardware hardware)
    {
      map[MappingKey.BusType] = hardware.BusType.ToString();
      // The hardware's parent must be an IBnProcessor; any other parent makes this cast throw.
      var processor = (IBnProcessor)hardware.Parent;
      map[MappingKey.ProcessorID] = processor.ID;

      var configuration = Helpers.GetFirstParent<IBnBusConfiguration>(hardware);
      Add(map, configuration);
    }

    /// <summary>
    /// Adds the controller information.
    /// </summary>
    /// <param name="map"></param>
    /// <param name="controller"></param>
    internal static void Add(this IKeyValueMap<MappingKey, string> map, IBnController controller)
    {
      map[MappingKey.ControllerName] = controller.Identifier;

      // Assumes a controller always sits directly under hardware; otherwise the cast throws.
      var hardware = (IBnHardware)controller.Parent;
      Add(map, hardware);
    }

    /// <summary>
    /// Adds the database information.
    /// </summary>
    /// <param name="map"></param>
    /// <param name="matrix"></param>
    internal static void Add(this IKeyValueMap<MappingKey, string> map, IBnCommunicationMatrix matrix)
    {
      if (matrix.DataBaseType == DataBaseType.AdditionalDataBase)
      {
        // An additional database hangs under another matrix; recursing on that parent fills the
        // main database and the controller keys.
        var parentMatrix = Helpers.GetFirstParent<IBnCommunicationMatrix>(matrix);
        map[MappingKey.SubDatabaseID] = matrix.Name;
        Add(map, parentMatrix);
      }
      else
      {
        // Throws if no controller is found above the matrix, since controller.Parent is then read
        // on null.
        var controller = Helpers.GetFirstParent<IBnController>(matrix);
        var hardware = (IBnHardware)controller.Parent;
        // FlexRay matrices are keyed by name and others by numeric database ID, so only one of the
        // two keys is set.
        if (hardware.BusType == BusType.FlexRay)
          map[MappingKey.DatabaseName] = (matrix as IBnCommunicationMatrix).Name;
        else
          map[MappingKey.DatabaseID] = ((ICommunicationMatrixInternal)matrix).DatabaseID.ToString();

        Add(map, controller);
      }
    }

    /// <summary>
    /// Adds the gateway information.
    /// </summary>
    /// <param name="map"></param>
    /// <param name="gateway"></param>
    internal static void Add(this IKeyValueMap<MappingKey, string> map, IBnGateway gateway)
    {
      Add(map, Helpers.GetFirstParent<IBnBusConfiguration>(gateway));
      map[MappingKey.GatewayID] = gateway.Name;
    }

    /// <summary>
    /// Adds the physical signal information.
    /// </summary>
    /// <param name="map"></param>
    /// <param name="signal"></param>
    internal static void Add(this IKeyValueMap<MappingKey, string> map, IBnPhysicalSignal signal)
    {
      // The outermost message in the run is used, so keys come from the top message even for
      // nested structures.
      Add(map, Helpers.GetLastInSeriesParent<IBnMessage>(signal));
      if (signal.IsSubSignal())
      {
        map[MappingKey.SubSignalName] = signal.Name;
        // Only the direct parent's name is stored; deeper nesting levels are not recorded.
        map[MappingKey.SignalName] = (signal.Parent as IBnPhysicalSignal).Name;
      }
      else
        map[MappingKey.SignalName] = signal.Name;
    }
  }
}
