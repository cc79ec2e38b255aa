/*
 * Supplies shared typedef entries for a variable description and picks the right one for a
 * physical bus signal. Each Get…TypeDef method looks up a fixed name in the description's Typedefs
 * collection and creates and registers the typedef only when the lookup yields null. Repeated
 * calls therefore reuse one entry per name instead of adding duplicates. GetTypeDefForSignal reads
 * a signal's data type code and Length and routes to one of these getters, so the getters' entries
 * are created lazily, on first need.
 */
using System;
using torneTec.Common.BasicVarDesc;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
    /// <summary>
    /// Holds only static helpers and no state; the variable description passed in owns every
    /// typedef that is created.
    /// </summary>
    public class TypeDefs
    {
        /// <summary>
        /// Returns the "UInt8Type" typedef of the given description, creating it on first use. The
        /// other nine getters below follow the same lookup-then-add pattern and differ only in
        /// name, base type, alignment and description text.
        /// </summary>
        internal static IVDTypedef GetUInt8TypeDef(IVDVariableDescription variableDescription) 
        {
            // The lookup by name is what makes the getter idempotent: a second call finds the
            // entry the first call added.
            IVDTypedef typeDef = variableDescription.Typedefs.Item("UInt8Type");
            // A null result means the name is not registered yet, so a new typedef is built and
            // added; otherwise the existing one is returned untouched.
            if (typeDef == null)
            {
                var td = new TypedefClass();
                td.BaseType = torneTec.Common.DataTypes.BaseType.BaseTypeUInt8;
                // Alignment matches the type's size in bytes across the getters: 1 for the 8-bit
                // types, 2 for 16-bit, 4 for 32-bit and Float32, 8 for 64-bit and Float64.
                td.Alignment = VDAlignmentConstants.VVDAlignment1;
                td.Description = "UInt8 data type";
                td.Name = "UInt8Type";
                // All ten getters use the same address mode, so only base type and alignment
                // distinguish the entries.
                td.AddressMode = VDAddressModeConstants.VVDAddressMode1;
                // The value returned by Add, not td itself, is what the caller receives, so
                // callers get the instance held in the collection.
                typeDef = variableDescription.Typedefs.Add(td);
            }

            return typeDef;
        }
        
        internal static IVDTypedef GetInt8TypeDef(IVDVariableDescription variableDescription) 
        {
            IVDTypedef typeDef = variableDescription.Typedefs.Item("Int8Type");
            if (typeDef == null)
            {
                var td = new TypedefClass();
                td.BaseType = torneTec.Common.DataTypes.BaseType.BaseTypeInt8;
                td.Alignment = VDAlignmentConstants.VVDAlignment1;
                td.Description = "Int8 data type";
                td.Name = "Int8Type";
                td.AddressMode = VDAddressModeConstants.VVDAddressMode1;
                typeDef = variableDescription.Typedefs.Add(td);
            }

            return typeDef;
        }
        
        internal static IVDTypedef GetUInt16TypeDef(IVDVariableDescription variableDescription) 
        {
            IVDTypedef typeDef = variableDescription.Typedefs.Item("UInt16Type");
            if (typeDef == null)
            {
                var td = new TypedefClass();
                td.BaseType = torneTec.Common.DataTypes.BaseType.BaseTypeUInt16;
                // 16-bit types use 2-byte alignment.
                td.Alignment = VDAlignmentConstants.VVDAlignment2;
                td.Description = "UInt16 data type";
                td.Name = "UInt16Type";
                td.AddressMode = VDAddressModeConstants.VVDAddressMode1;
                typeDef = variableDescription.Typedefs.Add(td);
            }

            return typeDef;
        }
        
        internal static IVDTypedef GetInt16TypeDef(IVDVariableDescription variableDescription) 
        {
            IVDTypedef typeDef = variableDescription.Typedefs.Item("Int16Type");
            if (typeDef == null)
            {
                var td = new TypedefClass();
                td.BaseType = torneTec.Common.DataTypes.BaseType.BaseTypeInt16;
                td.Alignment = VDAlignmentConstants.VVDAlignment2;
                td.Description = "Int16 data type";
                td.Name = "Int16Type";
                td.AddressMode = VDAddressModeConstants.VVDAddressMode1;
                typeDef = variableDescription.Typedefs.Add(td);
            }

            return typeDef;
        }
        
        internal static IVDTypedef GetUInt32TypeDef(IVDVariableDescription variableDescription) 
        {
            IVDTypedef typeDef = variableDescription.Typedefs.Item("UInt32Type");
            if (typeDef == null)
            {
                var td = new TypedefClass();
                td.BaseType = torneTec.Common.DataTypes.BaseType.BaseTypeUInt32;
                td.Alignment = VDAlignmentConstants.VVDAlignment4;
                td.Description = "UInt32 data type";
                td.Name = "UInt32Type";
                td.AddressMode = VDAddressModeConstants.VVDAddressMode1;
                typeDef = variableDescription.Typedefs.Add(td);
            }

            return typeDef;
        }
        
        internal static IVDTypedef GetInt32TypeDef(IVDVariableDescription variableDescription) 
        {
            IVDTypedef typeDef = variableDescription.Typedefs.Item("Int32Type");
            if (typeDef == null)
            {
                var td = new TypedefClass();
                td.BaseType = torneTec.Common.DataTypes.BaseType.BaseTypeInt32;
                td.Alignment = VDAlignmentConstants.VVDAlignment4;
                td.Description = "Int32 data type";
                td.Name = "Int32Type";
                td.AddressMode = VDAddressModeConstants.VVDAddressMode1;
                typeDef = variableDescription.Typedefs.Add(td);
            }

            return typeDef;
        }
        
        /// <summary>
        /// Float32 shares the 4-byte alignment of the 32-bit integer types.
        /// </summary>
        internal static IVDTypedef GetFloat32TypeDef(IVDVariableDescription variableDescription) 
        {
            IVDTypedef typeDef = variableDescription.Typedefs.Item("Float32Type");
            if (typeDef == null)
            {
                var td = new TypedefClass();
                td.BaseType = torneTec.Common.DataTypes.BaseType.BaseTypeFloat32;
                td.Alignment = VDAlignmentConstants.VVDAlignment4;
                td.Description = "Float32 data type";
                td.Name = "Float32Type";
                td.AddressMode = VDAddressModeConstants.VVDAddressMode1;
                typeDef = variableDescription.Typedefs.Add(td);
            }

            return typeDef;
        }
        
        /// <summary>
        /// Float64 uses 8-byte alignment, like the 64-bit integer types.
        /// </summary>
        internal static IVDTypedef GetFloat64TypeDef(IVDVariableDescription variableDescription) 
        {
            IVDTypedef typeDef = variableDescription.Typedefs.Item("Float64Type");
            if (typeDef == null)
            {
                var td = new TypedefClass();
                td.BaseType = torneTec.Common.DataTypes.BaseType.BaseTypeFloat64;
                td.Alignment = VDAlignmentConstants.VVDAlignment8;
                td.Description = "Float64 data type";
                td.Name = "Float64Type";
                td.AddressMode = VDAddressModeConstants.VVDAddressMode1;
                typeDef = variableDescription.Typedefs.Add(td);
            }

            return typeDef;
        }
        
        internal static IVDTypedef GetUInt64TypeDef(IVDVariableDescription variableDescription) 
        {
            IVDTypedef typeDef = variableDescription.Typedefs.Item("UInt64Type");
            if (typeDef == null)
            {
                var td = new TypedefClass();
                td.BaseType = torneTec.Common.DataTypes.BaseType.BaseTypeUInt64;
                td.Alignment = VDAlignmentConstants.VVDAlignment8;
                td.Description = "UInt64 data type";
                td.Name = "UInt64Type";
                td.AddressMode = VDAddressModeConstants.VVDAddressMode1;
                typeDef = variableDescription.Typedefs.Add(td);
            }

            return typeDef;
        }
        
        internal static IVDTypedef GetInt64TypeDef(IVDVariableDescription variableDescription) 
        {
            IVDTypedef typeDef = variableDescription.Typedefs.Item("Int64Type");
            if (typeDef == null)
            {
                var td = new TypedefClass();
                td.BaseType = torneTec.Common.DataTypes.BaseType.BaseTypeInt64;
                td.Alignment = VDAlignmentConstants.VVDAlignment8;
                td.Description = "Int64 data type";
                td.Name = "Int64Type";
                td.AddressMode = VDAddressModeConstants.VVDAddressMode1;
                typeDef = variableDescription.Typedefs.Add(td);
            }

            return typeDef;
        }

        /// <summary>
        /// Maps a signal to a typedef in the block group's variable description by choosing the
        /// smallest integer type whose width covers the signal's Length, or a float type for the
        /// float codes.
        /// </summary>
        internal static IVDTypedef GetTypeDefForSignal(Automation.Internal.IBnPhysicalSignal signal,
            IVDBlockGroup blockGroup)
        {
            // UInt8Type is the fallback for unknown data type codes and for integer lengths above
            // 64. This call registers UInt8Type in the description even when a different type is
            // returned.
            IVDTypedef typeDef = GetUInt8TypeDef(blockGroup.VariableDescription);

            // The direct cast throws InvalidCastException if the signal does not also implement
            // IBnCANPhysicalSignal. DataType is compared as an integer code from 0 to 3.
            switch ((int) ((Automation.Internal.IBnCANPhysicalSignal) signal).DataType)
            {
                // Thresholds are checked from smallest upward, so the first one that fits wins. An
                // unsigned signal with Length 12 fails the 8 test, passes the 16 test and gets
                // UInt16Type. A Length of 0 or less also lands on the 8-bit type.
                case 0: // unsigned integer
                    if (signal.Length <= 8)
                    {
                        typeDef = GetUInt8TypeDef(blockGroup.VariableDescription);
                        break;
                    }

                    if (signal.Length <= 16)
                    {
                        typeDef = GetUInt16TypeDef(blockGroup.VariableDescription);
                        break;
                    }

                    if (signal.Length <= 32)
                    {
                        typeDef = GetUInt32TypeDef(blockGroup.VariableDescription);
                        break;
                    }

                    // A Length above 64 matches no branch, and the UInt8Type fallback set before
                    // the switch is returned.
                    if (signal.Length <= 64)
                    {
                        typeDef = GetUInt64TypeDef(blockGroup.VariableDescription);
                        break;
                    }

                    break;

                // Same width ladder with signed types, for example Length 33 skips 8, 16 and 32
                // and yields Int64Type.
                case 1: // signed integer

                    if (signal.Length <= 8)
                    {
                        typeDef = GetInt8TypeDef(blockGroup.VariableDescription);
                        break;
                    }

                    if (signal.Length <= 16)
                    {
                        typeDef = GetInt16TypeDef(blockGroup.VariableDescription);
                        break;
                    }

                    if (signal.Length <= 32)
                    {
                        typeDef = GetInt32TypeDef(blockGroup.VariableDescription);
                        break;
                    }

                    if (signal.Length <= 64)
                    {
                        typeDef = GetInt64TypeDef(blockGroup.VariableDescription);
                        break;
                    }

                    break;

                // For the float codes Length is not consulted; the type comes from the code alone,
                // so a float signal of any length gets the same typedef.
                case 2: // float 32
                    return GetFloat32TypeDef(blockGroup.VariableDescription);

                case 3: // float64

                    return GetFloat64TypeDef(blockGroup.VariableDescription);
            }

            // Reached by both integer cases and by any code outside 0 to 3, which keeps the
            // UInt8Type fallback.
            return typeDef;
        }
    }
}
