// Stand-in for the host application's library torneTec.Common.DataTypes: base data types.

namespace torneTec.Common.DataTypes
{
}

namespace torneTec.Common.DataTypes
{
    public enum BaseType
    {
        BaseTypeUInt8,
        UnsignedByte = BaseTypeUInt8,
        BaseTypeInt8,
        BaseTypeUInt16,
        BaseTypeInt16,
        BaseTypeUInt32,
        UnsignedLongWord = BaseTypeUInt32,
        BaseTypeInt32,
        BaseTypeUInt64,
        BaseTypeInt64,
        BaseTypeFloat32,
        BaseTypeFloat64,
        Double = BaseTypeFloat64,
        Unknown,
    }
}
