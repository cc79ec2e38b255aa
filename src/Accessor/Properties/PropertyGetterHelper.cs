/*
 * Supplies the default value of a type, which PropertyGetterBase returns as every empty result.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor.Properties
{
    internal static class PropertyGetterHelper
    {
        public static T GetEmptyValue<T>()
        {
            return default(T);
        }
    }
}
