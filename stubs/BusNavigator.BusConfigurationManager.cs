// Stand-in for the host application's library torneTec.BusNavigator.BusConfigurationManager: the serialisation format's enums.
namespace torneTec.BusNavigator.BusConfigurationManager.SerializationV4
{
    public enum ProtocolType
    {
        Can,
        Lin,
        FlexRay,
        Eth,
    }
}
