/*
 * Declares a service, extending IConfigurationService, that keeps bus configurations as
 * UltimateBusManagerWrapper entries; these are added and removed with a bool result, looked up
 * from their IBnBusConfiguration, and read back by enumeration, index or Count.
 */
using System.Collections.Generic;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ConfigurationService;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.InternalConfigurationService
{
    public interface IInternalConfigurationService : IConfigurationService
    {
        // Methods
        bool AddBusConfiguration(UltimateBusManagerWrapper ultimateBusManagerWrapper);
        bool RemoveBusConfiguration(UltimateBusManagerWrapper ultimateBusManagerWrapper);
        UltimateBusManagerWrapper GetBusconfigurationBusConfiguration(IBnBusConfiguration busConfiguration);
        System.Collections.IEnumerator GetEnumerator();
        /// <summary>
        /// Item yields the IBnBusConfiguration rather than its wrapper;
        /// GetBusconfigurationBusConfiguration maps it back.
        /// </summary>
        IBnBusConfiguration Item(int index);

        // Properties
        int Count { get;}
    }
}
