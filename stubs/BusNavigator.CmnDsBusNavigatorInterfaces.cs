// Stand-in for the host application's library torneTec.BusNavigator.CmnDsBusNavigatorInterfaces.

namespace torneTec.BusNavigator.CmnDsBusNavigatorInterfaces
{
    public enum UpdateReason
    {
        UpdateReasonCreated,
        UpdateReasonLoaded,
        UpdateReasonSaved,
        UpdateReasonClosed,
        UpdateReasonSaveAs,
        UpdateReasonExported,
        UpdateReasonImported,
        UpdateReasonRenamed,
        UpdateReasonDeleted,
    }
}
