/*
 * Exposes the configurations of IInternalConfigurationService through IBusConfigurations and keeps
 * no state of its own. Each member looks up the service again and forwards the call, so results
 * reflect the service's current contents.
 */
using System.Collections.Generic;

using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.InternalConfigurationService;
using torneTec.BusNavigator.BusNavigatorInterfaces.Interfaces;
using torneTec.BusNavigator.Automation.Internal;


namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems
{
    public class AutomationBridgeBusConfigurations : IBusConfigurations
    {
        #region IBusConfigurations Members

        public System.Collections.IEnumerator GetEnumerator()
        {
            return BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().GetEnumerator();
        }

        public IBnBusConfiguration Item(int index)
        {
            // Valid indexes and the failure on a bad index are whatever the service's Item
            // defines.
            return BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().Item(index);
        }

        public int Count
        {
            get
            {
                return BusNavigatorServiceProvider.GetService<IInternalConfigurationService>().Count;
            }
        }

        #endregion
    }
}
