using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace BusNavigatorConfigurationAdapter.Tests
{
    /// <summary>
    /// A stand-in for any host interface: properties keep what is set, every call is recorded,
    /// other members return defaults. It needs no change when the interface grows.
    /// </summary>
    internal class HostFake<T> : RealProxy where T : class
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public HostFake() : base(typeof(T))
        {
            Instance = (T)GetTransparentProxy();
        }

        public T Instance { get; }

        public List<Tuple<string, object[]>> Calls { get; } = new List<Tuple<string, object[]>>();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = (MethodInfo)call.MethodBase;
            object result = null;
            if (method.Name == "Equals" || method.Name == "GetHashCode")
            {
                result = method.Name == "Equals" ? (object)ReferenceEquals(Instance, call.Args[0]) : RuntimeHelpers.GetHashCode(Instance);
            }
            else if (method.Name.StartsWith("set_"))
            {
                properties[method.Name.Substring(4)] = call.Args[0];
            }
            else if (method.Name.StartsWith("get_") && properties.TryGetValue(method.Name.Substring(4), out var value))
            {
                result = value;
            }
            else
            {
                Calls.Add(Tuple.Create(method.Name, call.Args));
                if (method.ReturnType.IsValueType && method.ReturnType != typeof(void))
                {
                    result = Activator.CreateInstance(method.ReturnType);
                }
            }

            return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
        }
    }
}
