using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Exceptions;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Profiling;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService;
using torneTec.Common.ManagedResources;
using torneTec.InterfaceDefinitions.PlatformManagement.Automation;
using PlatformManagement = torneTec.InterfaceDefinitions.PlatformManagement.Automation;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces
{
    /// <summary>
    /// An internal app platform interface derived from Platform.
    /// </summary>
    public interface IInternalExperimentLinkedPlatform : IInternalPlatform, INameable
    {
        /// <summary>
        /// Loads the generic variable description for the platform.
        /// </summary>
        void LoadGenericVariableDescriptionForPlatform();
        /// <summary>
        /// Saves this instance.
        /// </summary>
        void Save();
    }
}
