/*
 * COM-visible entry object whose Configurations property returns the single
 * AutomationBridgeBusConfigurations created in its constructor, so every call gets the same
 * instance.
 */
using System.Runtime.InteropServices;

using torneTec.BusNavigator.BusNavigatorInterfaces.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems
{
    [ComVisible(true)]
    public class AutomationBridgeBusNavigator : IBusNavigator
    {
        AutomationBridgeBusConfigurations configs;
        public AutomationBridgeBusNavigator()
        {
            configs = new AutomationBridgeBusConfigurations();
        }
        public IBusConfigurations Configurations
        {
            get
            {
                return configs;
            }
        }
    }
}
