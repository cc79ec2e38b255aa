/*
 * Its constructor only passes the parent to FxObject and ignores the scaling entry, so Name and ID
 * stay null.
 */
using torneTec.BusNavigator.BusConfigurationManager.Interfaces;
using torneTec.Common.BasicVarDesc;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.FlexRayVariableDescriptionInfoService
{
    internal class FxCompuMethod : FxObject, IFxCompuMethod
    {
        public FxCompuMethod(IFxObject parent, IVDMultiScalingEntry vdMultiScalingEntry)
            : base(parent)
        {

        }

        public string Name { get; private set; }
        public string ID { get; private set; }
    }
}
