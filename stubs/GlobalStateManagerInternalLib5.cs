// Stand-in for the host application's library torneTec.GlobalStateManagerInternalLib5: the global state manager's connection points and sinks.
using System.Collections.Generic;
using System;

namespace torneTec.GlobalStateManagerInternalLib5
{
    public enum GSMPriorityLevel
    {
        PERF_CONFIG_ADAPTER_LOW = 1000,
        PERF_CONFIG_ADAPTER_HIGH = 30000,
    }

    public enum GlobalNotifyEvent
    {
        DeviceListToBeDeleted = 1,
        NewlyCreated = 2,
        CollectorDeviceAction = 3,
    }

    public partial interface IGlobalNotifyDataSink
    {
        void OnGlobalNotify(int NotifyID, object Param1, object Param2, object Param3);
    }

    public partial interface IGlobalStateDataSink
    {
        void OnPreStateChange(int StateID, int NewValue, int OldValue, object Param1, object Param2, object Param3);

        void OnStateChange(int StateID, int NewValue, int OldValue, object Param1, object Param2, object Param3);

        void OnPostStateChange(int StateID, int NewValue, int OldValue, object Param1, object Param2, object Param3);
    }

    public partial interface IGlobalNotifyCCPoint
    {
        void AdviseForNotification(ref Guid sinkId, object sink, int filter, int priority, out int cookie);
        void UnadviseNotification(int cookie);
    }

    public partial interface IGlobalStateCCPoint
    {
        void AdviseForState(ref Guid sinkId, object sink, int filter, int priority, out int cookie);
        void UnadviseState(int cookie);
    }

    /// <summary>
    /// The host's global state manager: keeps the advised sinks by cookie and calls them, highest priority
    /// first, when the host's part raises a notification.
    /// </summary>
    public partial class GlobalStateManager : IGlobalNotifyCCPoint, IGlobalStateCCPoint
    {
        private readonly SortedDictionary<int, KeyValuePair<int, IGlobalNotifyDataSink>> notifySinks = new SortedDictionary<int, KeyValuePair<int, IGlobalNotifyDataSink>>();
        private readonly SortedDictionary<int, KeyValuePair<int, IGlobalStateDataSink>> stateSinks = new SortedDictionary<int, KeyValuePair<int, IGlobalStateDataSink>>();
        private int nextCookie = 1;

        public void AdviseForNotification(ref Guid sinkId, object sink, int filter, int priority, out int cookie)
        {
            cookie = nextCookie++;
            notifySinks.Add(cookie, new KeyValuePair<int, IGlobalNotifyDataSink>(priority, (IGlobalNotifyDataSink)sink));
        }

        public void UnadviseNotification(int cookie)
        {
            notifySinks.Remove(cookie);
        }

        public void AdviseForState(ref Guid sinkId, object sink, int filter, int priority, out int cookie)
        {
            cookie = nextCookie++;
            stateSinks.Add(cookie, new KeyValuePair<int, IGlobalStateDataSink>(priority, (IGlobalStateDataSink)sink));
        }

        public void UnadviseState(int cookie)
        {
            stateSinks.Remove(cookie);
        }

        public void RaiseGlobalNotify(int notifyId, object param1, object param2, object param3)
        {
            foreach (var sink in ByPriority(notifySinks.Values))
            {
                sink.OnGlobalNotify(notifyId, param1, param2, param3);
            }
        }

        private static List<T> ByPriority<T>(IEnumerable<KeyValuePair<int, T>> sinks)
        {
            var list = new List<KeyValuePair<int, T>>(sinks);
            list.Sort((a, b) => b.Key.CompareTo(a.Key));
            return list.ConvertAll(entry => entry.Value);
        }
    }
}
