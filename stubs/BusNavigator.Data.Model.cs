// Stand-in for the host application's library torneTec.BusNavigator.Data.Model: the bus navigator's data model (bus enums, configuration interfaces).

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
