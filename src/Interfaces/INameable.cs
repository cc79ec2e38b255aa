/*
 * Gives an object a read-only name; IInternalPlatform builds on it.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces
{
    public interface INameable
    {
        string Name { get; }
    }
}
