// Stand-in for the host application's library torneTec.BusNavigator.BusConfigurationManager: the bus configuration manager and its serialization.
namespace torneTec.BusNavigator.BusConfigurationManager.SerializationV4
{
    public partial class BNVSerialization
    {
        public Monitor[] Monitor { get; set; }
    }

    public partial class Monitor
    {
        public string UniqueObjectIdentifier { get; set; }
    }

    public enum ProtocolType
    {
        Can,
        Eth,
        FlexRay,
        Lin,
    }

    public partial class MonitoringViewSettings
    {
    }
}
