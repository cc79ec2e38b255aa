// Stand-in for the host application's library torneTec.BusNavigator.BusConfigurationManager: the serialization classes of the bus configuration files.
using System;
using System.Collections.Generic;

namespace torneTec.BusNavigator.BusConfigurationManager.SerializationV2
{
    public enum ProtocolType
    {
        CAN,
        LIN,
        FLEXRAY,
    }

    public enum KernelViewModeType
    {
        Chronological,
        Fixed,
    }

    public enum KernelSubViewModeType
    {
        Message,
        Signal,
    }

    public enum ScrollModeType
    {
        Auto,
        Manual,
    }

    public enum SortOrderType
    {
        None,
        Ascending,
        Descending,
    }

    public static partial class BNVSerialization
    {
        /// <summary>Maps one enum onto another by member name.</summary>
        public static T MapEnum<T>(object value)
        {
            return (T)Enum.Parse(typeof(T), value.ToString());
        }
    }

    public partial class MonitoringViewDefaultSetting
    {
        public List<MonitoringViewSettings> MonitoringViewSettings { get; set; }
    }

    public partial class MonitoringViewSettings
    {
        public KernelViewModeType KernelViewMode { get; set; }

        public KernelSubViewModeType KernelSubViewMode { get; set; }

        public ProtocolType ProtocolType { get; set; }

        public ScrollModeType ScrollMode { get; set; }

        public string Version { get; set; }

        public List<ConfiguredColumnsColumnSetting> ConfiguredColumns { get; set; }
    }

    public partial class ConfiguredColumnsColumnSetting
    {
        public string ID { get; set; }

        public int Width { get; set; }

        public SortOrderType SortOrder { get; set; }

        public bool IsConfigured { get; set; }
    }
}
