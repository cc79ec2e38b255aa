// Stand-in for the host application's library torneTec.ToolAutomation.ControlDeskNG: the automation interfaces of the bus navigator.
namespace torneTec.ToolAutomation.ControlDeskNG
{
    public enum BusType
    {
        CAN,
        ETH,
        FLX,
        LIN,
    }

    public partial interface IBnBusNavigator
    {
    }
}
