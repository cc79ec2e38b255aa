// Stand-in for the host application's library torneTec.BusNavigator.Services: the configuration and unique object identifier services' contracts.
using System;
using torneTec.BusNavigator.Data.Model.Configuration.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;

namespace torneTec.BusNavigator.Services.ConfigurationService
{
    public partial interface IConfigurationService
    {
        IBusNavigator Root { get; }
    }

    public partial class ConfigurationEventHandlerArgs : EventArgs
    {
        public ConfigurationEventHandlerArgs(IBusConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IBusConfiguration Configuration { get; }
    }

    public delegate void ConfigurationEventHandler(object sender, ConfigurationEventHandlerArgs args);
}

namespace torneTec.BusNavigator.Services.UniqueObjectIdentifierService
{
    public partial interface IUniqueObjectIdentifierService
    {
        event UniqueObjectIdentifierEventHandler UniqueObjectIdentifierAdvised;

        event UniqueObjectIdentifierEventHandler UniqueObjectIdentifierUnadvised;
    }

    public partial class UniqueObjectIdentifierEventHandlerArgs : EventArgs
    {
        public UniqueObjectIdentifierEventHandlerArgs(object affectedObject)
        {
            AffectedObject = affectedObject;
        }

        public object AffectedObject { get; }
    }

    public delegate void UniqueObjectIdentifierEventHandler(object sender, UniqueObjectIdentifierEventHandlerArgs args);
}
