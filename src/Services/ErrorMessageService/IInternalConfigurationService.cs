using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ErrorMessageService
{
	/// <summary>
	/// A registry that maps bus configurations to the wrapper that loaded them.
	/// </summary>
	public interface IInternalConfigurationService
	{
        /// <summary>
        /// Adds the bus configuration.
        /// </summary>
        /// <param name="ultimateBusManagerWrapper">The ultimate bus manager wrapper.</param>
        /// <returns></returns>
		bool AddBusConfiguration(UltimateBusManagerWrapper ultimateBusManagerWrapper);
        /// <summary>
        /// Removes the bus configuration.
        /// </summary>
        /// <param name="ultimateBusManagerWrapper">The ultimate bus manager wrapper.</param>
        /// <returns></returns>
		bool RemoveBusConfiguration(UltimateBusManagerWrapper ultimateBusManagerWrapper);
        /// <summary>
        /// Gets the busconfiguration bus configuration.
        /// </summary>
        /// <param name="busConfiguration">The bus configuration.</param>
        /// <returns></returns>
		UltimateBusManagerWrapper GetBusconfigurationBusConfiguration(IBnBusConfiguration busConfiguration);
	}
}
