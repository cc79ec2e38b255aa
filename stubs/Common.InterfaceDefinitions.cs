// Stand-in for the host application's library torneTec.Common.InterfaceDefinitions: the local experiment settings and the device interfaces.

namespace torneTec.Common.InterfaceDefinitions
{
    public partial interface IDSLocalExperimentSettings
    {
        object Stream { get; }
    }
}

namespace torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib
{
    public partial interface _Device
    {
        object VariableDescription { get; }
    }

    public partial interface IDeviceProperties
    {
        T GetPropertyValue<T>(string propertyName);
    }

    public partial interface IDeviceProperties
    {
        void GetProperty(string name, out object value);
    }

    public partial interface IDeviceState2
    {
        void GetState(int stateId, out object state);
    }
}
