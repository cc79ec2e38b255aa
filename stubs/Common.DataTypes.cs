// Stand-in for the host application's library torneTec.Common.DataTypes: base data types.
namespace torneTec.Common.DataTypes
{
    public enum BaseType
    {
        Unknown,
    }
}
