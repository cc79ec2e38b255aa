/*
 * Builds calculated (virtual) variables inside a block group's variable collection. Each Create
 * method derives a name from a fixed prefix and a source name, and returns the variable already
 * stored under that name if there is one. Otherwise it configures a new VirtualVariableClass,
 * attaches dependent input signals and an optional output signal, and asks FormulaGenerator for
 * the formula. It then adds the variable to the collection and sets custom properties on the
 * instance that Add returns. CreateMergedVariable reads each entry's Cv64BitSignal, so those must
 * be set before it runs, and its result can be passed to CreateRawByteTransition as
 * cvMergedVariable.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
	using torneTec.Common.BasicVarDesc;
	using torneTec.BusNavigator.Automation.Internal;
	using System.Collections.Generic;

	/// <summary>
	/// Central class with functions for common calculated variables, needed in BN<br/>
	/// write access only in Application Layer
	/// </summary>
	public class CalculatedVariables
	{
		/// <summary>
		/// creates a Transition variable based on Typedefs and Scalings of source variable<br/>
		/// LimitInfo, Accessibility and Name are corrected, too<br/>
		/// If target is set to null, the calculated variable is created without output signal (needed for subgroup notifications)<br/>
		/// Couples Source to Input X of formula, to target via ouput
		/// </summary>
		/// <param name="blockGroup">BlockGroup of CalculatedVariables</param>
		/// <param name="source">source variable (physical signal, datagroup, other cv)</param>
		/// <param name="target">target variable (bit coded signal, cv)</param>
		public static IVDVariable CreateTransitionVariable(IVDBlockGroup blockGroup, IVDVariable source, IVDVariable target)
		{
			// Uses the default prefix, so a source named "Speed" gives a variable named
			// "CV_Trans_Speed".
			return CreateTransitionVariable("CV_Trans_", blockGroup, source, target);
		}

		/// <summary>
		/// creates a Transition variable based on Typedefs and Scalings of source variable<br/>
		/// LimitInfo, Accessibility and Name are corrected, too<br/>
		/// If target is set to null, the calculated variable is created without output signal (needed for subgroup notifications)<br/>
		/// Couples Source to Input X of formula, to target via ouput
		/// </summary>
		/// <param name="preFix">prefix of the calculated variable name</param>
		/// <param name="blockGroup">BlockGroup of CalculatedVariables</param>
		/// <param name="source">source variable (physical signal, datagroup, other cv)</param>
		/// <param name="target">target variable (bit coded signal, cv)</param>
		public static IVDVariable CreateTransitionVariable(string preFix, IVDBlockGroup blockGroup, IVDVariable source, IVDVariable target)
		{
			// Only assigned when a new variable is built; if the name already exists it stays null
			// and is never used.
			IVDVirtualVariable cvVariable = null;

			IVDVariableDescription varDesc = blockGroup.VariableDescription;

			string cvSourceName = preFix + source.Name;

			// The lookup is by name only. An existing variable is returned as is, without checking
			// its source or target, so a later call with the same source but a different target
			// yields the first variable unchanged.
			IVDVariable cvTransTest = ((IVDVariables)blockGroup.Variables).Item(cvSourceName);
			if (cvTransTest == null)
			{
				// Copies byte order, typedef and weak limits from the source and uses identity
				// scaling, so the value passes through unchanged. The variable gets write access.
				cvVariable = new VirtualVariableClass()
				{
					Name = cvSourceName,
					Description = "BNV Generated",
					ByteOrder = source.ByteOrder,
					Scaling = Scalings.GetIdentityScaling(varDesc),
					Typedef = source.Typedef,
					LimitInfo = { MinWeak = source.LimitInfo.MinWeak, MaxWeak = source.LimitInfo.MaxWeak },
					Accessibility = VDAccessibilityConstants.VDWriteAccess,
					Temporary = 0
				};

				// The source becomes the input named "x", which the summary describes as input X
				// of the formula.
				DependentSignal dsTransX = new DependentSignalClass()
				{
					Name = "x",
					ComponentType = VDVariableTypeConstants.VDVariableTypeDependentSignal,
					Type = VDDependentSignalTypes.VDDependentSignalTypeInput,
					ConversionMode = VDDependentSignalConversionModes.VDDependentSignalConversionSingleValue,
					Value = source,
					Temporary = 0
				};
				// The identity formula is requested from the same variable description as the
				// scaling above.
				cvVariable.Formula = FormulaGenerator.GetIdentityFormula(blockGroup.VariableDescription);
				cvVariable.InputSignals.Add(dsTransX);

				// A null target leaves the variable without any output signal, which the summary
				// says subgroup notifications rely on.
				if (target != null)
				{
					// The output dependent signal is named after the target and points at it.
					DependentSignal dsTransOut = new DependentSignalClass()
					{
						Name = target.Name,
						ComponentType = VDVariableTypeConstants.VDVariableTypeDependentSignal,
						Type = VDDependentSignalTypes.VDDependentSignalTypeInput,
						ConversionMode = VDDependentSignalConversionModes.VDDependentSignalConversionSingleValue,
						Value = target,
						Temporary = 0
					};

					cvVariable.OutputSignals.Add(dsTransOut);
				}
				// The object returned by Add replaces the local reference, and both custom
				// properties are set on that added object. This is why they are set after Add
				// rather than on cvVariable.
				cvTransTest = ((IVDVariables)blockGroup.Variables).Add((IVDVariable)cvVariable);
				((IVDUserData)cvTransTest).SetCustomProperty("ignoresh", 1);
				((IVDUserData)cvTransTest).SetCustomProperty("ignorecirc", 1);
			}
			// Returns either the variable found by name or the one just added.
			return cvTransTest;
		}

		/// <summary>
		/// Passes a null mode signal, so the mode-dependent branch of the full overload is never
		/// taken.
		/// </summary>
		public static IVDVirtualVariable CreateRxSignalVariable(IVDBlockGroup blockGroup, IBnPhysicalSignal physicalSignal, PhysicalSignalInfo dataSignal)
		{
			return CreateRxSignalVariable(blockGroup, physicalSignal, dataSignal, null);
		}

		/// <summary>
		/// creates a VariableBlock of type datagroup or real observer
		/// </summary>
		/// <param name="blockGroup"></param>
		/// <param name="physicalSignal"></param>
		/// <param name="dataSignal"></param>
		/// <param name="modeSignal"></param>
		/// <returns></returns>
		public static IVDVirtualVariable CreateRxSignalVariable(IVDBlockGroup blockGroup, IBnPhysicalSignal physicalSignal, PhysicalSignalInfo dataSignal, PhysicalSignalInfo modeSignal)
		{
			IVDVariableDescription varDesc = blockGroup.VariableDescription;

			IVDVirtualVariable cvRxSignal;
			// A physical signal named "EngineSpeed" gives the name "CV_EngineSpeed". The result of
			// the lookup is cast straight to IVDVirtualVariable.
			string cvSignalName = "CV_" + physicalSignal.Name;
			cvRxSignal = (IVDVirtualVariable)((IVDVariables)blockGroup.Variables).Item(cvSignalName);
			if (cvRxSignal == null)
			{
				// Byte order, scaling, typedef and weak limits all come from the physical signal
				// through helper calls, and the variable gets read access. BitCount is the typedef
				// size in bytes times 8, so a 4-byte typedef gives 32 bits starting at offset 0.
				cvRxSignal = new VirtualVariableClass()
				{
					Name = cvSignalName,
					Description = "BNV Generated",
					ByteOrder = ServiceHelper.GetByteOrderForSignal(physicalSignal),
					Scaling = Scalings.GetScalingForSignal(((IBnMessage)physicalSignal.Parent).Name, physicalSignal, blockGroup),
					Typedef = (Typedef)TypeDefs.GetTypeDefForSignal(physicalSignal, blockGroup),
					LimitInfo = { MinWeak = ServiceHelper.GetMinForSignal(physicalSignal), MaxWeak = ServiceHelper.GetMaxForSignal(physicalSignal) },
					BitOffset = 0,
					BitCount = TypeDefs.GetTypeDefForSignal(physicalSignal, blockGroup).SizeInBytes * 8,
					Accessibility = VDAccessibilityConstants.VDReadAccess,
					Temporary = 0
				};

				// The data input uses the individual conversion mode, unlike every other dependent
				// signal in this class, which uses single-value conversion.
				DependentSignal dsRxData = new DependentSignalClass()
				{
					Name = "data",
					ComponentType = VDVariableTypeConstants.VDVariableTypeDependentSignal,
					Type = VDDependentSignalTypes.VDDependentSignalTypeInput,
					ConversionMode = VDDependentSignalConversionModes.VDDependentSignalConversionIndividual,
					Value = dataSignal.VpPhysicalSignal,
					Temporary = 0
				};
				cvRxSignal.InputSignals.Add(dsRxData);

				// The direct cast runs before any mode check, so physicalSignal must be a CAN
				// signal even when no mode signal is given; otherwise it throws
				// InvalidCastException.
				IBnCANPhysicalSignal canSignal = (IBnCANPhysicalSignal)physicalSignal;
				// Both conditions must hold. A mode-dependent signal called without a mode signal,
				// or a mode signal given for a signal that is not mode-dependent, falls through to
				// the plain Rx formula.
				if (modeSignal != null && canSignal.ModeDependent == true)
				{
					DependentSignal dsRxMode = new DependentSignalClass()
					{
						Name = "mode",
						ComponentType = VDVariableTypeConstants.VDVariableTypeDependentSignal,
						Type = VDDependentSignalTypes.VDDependentSignalTypeInput,
						ConversionMode = VDDependentSignalConversionModes.VDDependentSignalConversionSingleValue,
						Value = modeSignal.VpPhysicalSignal,
						Temporary = 0
					};
					cvRxSignal.InputSignals.Add(dsRxMode);
					// The formula is built from the CAN data type, start bit, length, mode index
					// and byte layout, and is also given the variable itself.
					cvRxSignal.Formula = FormulaGenerator.GetRxModeDependentFormula(canSignal.DataType, blockGroup, cvRxSignal, physicalSignal.SignalStartBit, physicalSignal.Length, canSignal.ModeIndex, canSignal.ByteLayout);
				}
				else
				{
					// This uses the same inputs as the mode-dependent formula, minus the mode
					// index.
					cvRxSignal.Formula = FormulaGenerator.GetRxFormula(canSignal.DataType, blockGroup, cvRxSignal, physicalSignal.SignalStartBit, physicalSignal.Length, canSignal.ByteLayout);
				}

				// The added instance replaces the local one. Only "ignorecirc" is set here,
				// whereas the transition variable also sets "ignoresh".
				cvRxSignal = (IVDVirtualVariable)((IVDVariables)blockGroup.Variables).Add((IVDVariable)cvRxSignal);
				((IVDUserData)cvRxSignal).SetCustomProperty("ignorecirc", 1);
			}
			// Returns either the existing variable of that name or the newly added one.
			return cvRxSignal;
		}

		/// <summary>
		/// create a bittime variable (unsigned64 as real value)
		/// </summary>
		/// <param name="blockGroup"></param>
		/// <param name="physicalSignalInfo"></param>
		/// <param name="modeSignal"></param>
		/// <returns></returns>
		public static IVDVirtualVariable Create64BitVariable(IVDBlockGroup blockGroup, PhysicalSignalInfo physicalSignalInfo, PhysicalSignalInfo modeSignal)
		{
			IVDVirtualVariable cvRxSignal;
			IVDVariableDescription varDesc = blockGroup.VariableDescription;
			// A signal named "Rpm" gives "CV_64_Rpm", a separate name from the "CV_" variable that
			// CreateRxSignalVariable builds for the same signal.
			string cvSignalName = "CV_64_" + ((IBnPhysicalSignal)physicalSignalInfo.PhysicalSignal).Name;
			cvRxSignal = (IVDVirtualVariable)((IVDVariables)blockGroup.Variables).Item(cvSignalName);
			if (cvRxSignal == null)
			{
				// The type is fixed rather than taken from the signal: little-endian, identity
				// scaling, a UInt64 typedef with weak limits 0 to ulong.MaxValue, and read access.
				// Unlike the Rx variable, BitOffset and BitCount are not set.
				cvRxSignal = new VirtualVariableClass()
				{
					Name = cvSignalName,
					Description = "BNV Generated",
					ByteOrder = VDByteOrderConstants.VDByteOrderLittleEndian,
					Scaling = Scalings.GetIdentityScaling(varDesc),
					Typedef = (Typedef)TypeDefs.GetUInt64TypeDef(varDesc),
					LimitInfo = { MinWeak = 0, MaxWeak = ulong.MaxValue },
					Accessibility = VDAccessibilityConstants.VDReadAccess,
					Temporary = 0
				};

				// The input is the signal's VpPhysicalSignal, attached under the name "value".
				DependentSignal dsValue = new DependentSignalClass()
				{
					Name = "value",
					ComponentType = VDVariableTypeConstants.VDVariableTypeDependentSignal,
					Type = VDDependentSignalTypes.VDDependentSignalTypeInput,
					ConversionMode = VDDependentSignalConversionModes.VDDependentSignalConversionSingleValue,
					Value = physicalSignalInfo.VpPhysicalSignal,
					Temporary = 0
				};
				cvRxSignal.InputSignals.Add(dsValue);

				DependentSignal dsMode;
				// This applies the same rule as the Rx variable: a mode input and a mode-dependent
				// formula are used only when a mode signal is given and the signal is
				// mode-dependent.
				if (modeSignal != null && physicalSignalInfo.PhysicalSignal.ModeDependent == true)
				{
					dsMode = new DependentSignalClass()
					{
						Name = "mode",
						ComponentType =
						VDVariableTypeConstants.VDVariableTypeDependentSignal,
						Type = VDDependentSignalTypes.VDDependentSignalTypeInput,
						ConversionMode = VDDependentSignalConversionModes.VDDependentSignalConversionSingleValue,
						Value = modeSignal.VpPhysicalSignal,
						Temporary = 0
					};
					cvRxSignal.InputSignals.Add(dsMode);
					// The Tx mode-dependent generator receives the names of the value variable and
					// the mode variable, plus start bit, length, mode index and byte layout taken
					// from the physical signal.
					cvRxSignal.Formula = FormulaGenerator.GetTxModeDependentFormula(
						physicalSignalInfo.PhysicalSignal.DataType,
						blockGroup,
						cvRxSignal,
						physicalSignalInfo.VpPhysicalSignal.Name,
						(physicalSignalInfo.PhysicalSignal as IBnPhysicalSignal).SignalStartBit,
						(physicalSignalInfo.PhysicalSignal as IBnPhysicalSignal).Length,
						modeSignal.VpPhysicalSignal.Name,
						physicalSignalInfo.PhysicalSignal.ModeIndex,
						physicalSignalInfo.PhysicalSignal.ByteLayout);
				}
				else
				{
					// Without a mode, the Tx formula receives only the value variable's name with
					// start bit, length and byte layout.
					cvRxSignal.Formula = FormulaGenerator.GetTxFormula(physicalSignalInfo.PhysicalSignal.DataType,
						blockGroup,
						cvRxSignal,
						physicalSignalInfo.VpPhysicalSignal.Name,
						(physicalSignalInfo.PhysicalSignal as IBnPhysicalSignal).SignalStartBit,
						(physicalSignalInfo.PhysicalSignal as IBnPhysicalSignal).Length,
						physicalSignalInfo.PhysicalSignal.ByteLayout);
				}

				// Custom properties are set on the instance that Add returns.
				cvRxSignal = (IVDVirtualVariable)((IVDVariables)blockGroup.Variables).Add((IVDVariable)cvRxSignal);
				((IVDUserData)cvRxSignal).SetCustomProperty("ignorecirc", 1);
			}
			// Returns either the variable found by name or the one just added.
			return cvRxSignal;
		}

		/// <summary>
		/// Creates a VariableBlock of type calculated variable where several input variables are written into output variable
		/// </summary>
		/// <param name="blockGroup"></param>
		/// <param name="physicalSignalInfos"></param>
		/// <param name="physicalSignalInfoModeSignal"></param>
		/// <returns></returns>
		public static IVDVirtualVariable CreateMergedVariable(IVDBlockGroup blockGroup, List<PhysicalSignalInfo> physicalSignalInfos, PhysicalSignalInfo physicalSignalInfoModeSignal)
		{
			IVDVirtualVariable cvMergedSignal;
			IVDVariableDescription varDesc = blockGroup.VariableDescription;

			// The name is fixed, so a block group holds at most one merged variable, and a later
			// call with a different list returns the first one unchanged.
			string cvName = "CV_Merged";
			cvMergedSignal = (IVDVirtualVariable)((IVDVariables)blockGroup.Variables).Item(cvName);
			if (cvMergedSignal == null)
			{
				// Uses a UInt64 typedef with identity scaling and weak limits 0 to ulong.MaxValue,
				// with write access, matching the 64-bit variables it merges.
				cvMergedSignal = new VirtualVariableClass()
				{
					Name = cvName,
					Description = "BNV Generated",
					ByteOrder = VDByteOrderConstants.VDByteOrderLittleEndian,
					Scaling = Scalings.GetIdentityScaling(varDesc),
					Typedef = (Typedef)TypeDefs.GetUInt64TypeDef(varDesc),
					LimitInfo = { MinWeak = 0, MaxWeak = ulong.MaxValue },
					Accessibility = VDAccessibilityConstants.VDWriteAccess,
					Temporary = 0
				};

				// Each entry adds one input named after its Cv64BitSignal, so every entry needs
				// that set. An empty list adds no data inputs.
				foreach (PhysicalSignalInfo physicalSignalInfo in physicalSignalInfos)
				{
					DependentSignal dsValue = new DependentSignalClass()
					{
						ComponentType = VDVariableTypeConstants.VDVariableTypeDependentSignal,
						Name = physicalSignalInfo.Cv64BitSignal.Name,
						Type = VDDependentSignalTypes.VDDependentSignalTypeInput,
						Value = physicalSignalInfo.Cv64BitSignal,
						ConversionMode = VDDependentSignalConversionModes.VDDependentSignalConversionSingleValue,
						Temporary = 0
					};

					cvMergedSignal.InputSignals.Add(dsValue);
				}

				// The mode info also contributes its Cv64BitSignal, added after all data inputs.
				if (physicalSignalInfoModeSignal != null)
				{
					DependentSignal dsMode = new DependentSignalClass()
					{
						ComponentType = VDVariableTypeConstants.VDVariableTypeDependentSignal,
						Name = physicalSignalInfoModeSignal.Cv64BitSignal.Name,
						Type = VDDependentSignalTypes.VDDependentSignalTypeInput,
						Value = physicalSignalInfoModeSignal.Cv64BitSignal,
						ConversionMode = VDDependentSignalConversionModes.VDDependentSignalConversionSingleValue,
						Temporary = 0
					};

					cvMergedSignal.InputSignals.Add(dsMode);
				}

				// The formula is generated after all inputs are attached and receives the full
				// list and the mode info, including null.
				cvMergedSignal.Formula = FormulaGenerator.GetTXMergedFormula(cvMergedSignal, blockGroup, physicalSignalInfos, physicalSignalInfoModeSignal);
				// Custom properties are set on the instance that Add returns.
				cvMergedSignal = (IVDVirtualVariable)((IVDVariables)blockGroup.Variables).Add((IVDVariable)cvMergedSignal);
				((IVDUserData)cvMergedSignal).SetCustomProperty("ignorecirc", 1);
			}
			// Returns either the variable found by name or the one just added.
			return cvMergedSignal;
		}

		/// <summary>
		/// creates the raw byte transmition var
		/// </summary>
		/// <param name="blockGroup"></param>
		/// <returns></returns>
		public static IVDVirtualVariable CreateRawByteTransition(
			IVDBlockGroup blockGroup,
			IVDVariable vpRawSwitch,
			IVDVirtualVariable cvMergedVariable,
			IVDVariable vpRawByte,
			IVDVariable target)
		{
			IVDVirtualVariable cvRawSwitch;
			IVDVariableDescription varDesc = blockGroup.VariableDescription;
			// The name comes from the raw byte variable, so vpRawByte must not be null. A raw byte
			// named "Raw0" gives "CV_Raw0".
			string cvName = "CV_" + vpRawByte.Name;
			cvRawSwitch = (IVDVirtualVariable)((IVDVariables)blockGroup.Variables).Item(cvName);
			if (cvRawSwitch == null)
			{
				// Holds one byte: big-endian, a "UInt8Type" typedef looked up by name in the
				// variable description, weak limits 0 to 255, and write access.
				cvRawSwitch = new VirtualVariableClass()
				{
					Name = cvName,
					Description = "BNV Generated",
					ByteOrder = VDByteOrderConstants.VDByteOrderBigEndian,
					Scaling = Scalings.GetIdentityScaling(varDesc),
					Typedef = ((IVDTypedefs)varDesc.Typedefs).Item("UInt8Type"),
					LimitInfo = { MinWeak = 0, MaxWeak = 255 },
					Accessibility = VDAccessibilityConstants.VDWriteAccess,
					Temporary = 0
				};

				// The raw byte is always the first input. The optional inputs follow in a fixed
				// order: raw switch, then merged variable.
				DependentSignal dsRawSwitch = new DependentSignalClass()
				{
					Name = vpRawByte.Name,
					ComponentType = VDVariableTypeConstants.VDVariableTypeDependentSignal,
					Type = VDDependentSignalTypes.VDDependentSignalTypeInput,
					ConversionMode = VDDependentSignalConversionModes.VDDependentSignalConversionSingleValue,
					Value = vpRawByte,
					Temporary = 0
				};
				cvRawSwitch.InputSignals.Add(dsRawSwitch);

				// Each optional argument that is null is simply skipped. With all of them given,
				// the inputs are raw byte, raw switch and merged variable, and there is one output
				// to the target.
				if (vpRawSwitch != null)
				{
					DependentSignal dsRawByte = new DependentSignalClass()
					{
						Name = vpRawSwitch.Name,
						ComponentType = VDVariableTypeConstants.VDVariableTypeDependentSignal,
						Type = VDDependentSignalTypes.VDDependentSignalTypeInput,
						ConversionMode = VDDependentSignalConversionModes.VDDependentSignalConversionSingleValue,
						Value = vpRawSwitch,
						Temporary = 0
					};
					cvRawSwitch.InputSignals.Add(dsRawByte);
				}

				// The merged variable is attached under its own name.
				if (cvMergedVariable != null)
				{
					DependentSignal dsMergedVar = new DependentSignalClass()
					{
						Name = cvMergedVariable.Name,
						ComponentType = VDVariableTypeConstants.VDVariableTypeDependentSignal,
						Type = VDDependentSignalTypes.VDDependentSignalTypeInput,
						ConversionMode = VDDependentSignalConversionModes.VDDependentSignalConversionSingleValue,
						Value = cvMergedVariable,
						Temporary = 0
					};
					cvRawSwitch.InputSignals.Add(dsMergedVar);
				}

				// As in the transition variable, a null target leaves the variable without an
				// output signal.
				if (target != null)
				{
					DependentSignal dsTransOut = new DependentSignalClass()
					{
						Name = target.Name,
						ComponentType = VDVariableTypeConstants.VDVariableTypeDependentSignal,
						Type = VDDependentSignalTypes.VDDependentSignalTypeInput,
						ConversionMode = VDDependentSignalConversionModes.VDDependentSignalConversionSingleValue,
						Value = target,
						Temporary = 0
					};

					cvRawSwitch.OutputSignals.Add(dsTransOut);
				}

				// The formula generator receives the same four optional arguments, including any
				// nulls, so the formula can match which signals were attached.
				cvRawSwitch.Formula = FormulaGenerator.GetRawByteTransactionFormula(varDesc, vpRawByte, vpRawSwitch, cvMergedVariable, target);

				// Custom properties are set on the instance that Add returns.
				cvRawSwitch = (IVDVirtualVariable)((IVDVariables)blockGroup.Variables).Add((IVDVariable)cvRawSwitch);
				((IVDUserData)cvRawSwitch).SetCustomProperty("ignorecirc", 1);
			}
			// Returns either the variable found by name or the one just added.
			return cvRawSwitch;
		}
	}
}
