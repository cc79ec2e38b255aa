/*
 * Declares callback shapes for platform events and for variable-description events, whose handlers
 * get a context holding the device name, an update flag, the description and a progress context;
 * the two description delegates share a signature but are distinct types.
 */
using torneTec.ControlDesk.VariablesManagementInterfaces.Model;
using torneTec.ControlDesk.ProgressBar;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
    public delegate void PlatformEventHandler(object sender, PlatformEventArgs platformEventArgs);

    public interface IVariableDescriptionContext
    {
        string DeviceName { get; }
        bool UpdatingFromPreviousVariableDescription { get; }
        IVariableDescription VariableDescription { get; }
        IProgressContext ProgressContext { get; }
    }

    public delegate void VariableDescriptionEventHandler(object sender, IVariableDescriptionContext variableDescriptionContext);
    public delegate void VariableDescriptionToBeEventHandler(object sender, IVariableDescriptionContext variableDescriptionContext);
}
