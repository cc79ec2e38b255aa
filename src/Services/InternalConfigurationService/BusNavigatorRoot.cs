/*
 * Root navigator object that owns a single configuration collection. The collection is created
 * once in the constructor and exposed as IBusConfigurations for the object's lifetime. Its name is
 * fixed, and Parent is a plain settable value.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.InternalConfigurationService
{
    using torneTec.BusNavigator.Data.Model.Base.Interfaces;
    using torneTec.BusNavigator.Data.Model.Configuration;
    using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
    using System.Runtime.CompilerServices;

    public class BusNavigatorRoot : IBusNavigator
    {
        private readonly BusNavigatorConfigurations configs;

        public BusNavigatorRoot()
        {
            this.configs = new BusNavigatorConfigurations();
        }

        public IBusConfigurations Configurations
        {
            get
            {
                return this.configs;
            }
        }

        public object Parent { get; set; }

        public string Name
        {
            get
            {
                return "Bus Navigator";
            }

            // Assigning a name always throws NotSupportedException, so callers must not try to
            // rename the root.
            set
            {
                throw new System.NotSupportedException();
            }
        }
    }
}
