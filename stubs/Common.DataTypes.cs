// Stand-in for the host application's library torneTec.Common.DataTypes: variable data types.
namespace torneTec.Common.DataTypes
{
    public enum VariableDataType
    {
        Unknown,
        Int8,
        UInt8,
        Int16,
        UInt16,
        Int32,
        UInt32,
        Int64,
        UInt64,
        Float,
        Double,
        USync,
        Int8Raw,
        UInt8Raw,
        Int16Raw,
        UInt16Raw,
        Int32Raw,
        UInt32Raw,
        Int64Raw,
        UInt64Raw,
        FloatRaw,
        DoubleRaw,
        USyncRaw,
    }
}
