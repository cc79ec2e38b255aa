/*
 * Test doubles for the host side of the adapter. HostObject turns an anonymous object's properties
 * into a dictionary that a transparent proxy answers from: each interface call lands in Invoke,
 * which dispatches on the method-name prefix. The static MembersOf, CallsOf and Raise functions
 * find that dictionary and call list again from the proxy. AdapterHost must be constructed before
 * a test and disposed after it. Its constructor registers services and then starts the manager.
 * Dispose shuts the manager down, then strips host services and any entries added since
 * construction from the adapter's static service dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter;
using torneTec.BusNavigator.Internal.Options;
using torneTec.Common.Automation;
using torneTec.Common.FrameComponent;
using torneTec.Common.Help;
using torneTec.Common.MessageHandler;
using torneTec.Common.VariableAccessLib;
using torneTec.ControlDesk.VariablesManagementInterfaces;
using torneTec.GlobalStateManagerInternalLib5;
using HostServices = torneTec.Common.ServiceProvider.ServiceProvider;

namespace BusNavigatorConfigurationAdapter.Tests
{
    /// <summary>
    /// A host object for tests, behind one or more host interfaces. A member given under its name answers its getter,
    /// or its method as a delegate (a Func over the argument array may set out arguments); setters keep their value,
    /// events keep their handlers for <see cref="Raise"/>, other methods are recorded and give defaults.
    /// </summary>
    internal sealed class HostObject : RealProxy, IRemotingTypeInfo
    {
        /// <summary>
        /// The first entry is the type handed to RealProxy and reported for GetType; the others
        /// only widen CanCastTo.
        /// </summary>
        private readonly Type[] types;
        /// <summary>
        /// Keyed by bare member name without get_, set_, add_ or remove_, so a setter writes where
        /// the getter reads and an event's handlers sit under the event name.
        /// </summary>
        private readonly Dictionary<string, object> members;
        /// <summary>
        /// Filled only by methods that have no entry in members and are not accessors, Equals,
        /// GetHashCode or GetType.
        /// </summary>
        private readonly List<Tuple<string, object[]>> calls = new List<Tuple<string, object[]>>();

        /// <summary>
        /// types[0] must be an interface for the transparent proxy; Of always puts T there.
        /// </summary>
        private HostObject(Type[] types, Dictionary<string, object> members) : base(types[0])
        {
            this.types = types;
            this.members = members;
        }

        /// <summary>
        /// Required by IRemotingTypeInfo; casts are decided by CanCastTo instead.
        /// </summary>
        public string TypeName { get; set; }

        /// <summary>
        /// new { Name = "Tool" } yields the entry Name -&gt; "Tool", so get_Name returns "Tool";
        /// null members gives an empty dictionary, and more lists extra interfaces the proxy
        /// accepts casts to.
        /// </summary>
        public static T Of<T>(object members = null, params Type[] more)
        {
            var values = members?.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(members)) ?? new Dictionary<string, object>();
            // Every call on the returned proxy arrives in Invoke.
            return (T)new HostObject(new[] { typeof(T) }.Concat(more).ToArray(), values).GetTransparentProxy();
        }

        /// <summary>
        /// The live dictionary: tests can read values stored by setters or add members after
        /// creation.
        /// </summary>
        public static Dictionary<string, object> MembersOf(object proxy) => Behind(proxy).members;

        public static List<Tuple<string, object[]>> CallsOf(object proxy) => Behind(proxy).calls;

        /// <summary>
        /// Invokes the combined handlers stored by add_ under the event name; with no entry, or a
        /// non-delegate one, nothing happens.
        /// </summary>
        public static void Raise(object proxy, string name, params object[] args) =>
            (Behind(proxy).members.TryGetValue(name, out var handler) ? handler as Delegate : null)?.DynamicInvoke(args);

        /// <summary>
        /// The cast fails for any proxy not made by Of.
        /// </summary>
        private static HostObject Behind(object proxy) => (HostObject)RemotingServices.GetRealProxy(proxy);

        /// <summary>
        /// Of&lt;IA&gt;(null, typeof(IB)) can be cast to IB because
        /// typeof(IB).IsAssignableFrom(typeof(IB)) holds.
        /// </summary>
        public bool CanCastTo(Type fromType, object o) => types.Any(fromType.IsAssignableFrom);

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = (MethodInfo)call.MethodBase;
            string name = method.Name;
            object[] args = call.Args;
            object result = null;
            // Identity of the transparent proxy, so proxies behave as distinct keys and members
            // cannot override these.
            if (name == "Equals" || name == "GetHashCode")
            {
                var self = GetTransparentProxy();
                result = name == "Equals" ? (object)ReferenceEquals(self, args[0]) : RuntimeHelpers.GetHashCode(self);
            }
            else if (name == "GetType")
            {
                result = types[0];
            }
            else if (name.StartsWith("set_"))
            {
                // Stores under the property name; a later get_ call reads it back.
                members[name.Substring(4)] = args[0];
            }
            else if (name.StartsWith("add_") || name.StartsWith("remove_"))
            {
                // add_Changed and remove_Changed both give the key Changed.
                string key = name.Substring(name.IndexOf('_') + 1);
                members.TryGetValue(key, out var handler);
                // Combine with a null current entry yields just the new handler; removing the last
                // handler stores null.
                members[key] = name.StartsWith("add_") ? Delegate.Combine(handler as Delegate, (Delegate)args[0]) : Delegate.Remove(handler as Delegate, (Delegate)args[0]);
            }
            else if (members.TryGetValue(name.StartsWith("get_") ? name.Substring(4) : name, out result) && !name.StartsWith("get_"))
            {
                // For getters TryGetValue already placed the stored value in result. A Func over
                // object[] receives the argument array itself and may write out or ref slots.
                // Other delegates get the arguments spread. Any other value is returned as it is.
                result = result is Func<object[], object> function ? function(args) : result is Delegate d ? d.DynamicInvoke(args) : result;
            }
            else if (!name.StartsWith("get_"))
            {
                // A getter without an entry returns null or a default and is not recorded.
                calls.Add(Tuple.Create(name, args));
            }

            var parameters = method.GetParameters();
            for (int i = 0; i < args.Length; i++)
            {
                var type = parameters[i].ParameterType.GetElementType();
                // An out or ref value-type argument left null becomes its default, so an out int
                // reaches the caller as 0; IsByRef is checked first, so GetElementType is only
                // read for by-ref parameters.
                if (args[i] == null && parameters[i].ParameterType.IsByRef && type.IsValueType)
                {
                    args[i] = Activator.CreateInstance(type);
                }
            }

            // An unanswered bool method returns false and an int method returns 0; void is
            // excluded because it cannot be instantiated.
            if (result == null && method.ReturnType.IsValueType && method.ReturnType != typeof(void))
            {
                result = Activator.CreateInstance(method.ReturnType);
            }

            // Passing args as out arguments lets values written by a Func reach the caller's ref
            // and out variables.
            return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
        }
    }

    /// <summary>
    /// The host's part around one adapter: registers the host's services (help desk, application, variables management,
    /// variable access, global state manager, and those a test gives or adds) and its message handler, then starts the
    /// adapter through AdaptersManager as the host does. Dispose shuts it down, takes the host's services away and
    /// drops the adapter services registered since, so the next test starts as a fresh process would.
    /// </summary>
    internal sealed class AdapterHost : IDisposable
    {
        /// <summary>
        /// Read by reflection from the provider's private static field, so every AdapterHost shares
        /// it; the tests' "Host" collection keeps them from running in parallel.
        /// </summary>
        private static readonly Dictionary<Type, object> Registered = (Dictionary<Type, object>)typeof(BusNavigatorServiceProvider)
            .GetField("services", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        /// <summary>
        /// Initialized before the constructor body runs, so it holds only the registrations that
        /// existed before this host started.
        /// </summary>
        private readonly HashSet<Type> before = new HashSet<Type>(Registered.Keys);
        /// <summary>
        /// Records every type passed to Add so Dispose can remove it; a replaced type is removed
        /// once.
        /// </summary>
        private readonly HashSet<Type> hostTypes = new HashSet<Type>();
        private bool running;

        /// <summary>
        /// Services a test passes are added after the defaults, so the same key replaces a default.
        /// Registration happens before Initialize so the adapter finds them while starting.
        /// </summary>
        public AdapterHost(Dictionary<Type, object> services = null)
        {
            Add(typeof(IHelpDesk), HostObject.Of<IHelpDesk>());
            Add(typeof(IApplication), HostObject.Of<IApplication>(new { Name = "Tool", Version = "2.1" }));
            Add(typeof(IVariablesManagement), HostObject.Of<IVariablesManagement>());
            // Property initializers have already run, so Variables and GlobalState exist here.
            Add(typeof(IVaVariableAccessManager), Variables);
            Add(typeof(IGlobalNotifyCCPoint), GlobalState);
            // One GlobalStateManager serves both interfaces.
            Add(typeof(IGlobalStateCCPoint), GlobalState);
            foreach (var service in services ?? new Dictionary<Type, object>())
            {
                Add(service.Key, service.Value);
            }

            // Routes the adapter's messages into the recorder that tests inspect.
            MessageHandlerFactory.Handler = Messages;
            // An options updater with no members: its calls are recorded and return defaults.
            Manager.Initialize(HostObject.Of<IBusNavigatorOptionsUpdater>());
            Manager.InitializationCompleted();
            running = true;
        }

        public AdaptersManager Manager { get; } = new AdaptersManager();

        public RecordingMessageHandler Messages { get; } = new RecordingMessageHandler(71, 510, "Bus Navigator");

        public VaVariableAccessManager Variables { get; } = new VaVariableAccessManager();

        public GlobalStateManager GlobalState { get; } = new GlobalStateManager();

        /// <summary>Registers a host service, or replaces one.</summary>
        public void Add(Type type, object service)
        {
            new HostServices().AddService(type, service);
            hostTypes.Add(type);
        }

        /// <summary>
        /// Lets a test shut the adapter down early; Dispose then skips the second DeInitialize.
        /// </summary>
        public void DeInitialize()
        {
            Manager.DeInitialize();
            running = false;
        }

        public void Dispose()
        {
            // Shuts the adapter down while host services are still registered, before they are
            // removed.
            if (running)
            {
                DeInitialize();
            }

            foreach (var type in hostTypes)
            {
                new HostServices().RemoveService(type);
            }

            MessageHandlerFactory.Handler = null;
            // Resets a static flag so it cannot carry over into the next test.
            AutomationFlag.IsAutomated = false;
            lock (Registered)
            {
                // ToList copies the keys first, since removing from a dictionary while enumerating
                // it throws.
                foreach (var type in Registered.Keys.Where(t => !before.Contains(t)).ToList())
                {
                    Registered.Remove(type);
                }
            }
        }
    }
}
