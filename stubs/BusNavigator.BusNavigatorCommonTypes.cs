// Stand-in for the host application's library torneTec.BusNavigator.BusNavigatorCommonTypes: the bus navigator's common types and service provider.
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorCommonTypes
{
    /// <summary>
    /// The bus navigator's service registry: one process-wide dictionary from service type to service.
    /// </summary>
    public partial class BusNavigatorServiceProvider
    {
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public static T GetService<T>() where T : class
        {
            lock (services)
            {
                return services.TryGetValue(typeof(T), out var service) ? service as T : null;
            }
        }

        public bool TryAddService(object service, Type serviceType)
        {
            lock (services)
            {
                if (services.ContainsKey(serviceType))
                {
                    return false;
                }
                services.Add(serviceType, service);
                return true;
            }
        }

        public bool TryRemoveService(Type serviceType)
        {
            lock (services)
            {
                return services.Remove(serviceType);
            }
        }
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Accessor
{
    public enum ClipboardType
    {
        Message,
        Signal,
        Gateway,
        CommunicationMatrix,
        Processor,
    }

    /// <summary>
    /// Path helpers over the bus navigator's node tree (IBnNode / IBnVersionedNode).
    /// </summary>
    public static partial class BnNodeExtensions
    {
        /// <summary>The nodes from this node up to the root, this node first.</summary>
        public static IEnumerable<IBnNode> GetReversePath(this IBnNode node)
        {
            for (IBnNode n = node; n != null; n = n.Parent)
            {
                yield return n;
            }
        }

        /// <summary>The nodes from the anchor (or the root when null) down to this node.</summary>
        public static IEnumerable<IBnNode> GetPath(this IBnNode node, IBnNode anchor)
        {
            List<IBnNode> path = new List<IBnNode>();
            foreach (IBnNode n in node.GetReversePath())
            {
                path.Add(n);
                if (anchor != null && n.Equals(anchor))
                {
                    break;
                }
            }
            path.Reverse();
            return path;
        }

        /// <summary>The keys of GetPath(anchor) joined by the separator; the first segment names the anchor or root.</summary>
        public static string GetKeyPathString(this IBnNode node, IBnNode anchor, string separator)
        {
            return string.Join(separator, node.GetPath(anchor).Select(n => n.Key));
        }

        /// <summary>
        /// Descends one child per key, comparing the children's keys of the given version; a privileged
        /// node whose parent is the current node is a candidate too. Null when a key matches nothing.
        /// </summary>
        public static IBnNode ChildForKeyPath(this IBnVersionedNode node, IEnumerable<string> keys, int version, IEnumerable<IBnNode> privileged)
        {
            IBnVersionedNode current = node;
            foreach (string key in keys)
            {
                IBnVersionedNode next = current.GetChildren(version).FirstOrDefault(c => c.GetKey(version) == key);
                if (next == null)
                {
                    next = privileged.OfType<IBnVersionedNode>().FirstOrDefault(p => current.Equals(((IBnNode)p).Parent) && p.GetKey(version) == key);
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current as IBnNode;
        }

        /// <summary>The bus type of the nearest hardware node (this node included), else Undefined.</summary>
        public static BusType GetBusType(this IBnNode node)
        {
            foreach (IBnNode n in node.GetReversePath())
            {
                if (n.Object is IHardware hardware)
                {
                    return hardware.BusType;
                }
            }
            return BusType.Undefined;
        }
    }
}

namespace torneTec.BusNavigator.BusNavigatorCommonTypes.Services
{
    public partial interface IVisualizationInfoService
    {
        torneTec.BusNavigator.Internal.MonitoringViewSettings.VisualType IdFormat { get; }
    }
}
