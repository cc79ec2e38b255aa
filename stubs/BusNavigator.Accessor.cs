// Stand-in for the host application's library torneTec.BusNavigator.Accessor: the bus access manager interfaces.
namespace torneTec.BusNavigator.Accessor
{
    using System.Windows.Forms;

    public partial interface IBusAccessManager
    {
        IDataObject CreateClipBoardObject();

        IItemAccessor GetAccessor(object item);

        object GetItem(string serializationString);
    }

    public partial interface IItemAccessor
    {
    }

    public partial interface ISerializationInfo
    {
        string SerializationString { get; }
    }
}
