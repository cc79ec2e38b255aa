// Stand-in for the host application's library torneTec.BusNavigator.Data.Model: the bus navigator's data model.
namespace torneTec.BusNavigator.Data.Model.Base.Interfaces
{
    public partial interface IBnObject
    {
        object Parent { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Enums
{
    public enum BusType
    {
        Can,
        Lin,
        FlexRay,
        Ethernet,
    }
}

namespace torneTec.BusNavigator.Data.Model.Extensions
{
    public static partial class BnObjectExtensions
    {
        /// <summary>The nearest object of type T up the Parent chain (the object itself excluded), or null.</summary>
        public static T GetParent<T>(this torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject bnObject) where T : class
        {
            object current = bnObject.Parent;
            while (current != null && !(current is T))
            {
                current = (current as torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject)?.Parent;
            }
            return current as T;
        }
    }
}

namespace torneTec.BusNavigator.Data.Model.Features.Interfaces
{
    public partial interface IBusConfiguration
    {
        bool GetRTICANMMVersion(out int major, out int minor, out int maintenance, out int build);
        bool GetRTILINMMVersion(out int major, out int minor, out int maintenance, out int build);
    }

    public partial interface IMonitoringConfigurationProvider
    {
        torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject GetBusObject();
    }
}
