/*
 * Enumerates eight element categories: message, signal, communication matrix, gateway, controller,
 * system, filter and hardware.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
    public enum AccessorType
    {
        Message,
        Signal,
        CommunicationMatrix,
        Gateway,
        Controller,
        System,
        Filter,
        Hardware
    }
}
