/*
 * Immutable IVariableDescriptionContext. The constructor fixes the device name, whether an update
 * starts from a previous variable description, the description itself and a progress context, and
 * exposes them read-only.
 */
using torneTec.ControlDesk.ProgressBar;
using torneTec.ControlDesk.VariablesManagementInterfaces.Model;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
    internal class VariableDescriptionContext : IVariableDescriptionContext
    {
        /// <summary>
        /// Internal, so only this assembly creates contexts; the arguments are stored as given,
        /// without null checks.
        /// </summary>
        internal VariableDescriptionContext(string deviceName, bool updatingFromPreviousVariableDescription, IVariableDescription variableDescription, IProgressContext contextProgressBarContext)
        {
            DeviceName = deviceName;
            UpdatingFromPreviousVariableDescription = updatingFromPreviousVariableDescription;
            VariableDescription = variableDescription;
            ProgressContext = contextProgressBarContext;
        }

        public string DeviceName { get; }

        public bool UpdatingFromPreviousVariableDescription { get; }

        public IVariableDescription VariableDescription { get; }
        public IProgressContext ProgressContext { get; }
    }
}
