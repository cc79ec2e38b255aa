// Stand-in for the host application's library torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib: device properties.

namespace torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib
{
    public partial interface IDeviceProperties
    {
        T GetPropertyValue<T>(string propertyName);
    }
}

namespace torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib
{
    public partial interface IDeviceProperties
    {
        void GetProperty(string name, out object value);
    }
}

namespace torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib
{
    public partial interface IDeviceState2
    {
        void GetState(int stateId, out object state);
    }
}
