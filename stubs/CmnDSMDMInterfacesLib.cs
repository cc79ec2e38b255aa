// Stand-in for the host application's library torneTec.CmnDSMDMInterfacesLib: measurement access.

namespace torneTec.CmnDSMDMInterfacesLib
{
    public partial interface IDSMeasurementAccess
    {
    }
}
