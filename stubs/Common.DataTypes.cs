// Stand-in for the host application's library torneTec.Common.DataTypes: base data types.

namespace torneTec.Common.DataTypes
{
    public enum BaseType
    {
        BaseTypeUInt8,
        BaseTypeInt8,
        BaseTypeUInt16,
        BaseTypeInt16,
        BaseTypeUInt32,
        BaseTypeInt32,
        BaseTypeUInt64,
        BaseTypeInt64,
        BaseTypeFloat32,
        BaseTypeFloat64,
        Unknown,
        btBool,
        UnsignedByte = BaseTypeUInt8,
        UnsignedLongWord = BaseTypeUInt32,
        Double = BaseTypeFloat64,
        btChar = BaseTypeInt8,
        btUInt8 = BaseTypeUInt8,
        btInt16 = BaseTypeInt16,
        btUInt16 = BaseTypeUInt16,
        btInt32 = BaseTypeInt32,
        btUInt32 = BaseTypeUInt32,
        btInt64 = BaseTypeInt64,
        btUInt64 = BaseTypeUInt64,
        btFloat = BaseTypeFloat32,
        btDouble = BaseTypeFloat64,
    }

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
