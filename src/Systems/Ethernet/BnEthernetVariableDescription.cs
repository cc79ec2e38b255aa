/*
 * Ethernet variable description that passes the ETH bus type to its bus-monitoring base, built
 * either from an existing description or generically from a platform name.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.Ethernet
{
    using torneTec.BusNavigator.BusConfigurationDocument;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.DBC;
    using torneTec.Common.BasicVarDesc;

    public class BnEthernetVariableDescription : BnBusMonitoringVariableDescription
    {
        public BnEthernetVariableDescription(IVDVariableDescription variableDescription) : base(variableDescription, ConfigurationBusType.ETH)
        {
        }

        public BnEthernetVariableDescription(string platformName) : base(platformName, ConfigurationBusType.ETH)
        {
        }
    }
}
