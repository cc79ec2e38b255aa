/*
 * Builds a placeholder tree under a given block group: an RT_PlaceHolder subgroup whose TX and RX
 * subgroups are filled with fixed lists of scalar variables. Each helper looks its item up by name
 * and creates it only when absent, so repeated calls reuse existing typedefs, scaling, groups and
 * variables instead of duplicating them. Typedefs and the scaling live in the block group's
 * variable description, while variables go into the receiving group, and each variable is built
 * with one of those shared types.
 */
using System;
using torneTec.Common.BasicVarDesc;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
	public class PlaceholderGenerator
	{
		public static IVDBlockGroup GeneratePlaceholderGroup(IVDBlockGroup blockGroup)
		{
			// All three typedefs and the Identical scaling are fetched or created before the
			// groups, because every variable added below is built with one of them.
			Typedef fltIeee64TypeTypeDef = (Typedef)CreateFltIeee64TypeTypeDef(blockGroup);
			Typedef uInt32TypeTypeDef = (Typedef)CreateUInt32TypeTypeDef(blockGroup);
			Typedef uInt8TypeTypeDef = (Typedef)CreateUInt8TypeTypeDef(blockGroup);
			IVDScaling scaling = CreateIdenticalScaling(blockGroup);
			
			// Subgroups are matched by name, so a second call on the same block group returns the
			// same RT_PlaceHolder with the same TX and RX children.
			IVDBlockGroup rt_PlaceHolder = CreateNewSubGroup(blockGroup, "RT_PlaceHolder");
			IVDBlockGroup tX = CreateNewSubGroup(rt_PlaceHolder, "TX");
			IVDBlockGroup rX = CreateNewSubGroup(rt_PlaceHolder, "RX");

			// RX
			CreateVariable(rX, "DeltaTime", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				double.MinValue, double.MaxValue, fltIeee64TypeTypeDef);
			// ID limits span the full unsigned 32-bit range, 0 to 4294967295, the same span as
			// UInt32Type; RXCounter below uses the same bounds.
			CreateVariable(rX, "ID", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 4294967295u, uInt32TypeTypeDef);
			// Byte-sized fields get 0 to 255, the whole range an unsigned byte can hold.
			CreateVariable(rX, "IDFormat", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(rX, "Length", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(rX, "RAW_Byte_1", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(rX, "RAW_Byte_2", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(rX, "RAW_Byte_3", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(rX, "RAW_Byte_4", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(rX, "RAW_Byte_5", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(rX, "RAW_Byte_6", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(rX, "RAW_Byte_7", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(rX, "RAW_Byte_8", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(rX, "RXCounter", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 4294967295u, uInt32TypeTypeDef);
			CreateVariable(rX, "RXStatus", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			// Double-typed fields take double.MinValue and double.MaxValue as weak limits, so the
			// limits add no bound beyond what the type itself can represent.
			CreateVariable(rX, "RXTime", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				double.MinValue, double.MaxValue, fltIeee64TypeTypeDef);

			// TX
			CreateVariable(tX, "APPLIDX", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(tX, "CheckEnable", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(tX, "CycleTime", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				double.MinValue, double.MaxValue, fltIeee64TypeTypeDef);
			CreateVariable(tX, "Cyclic", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(tX, "DelayTime", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				double.MinValue, double.MaxValue, fltIeee64TypeTypeDef);
			CreateVariable(tX, "Enable", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			// From here TX repeats the ID, IDFormat, Length and eight raw-byte fields of RX with
			// the same typedefs and limits.
			CreateVariable(tX, "ID", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 4294967295u, uInt32TypeTypeDef);
			CreateVariable(tX, "IDFormat", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(tX, "Kickout", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(tX, "Length", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(tX, "RAW_Byte_1", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(tX, "RAW_Byte_2", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(tX, "RAW_Byte_3", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(tX, "RAW_Byte_4", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(tX, "RAW_Byte_5", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(tX, "RAW_Byte_6", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(tX, "RAW_Byte_7", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(tX, "RAW_Byte_8", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);
			CreateVariable(tX, "TXStatus", scaling, VDByteOrderConstants.VDByteOrder_FixedLittleEndian,
				0, 255, uInt8TypeTypeDef);

			// The caller gets the RT_PlaceHolder group itself; TX and RX are reached through its
			// SubGroups by name.
			return rt_PlaceHolder;
		}

		/// <summary>
		/// Returns an existing variable with the same name untouched, even when its scaling,
		/// limits, byte order or typedef differ; only a newly built variable receives the
		/// arguments.
		/// </summary>
		private static IVDVariable CreateVariable(IVDBlockGroup blockGroup, string name, IVDScaling scaling,
			VDByteOrderConstants byteOrder, double minWeak, double maxWeak, Typedef typedef)
		{
			IVDVariable vdVariable = null;
			vdVariable = ((IVDVariables)blockGroup.Variables).Item(name);
			if (vdVariable == null)
			{
				// A new variable is read-only, takes the passed byte order and is weakly limited;
				// the nested LimitInfo initializer sets MinWeak and MaxWeak on the object
				// ScalarClass already holds instead of replacing it.
				ScalarClass scalarClass = new ScalarClass
				{
					Name = name,
					Description = "BNV Generated",
					Scaling = scaling,
					ByteOrder = byteOrder,
					LimitInfo =
					{
						MinWeak = minWeak,
						MaxWeak = maxWeak
					},
					Typedef = typedef,
					Accessibility = VDAccessibilityConstants.VDAccessibility_READ,
					FlagsBitfield = 0u
				};
				// The initializer leaves FlagsBitfield at 0, so after this OR it holds exactly 2.
				scalarClass.FlagsBitfield |= 2u;
				vdVariable = ((IVDVariables)blockGroup.Variables).Add(scalarClass);
			}
			return vdVariable;
		}

		/// <summary>
		/// Finds the UInt8Type typedef in the variable description reached from the block group,
		/// creating it as an unsigned byte with linear addressing only when no typedef of that name
		/// exists; an existing one is returned whatever its settings.
		/// </summary>
		private static IVDTypedef CreateUInt8TypeTypeDef(IVDBlockGroup blockGroup)
		{
			IVDVariableDescription variableDescription = blockGroup.VariableDescription;
			IVDTypedef vdTypedef = ((IVDTypedefs)variableDescription.Typedefs).Item("UInt8Type");
			if (vdTypedef == null)
			{
				TypedefClass typedefClass = new TypedefClass();
				typedefClass.BaseType = torneTec.Common.DataTypes.BaseType.UnsignedByte;
				typedefClass.Description = "Typedef generated by SDF Parser";
				typedefClass.Name = "UInt8Type";
				typedefClass.DepositBitfield = 4u;
				typedefClass.AddressMode = VDAddressModeConstants.VDAddressMode_Linear;
				vdTypedef = ((IVDTypedefs)variableDescription.Typedefs).Add(typedefClass);
			}
			return vdTypedef;
		}

		/// <summary>
		/// Same find-or-create pattern as UInt8Type, here with the UnsignedLongWord base type under
		/// the name UInt32Type.
		/// </summary>
		private static IVDTypedef CreateUInt32TypeTypeDef(IVDBlockGroup blockGroup)
		{
			IVDVariableDescription variableDescription = blockGroup.VariableDescription;
			IVDTypedef vdTypedef = ((IVDTypedefs)variableDescription.Typedefs).Item("UInt32Type");
			if (vdTypedef == null)
			{
				TypedefClass typedefClass = new TypedefClass();
				typedefClass.BaseType = torneTec.Common.DataTypes.BaseType.UnsignedLongWord;
				typedefClass.Description = "Typedef generated by SDF Parser";
				typedefClass.Name = "UInt32Type";
				typedefClass.DepositBitfield = 4u;
				typedefClass.AddressMode = VDAddressModeConstants.VDAddressMode_Linear;
				vdTypedef = ((IVDTypedefs)variableDescription.Typedefs).Add(typedefClass);
			}
			return vdTypedef;
		}

		/// <summary>
		/// Same find-or-create pattern for FltIeee64Type, backed by the Double base type and used
		/// for the time fields.
		/// </summary>
		private static IVDTypedef CreateFltIeee64TypeTypeDef(IVDBlockGroup blockGroup)
		{
			IVDVariableDescription variableDescription = blockGroup.VariableDescription;
			IVDTypedef vdTypedef = ((IVDTypedefs)variableDescription.Typedefs).Item("FltIeee64Type");
			if (vdTypedef == null)
			{
				TypedefClass typedefClass = new TypedefClass();
				typedefClass.BaseType = torneTec.Common.DataTypes.BaseType.Double;
				typedefClass.Description = "Typedef generated by SDF Parser";
				typedefClass.Name = "FltIeee64Type";
				typedefClass.DepositBitfield = 4u;
				typedefClass.AddressMode = VDAddressModeConstants.VDAddressMode_Linear;
				vdTypedef = ((IVDTypedefs)variableDescription.Typedefs).Add(typedefClass);
			}
			return vdTypedef;
		}

		/// <summary>
		/// Finds or creates the scaling named Identical, a linear scaling with factor 1 and offset
		/// 0, so a raw 42 stays 42 and is formatted with %g.
		/// </summary>
		private static IVDScaling CreateIdenticalScaling(IVDBlockGroup blockGroup)
		{
			_ = blockGroup.VariableDescription;
			string scalingName = "Identical";
			IVDScaling vdScaling = null;
			vdScaling = ((IVDScalings)((IVDVariableDescription)blockGroup.VariableDescription).Scalings).Item(scalingName);
			if (vdScaling == null)
			{
				LinearScalingClass linearScalingClass = new LinearScalingClass();
				linearScalingClass.Name = scalingName;
				linearScalingClass.Description = "Default scaling generated by SDF Parser";
				linearScalingClass.Factor = 1.0;
				linearScalingClass.Offset = 0.0;
				linearScalingClass.Format = "%g";
				linearScalingClass.Temporary = 0;
				vdScaling = ((IVDScalings)((IVDVariableDescription)blockGroup.VariableDescription).Scalings).Add(linearScalingClass);
			}
			return vdScaling;
		}

		/// <summary>
		/// Returns the subgroup with the given name from the parent's SubGroups, first adding an
		/// empty group carrying only that name when none exists; the result always comes from a
		/// fresh Item lookup, so the caller receives what the collection holds after the add.
		/// </summary>
		private static IVDBlockGroup CreateNewSubGroup(IVDBlockGroup vdBlockGroup, string name)
		{
			IVDBlockGroup iVDBlockGroup = ((IVDBlockGroups)vdBlockGroup.SubGroups).Item(name);
			if (iVDBlockGroup == null)
			{
				iVDBlockGroup = new BlockGroupClass();
				iVDBlockGroup.Name = name;
				((IVDBlockGroups)vdBlockGroup.SubGroups).Add(iVDBlockGroup as BlockGroup);
			}
			return ((IVDBlockGroups)vdBlockGroup.SubGroups).Item(name);
		}
	}
}
