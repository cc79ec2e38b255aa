/*
 * Keeps the bus configurations of one navigator root and registers itself as the configuration
 * service when constructed. Add and remove update the root's Configurations collection and a
 * private list in step, and lookup searches that list.
 */
using System.Collections.Generic;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Services.ConfigurationService;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.InternalConfigurationService;

public class ConfigurationService : IConfigurationService
{
    private readonly IBusNavigator root;

    private List<IBusConfiguration> ultimateBusManagerWrappers = new();

    public ConfigurationService()
    {
        var serviceProvider = new BusNavigatorServiceProvider();
        serviceProvider.TryAddService(this, typeof(IConfigurationService));
        root = new BusNavigatorRoot();
    }

    public IBusNavigator Root => root;

    public bool AddBusConfiguration(IBusConfiguration busConfiguration)
    {
        root.Configurations.Add(busConfiguration);
        ultimateBusManagerWrappers.Add(busConfiguration);
        return true;
    }

    public bool RemoveBusConfiguration(IBusConfiguration busConfiguration)
    {
        root.Configurations.Remove(busConfiguration);
        ultimateBusManagerWrappers.Remove(busConfiguration);
        // The private list's Remove reports false for an absent item, but that result is ignored
        // and true is always returned.
        return true;
    }

    public IBusConfiguration GetBusConfigWrapperByBusConfiguration(IBusConfiguration busConfiguration)
    {
        // Using == on interface types compares references, so this returns the passed object
        // itself, or null for an equal but distinct instance.
        foreach (var wrapper in ultimateBusManagerWrappers)
            if (wrapper == busConfiguration)
                return wrapper;

        return null;
    }
}
