/*
 * LDF variable description that passes the LIN bus type to its bus-monitoring base, built either
 * from an existing description or generically from a platform name.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.LDF
{
    using torneTec.BusNavigator.BusConfigurationDocument;

    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.DBC;
    using torneTec.Common.BasicVarDesc;

    public class BnLDFVariableDescription : BnBusMonitoringVariableDescription
    {
        public BnLDFVariableDescription(IVDVariableDescription variableDescription) : base(variableDescription, ConfigurationBusType.LIN)
        {
        }

        public BnLDFVariableDescription(string platformName) : base(platformName, ConfigurationBusType.LIN)
        {
        }
    }
}
