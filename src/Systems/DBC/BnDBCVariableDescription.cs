/*
 * Describes bus-monitoring variables for DBC. Both constructors forward to
 * BnBusMonitoringVariableDescription with the bus type fixed to DBC. One starts from an existing
 * variable description and the other starts from a platform name.
 */
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.Can;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.DBC
{
    public class BnDBCVariableDescription : BnBusMonitoringVariableDescription
    {
        #region Constructor

        public BnDBCVariableDescription(Common.BasicVarDesc.IVDVariableDescription variableDescription)
            : base(variableDescription, BnBusAdapterConst.BusType.DBC)
        {
        }

        public BnDBCVariableDescription(string platformName)
            : base(platformName, BusNavigatorConfigurationAdapter.Systems.Can.BnBusAdapterConst.BusType.DBC)
        {
        }

        #endregion
    }

}
