// Stand-in for the host application's library torneTec.PlatformObjects: platform objects' state and information access.
namespace torneTec.PlatformObjects.Common
{
    public partial interface IBasePlatform
    {
        object GetPlatformState(torneTec.InterfaceDefinitions.PlatformManagement.PlatformStates state);
    }

    public partial interface IPlatformInformation
    {
        object GetPlatformInformation(torneTec.InterfaceDefinitions.PlatformManagement.PlatformInformation information);
    }
}
