// Stand-in for the host application's library torneTec.BusNavigator.Data.Model: the bus data model's enums and interfaces.

namespace torneTec.BusNavigator.Data.Model.Base.Interfaces
{
    public partial interface IBnUniqueIdentifier
    {
        string UniqueObjectIdentifier { get; set; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Enums
{
    public enum BusType
    {
        Can,
    }

    public enum ProtocolType
    {
        Standard,
        Can,
        SomeIp,
    }
}

namespace torneTec.BusNavigator.Data.Model.Configuration.Interfaces
{
    public partial interface IBusConfigurations
    {
        event torneTec.BusNavigator.Services.ConfigurationService.ConfigurationEventHandler ConfigurationAdded;

        event torneTec.BusNavigator.Services.ConfigurationService.ConfigurationEventHandler ConfigurationRemoved;

        void Add(Features.Interfaces.IBusConfiguration configuration);

        void Remove(Features.Interfaces.IBusConfiguration configuration);

        Features.Interfaces.IBusConfiguration Item(int index);

        int Count { get; }
    }

    public partial interface IBusNavigator
    {
        IBusConfigurations Configurations { get; }
    }
}

namespace torneTec.BusNavigator.Data.Model.Features.Interfaces
{
    public partial interface IBusConfiguration
    {
    }
}

namespace torneTec.BusNavigator.Data.Model.Bus.Enums
{
    /// <summary>The src spells the directions Rx/Tx and Receive/Transmit; they mean the same.</summary>
    public enum Direction
    {
        None,
        Rx,
        Tx,
        RxTx,
        Receive = Rx,
        Transmit = Tx,
    }
}

namespace torneTec.BusNavigator.Data.Model.Configuration.Interfaces
{
    public partial interface IProcessor
    {
    }
}
