// Stand-in for the host application's library torneTec.BusNavigator.Data.Model: the bus data model's interfaces, enums and extensions.
using torneTec.BusNavigator.Data.Model.Base.Interfaces;

namespace torneTec.BusNavigator.Data.Model.Base.Interfaces
{
    public partial interface IBnObject
    {
        IBnObject Parent { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Enums
{
    public enum BusType
    {
        Undefined,
        Can,
        CAN = Can,
        CanFd,
        FlexRay,
        Lin,
        LIN = Lin,
        Ethernet,
        Eth = Ethernet,
    }

    public enum ProtocolType
    {
        Undefined,
        CAN,
        K2DPackageCAN,
        ProtocolPackageFlexRay,
        PDU,
    }
}

namespace torneTec.BusNavigator.Data.Model.Configuration.Interfaces
{
    public partial interface IHardware
    {
        torneTec.BusNavigator.Data.Model.Bus.Enums.BusType BusType { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Extensions
{
    public static partial class BnObjectExtensions
    {
        /// <summary>The nearest object of type T up the parent chain, the object itself included.</summary>
        public static T GetParent<T>(this IBnObject bnObject) where T : class
        {
            for (IBnObject current = bnObject; current != null; current = current.Parent)
            {
                if (current is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
