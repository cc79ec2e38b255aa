// Stand-in for the host application's library torneTec.BusNavigator.CmnDsBusNavigatorInterfaces: the update reasons.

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
