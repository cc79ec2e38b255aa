/*
 * Converts a scaling into the variable framework's IFxScaling, created under the given parent
 * object.
 */
using torneTec.Common.VariableFramework.VariableDescriptionModel;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.VariableDescriptionInfoService.Scaling
{
    public interface IScalingConverter
    {
        IFxScaling Create(IFxObject parent, IScaling scaling);
    }
}
