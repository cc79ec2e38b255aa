// Stand-in for the host application's library torneTec.Common.InterfaceDefinitions: the device interfaces.
namespace torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib
{
    public partial interface _Device
    {
        object VariableDescription { get; }
    }
}
