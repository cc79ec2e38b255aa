// Stand-in for the host application's library torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib: device state interfaces.
namespace torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib
{
    public partial interface IDeviceState2
    {
        void GetState(int stateId, out object state);
    }
}
