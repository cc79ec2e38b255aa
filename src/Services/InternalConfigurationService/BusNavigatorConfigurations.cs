/*
 * Holds bus configurations in an ordered in-memory list and raises ConfigurationAdded or
 * ConfigurationRemoved after each Add or Remove, with the affected configuration in the event
 * arguments. Enumeration, Item and Count all read that same list, so handlers already see the
 * changed collection when they run.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.InternalConfigurationService
{
    using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
    using torneTec.BusNavigator.Data.Model.Features.Interfaces;
    using torneTec.BusNavigator.Services.ConfigurationService;
    using System.Collections;
    using System.Collections.Generic;

    public class BusNavigatorConfigurations : IBusConfigurations
    {
        private readonly List<IBusConfiguration> configs = new();

        public event ConfigurationEventHandler ConfigurationAdded;

        public event ConfigurationEventHandler ConfigurationRemoved;

        public void Add(IBusConfiguration configuration)
        {
            // No duplicate or null check is made, so the same configuration can be added more than
            // once and each add raises its own event.
            this.configs.Add(configuration);
            this.OnConfigurationAdded(new(configuration));
        }

        public void Remove(IBusConfiguration configuration)
        {
            // List.Remove drops only the first match and ignores a missing item, but
            // ConfigurationRemoved is raised in either case.
            this.configs.Remove(configuration);
            this.OnConfigurationRemoved(new(configuration));
        }

        public IEnumerator GetEnumerator()
        {
            return this.configs.GetEnumerator();
        }

        /// <summary>
        /// The index is zero-based; an index outside 0 to Count - 1 throws
        /// ArgumentOutOfRangeException from the list.
        /// </summary>
        public IBusConfiguration Item(int index)
        {
            return this.configs[index];
        }

        public int Count
        {
            get
            {
                return this.configs.Count;
            }
        }

        private void OnConfigurationAdded(ConfigurationEventHandlerArgs args)
        {
            this.ConfigurationAdded?.Invoke(this, args);
        }

        private void OnConfigurationRemoved(ConfigurationEventHandlerArgs args)
        {
            this.ConfigurationRemoved?.Invoke(this, args);
        }
    }
}
