/*
 * Lets an object be saved through one parameterless call.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces
{
    public interface ISaveable
    {
        void Save();
    }
}
