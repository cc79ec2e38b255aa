// Stand-in for the host application's library torneTec.BusNavigator.BusConfigurationManager: the serialised bus configuration.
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
}
