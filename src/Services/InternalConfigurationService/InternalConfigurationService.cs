/*
 * Keeps the list of bus manager wrappers and exposes their bus configurations as an indexable,
 * enumerable collection. It registers itself as IInternalConfigurationService on construction. It
 * raises ConfigurationAdded or ConfigurationRemoved as wrappers come and go, so listeners learn of
 * each change.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.ConfigurationService;
using torneTec.BusNavigator.Services.ConfigurationService;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.InternalConfigurationService
{
    public class InternalConfigurationService : IInternalConfigurationService
    {
        /// <summary>
        /// Allows duplicates and keeps insertion order, which Item and GetEnumerator follow.
        /// </summary>
        List<UltimateBusManagerWrapper> ultimateBusManagerWrappers = new List<UltimateBusManagerWrapper>();

        public InternalConfigurationService()
        {
            //Register own service
            BusNavigatorServiceProvider serviceProvider = new BusNavigatorServiceProvider();
            // The result of TryAddService is not checked, so construction succeeds whether or not
            // registration took place.
            serviceProvider.TryAddService(this, typeof(IInternalConfigurationService));
        }

        public bool AddBusConfiguration(UltimateBusManagerWrapper ultimateBusManagerWrapper)
        {
            // Appends before raising the event, so handlers already see the new entry. Always
            // returns true.
            ultimateBusManagerWrappers.Add(ultimateBusManagerWrapper);
            OnConfigurationAdded(new ConfigurationEventHandlerArgs(ultimateBusManagerWrapper.BusConfiguration));
            return true;
        }

        public bool RemoveBusConfiguration(UltimateBusManagerWrapper ultimateBusManagerWrapper)
        {
            // The event fires before removal, so handlers still find the wrapper through Count and
            // Item. Only the first matching entry is removed, and true is returned even if nothing
            // matched.
            OnConfigurationRemoved(new ConfigurationEventHandlerArgs(ultimateBusManagerWrapper.BusConfiguration));
            ultimateBusManagerWrappers.Remove(ultimateBusManagerWrapper);
            return true;
        }

        public UltimateBusManagerWrapper GetBusconfigurationBusConfiguration(BusNavigator.Automation.Internal.IBnBusConfiguration busConfiguration)
        {
            foreach (UltimateBusManagerWrapper bmw in ultimateBusManagerWrappers)
            {
                // Compares by reference, not by Equals. The first match wins, and null means no
                // wrapper holds this configuration.
                if ((object)bmw.BusConfiguration == busConfiguration)
                    return bmw;
            }
            return null;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            var collection = ultimateBusManagerWrappers.Select(a => (torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration)a.BusConfiguration);
            // Enumerates a snapshot copy, so adding or removing wrappers during enumeration does
            // not invalidate the enumerator.
            return new System.Collections.Generic.List<torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration>(collection).GetEnumerator();
        }

        public torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration Item(int index)
        {
            // An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the list.
            return (torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration)ultimateBusManagerWrappers[index].BusConfiguration;
        }

        // Class properties
        public int Count
        {
            get { return ultimateBusManagerWrappers.Count; }
        }

        // Events

        public event ConfigurationEventHandler ConfigurationAdded;
        public event ConfigurationEventHandler ConfigurationRemoved;

        public void OnConfigurationAdded(ConfigurationEventHandlerArgs args)
        {
            // Copy to a temporary variable to be thread-safe.
            ConfigurationEventHandler temp = ConfigurationAdded;
            if (temp != null)
                temp(this, args);
        }

        public void OnConfigurationRemoved(ConfigurationEventHandlerArgs args)
        {
            // Copy to a temporary variable to be thread-safe.
            ConfigurationEventHandler temp = ConfigurationRemoved;
            if (temp != null)
                temp(this, args);
        }
    }
}
