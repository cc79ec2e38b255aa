// Stand-in for the host application's library torneTec.BusNavigator.Business.Enums: the business enums.

namespace torneTec.BusNavigator.Business.Enums
{
    public enum DialogResultCode
    {
        None,
        OK,
        Yes,
        No,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Help,
    }
}
