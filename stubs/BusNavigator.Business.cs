// Stand-in for the host application's library torneTec.BusNavigator.Business: the business layer's enums.
namespace torneTec.BusNavigator.Business.Enums
{
    public enum SystemType
    {
        Unknown,
    }
}
