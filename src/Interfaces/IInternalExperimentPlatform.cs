/*
 * Extends the platform contract with loading a generic variable description for the platform and
 * saving.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces
{
    public interface IInternalExperimentPlatform : IInternalPlatform, INameable
    {
        void LoadGenericVariableDescriptionForPlatform();
        void Save();
    }
}
