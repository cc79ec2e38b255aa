/*
 * A sub-PDU type with no behavior of its own. It passes its parent and block group straight to
 * FxIPdu.
 */
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter;
using torneTec.Common.BasicVarDesc;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FlexRayVariableDescriptionInfoService
{
    class FxSubIPdu : FxIPdu
    {
        public FxSubIPdu(IFxObject parent, IVDBlockGroup blockGroup) : base(parent, blockGroup)
        {
        }
    }
}
