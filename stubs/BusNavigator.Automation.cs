// Stand-in for the host application's library torneTec.BusNavigator.Automation: the automation interfaces of the bus navigator.
namespace torneTec.BusNavigator.Automation
{
    public enum BusType
    {
        CAN,
        LIN,
        FlexRay,
        Ethernet,
    }

    public enum DataBaseType
    {
        none,
        AdditionalDataBase,
    }
}

namespace torneTec.BusNavigator.Automation.Internal
{
    public partial interface IBnBusConfiguration
    {
        torneTec.BusNavigator.Internal.SystemType SystemType { get; }
    }

    public partial interface IBnCommunicationMatrix
    {
        torneTec.BusNavigator.Automation.DataBaseType DataBaseType { get; }
    }

    public partial interface IBnGateway
    {
    }

    public partial interface IBnHardware
    {
        torneTec.BusNavigator.Automation.BusType BusType { get; }
    }

    public partial interface IBnMessage
    {
        torneTec.BusNavigator.BusMessageType MessageType { get; }
    }

    public partial interface IBnMonitor
    {
    }
}
