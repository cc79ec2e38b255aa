using torneTec.BusNavigator.Automation.Internal;
using torneTec.Common.MessageHandler;
using System.Collections.Generic;
using torneTec.BusNavigator.BusNavigatorCommonTypes;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ErrorMessageService
{
	/// <summary>
	/// Keeps the bus manager wrappers in registration order and registers itself as
	/// IInternalConfigurationService when it is constructed.
	/// </summary>
	public class InternalConfigurationService : IInternalConfigurationService
	{
		List<UltimateBusManagerWrapper> ultimateBusManagerWrappers = new List<UltimateBusManagerWrapper>();

        /// <summary>
        /// Initializes a new instance of the <see cref="InternalConfigurationService"/> class.
        /// </summary>
		public InternalConfigurationService()
		{
			BusNavigatorServiceProvider serviceProvider = new BusNavigatorServiceProvider();
			serviceProvider.TryAddService(this, typeof(IInternalConfigurationService));
		}

        /// <summary>
        /// Adds the bus configuration.
        /// </summary>
        /// <param name="ultimateBusManagerWrapper">The ultimate bus manager wrapper.</param>
        /// <returns></returns>
		public bool AddBusConfiguration(UltimateBusManagerWrapper ultimateBusManagerWrapper)
		{
			// Duplicates are not checked. A wrapper added twice stays listed after a single
			// remove.
			ultimateBusManagerWrappers.Add(ultimateBusManagerWrapper);
			return true;
		}
        /// <summary>
        /// Removes the bus configuration.
        /// </summary>
        /// <param name="ultimateBusManagerWrapper">The ultimate bus manager wrapper.</param>
        /// <returns></returns>
		public bool RemoveBusConfiguration(UltimateBusManagerWrapper ultimateBusManagerWrapper)
		{
			
			// Removes only the first matching entry. Removing an unknown wrapper does nothing, yet
			// still returns true.
			ultimateBusManagerWrappers.Remove(ultimateBusManagerWrapper);
			return true;
		}



        /// <summary>
        /// Gets the busconfiguration bus configuration.
        /// </summary>
        /// <param name="busConfiguration">The bus configuration.</param>
        /// <returns></returns>
		public UltimateBusManagerWrapper GetBusconfigurationBusConfiguration(IBnBusConfiguration busConfiguration)
		{
			// Compares by reference and returns the first match. Returns null when no wrapper
			// holds that configuration.
			foreach(UltimateBusManagerWrapper wrapper in ultimateBusManagerWrappers)
			{
				if(wrapper.BusConfiguration == busConfiguration)
				return wrapper;
			}
			return null;
		}
	}
}
