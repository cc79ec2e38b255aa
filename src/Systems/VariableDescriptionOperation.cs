/*
 * Enumerates two operation kinds, Add as 0 and Reload as 1.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems
{
    public enum VariableDescriptionOperation
    {
        Add,
        Reload
    }
}
