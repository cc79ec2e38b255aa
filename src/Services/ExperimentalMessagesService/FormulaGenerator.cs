/*
 * Builds expression strings in a formula language and registers them, by name, in a variable
 * description's formula collection, so that signal values can be decoded from or encoded into a
 * 64-bit message word. Each generator derives a name, returns the existing formula if the
 * collection already holds one with that name, and otherwise creates a FormulaClass with its
 * parameters and expression text, adds it and returns the added formula. RX generators extract bit
 * fields from a "data" parameter, TX generators shift a "value" parameter into position, merged
 * generators OR several signals together, and the raw-byte generator selects one byte. Motorola
 * byte layout (byteLayout 2) is handled by remapping the start bit with the private helper and
 * reordering bytes in the expression. Because lookup is by name only, a later call with different
 * arguments does not change a formula that already exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.BasicVarDesc;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
    /// <summary>
    /// Offers methods for generating Formulas for BuSNavigator BlockGroups.
    /// </summary>
    public class FormulaGenerator
    {
        /// <summary>
        /// Gets the formula IDENTITY. If it does not exist it will be created.
        /// </summary>
        /// <param name="variableDescription">The variable description.</param>
        /// <returns></returns>
        public static Formula GetIdentityFormula(IVDVariableDescription variableDescription)
        {
            Formula formula = null;
            // The indexer yields null for an absent name, which the following check relies on;
            // every generator here uses this same get-or-create pattern.
            formula = variableDescription.Formulas["Identity"];

            if (formula == null)
            {
                // The only parameter is named x so that the expression text "x" refers to it; Size
                // and Temporary are 0 here as in every parameter this class builds.
                FormulaParameterClass para = new FormulaParameterClass();
                para.Name = "x";
                para.Size = 0;
                para.Temporary = 0;

                formula = new FormulaClass();
                formula.Name = "Identity";
                formula.Description = "f(x) = x";
                formula.Formula = "x";
                formula.FormulaParameters.Add(para);
                formula.Temporary = 0;
                variableDescription.Formulas.Add(formula);
                // The formula is read back by name after adding, so the returned object is
                // whatever the collection yields for "Identity", the same thing later calls
                // receive.
                formula = variableDescription.Formulas["Identity"];
            }
            return formula;
        }

        /// <summary>
        /// Builds an expression that extracts bitCount bits starting at startBit from the signal
        /// named dependantSignalName, which is also the formula's only parameter. Example: startBit
        /// 8, bitCount 4 and signal S give "(long(S) &gt;&gt; 8) &amp; ((1 &lt;&lt;4) - 1)", i.e.
        /// bits 8 to 11 of S as a value from 0 to 15. No byte-layout conversion is applied here.
        /// </summary>
        internal static Formula GetSignalRXFormula(IVDVirtualVariable virtualVariable, int startBit, int bitCount, IVDBlockGroup blockGroup, string dependantSignalName)
        {
            // The name joins the block group path and the virtual variable name, then turns every
            // "/" into "__": path "Grp/Sub" and variable "Speed" give
            // "BNV_Formula__Grp__Sub__Speed". The RX, TX and merged generators share this scheme,
            // so one virtual variable in one block group maps to a single formula, whichever
            // generator created it first.
            string formulaName = "BNV_Formula__" + blockGroup.PathName + "/" + virtualVariable.Name;
            formulaName = formulaName.Replace("/","__");

            // Lookup is by name only: an existing formula is returned unchanged, even when
            // startBit or bitCount differ from the values it was built with.
            Formula formula = blockGroup.VariableDescription.Formulas[formulaName];
            if (formula == null)
            {
                FormulaParameterClass para = new FormulaParameterClass();
                para.Name = dependantSignalName;
                para.Size = 0;
                para.Temporary = 0;

                formula = new FormulaClass();
                formula.Name = formulaName;
                formula.Formula = "(long(" + dependantSignalName + ") >> " + startBit + ") & ((1 <<" + (bitCount) + ") - 1)";
                formula.Description = "";
                formula.FormulaParameters.Add(para);
                formula.Temporary = 0;
                // The result of Add is what the method returns, not the local object, so callers
                // hold what the collection stores.
                formula = blockGroup.VariableDescription.Formulas.Add(formula);
            }
            return formula;
        }

        /// <summary>
        /// Combines the dependent signals into one 64-bit value by bitwise OR, the first in the
        /// lowest byte and each further one 8 bits higher; every signal also becomes a parameter,
        /// in list order.
        /// </summary>
        internal static Formula GetRXMergedFormula(IVDVirtualVariable virtualVariable, IVDBlockGroup blockGroup, List<IVDDependentSignal> dependentSignals)
        {
            string formulaName = "BNV_Formula__" + blockGroup.PathName + "/" + virtualVariable.Name;
            formulaName = formulaName.Replace("/", "__");

            Formula formula = blockGroup.VariableDescription.Formulas[formulaName];
            if (formula == null)
            {
                // The expression text starts empty because the loop appends one OR term per
                // signal.
                formula = new FormulaClass();
                formula.Name = formulaName;
                formula.Description = "";
                formula.Formula = "";
                formula.Temporary = 0;

                // ctr is the shift for the current signal and advances 0, 8, 16 and so on, so
                // signals A, B, C give "long(A)|long(long(B)<<8)|long(long(C)<<16)". Values are
                // not masked, so a signal wider than 8 bits overlaps the bits of the next one.
                int ctr = 0;
                foreach (IVDDependentSignal ds in dependentSignals)
                {
                    FormulaParameterClass para = new FormulaParameterClass();
                    para.Name = ds.Name;
                    para.Size = 0;
                    para.Temporary = 0;
                    formula.FormulaParameters.Add(para);

                    // The first signal needs no shift, so it is written without the inner
                    // long(...<<...) wrapper.
                    if (ctr == 0)
                    {
                        formula.Formula = formula.Formula + "long(" + ds.Name + ")|";
                    }
                    else
                    {
                        formula.Formula = formula.Formula + "long(long(" + ds.Name + ")<<" + ctr + ")|";
                    }

                    ctr = ctr + 8;

                }
                // Drops the trailing "|" the loop leaves. dependentSignals must not be empty: with
                // no signals the text is empty, Remove receives index -1 and throws
                // ArgumentOutOfRangeException.
                formula.Formula = formula.Formula.Remove(formula.Formula.Length - 1, 1);
                formula = blockGroup.VariableDescription.Formulas.Add(formula);
            }
            return formula;
        }

        /// <summary>
        /// Gets the rx mode dependent formula. If it does not exist it will be created.
        /// The formula generated will adjust for n bit sizes.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="blockgroup">The blockgroup.</param>
        /// <param name="virtualVariable">The virtual variable.</param>       
        /// <param name="signalStartBit">The signal start bit.</param>
        /// <param name="length">The length.</param>
        /// <param name="modeindex">The modeindex.</param>
        /// <param name="byteLayout">The dsByteLayout</param>
        /// <returns></returns>
        public static Formula GetRxModeDependentFormula(Int32 dataType, IVDBlockGroup blockgroup, IVDVirtualVariable virtualVariable,  int signalStartBit, int length, int modeindex, int byteLayout)
        {
            // The expression reads the raw 64-bit message through the parameter "data"; for
            // Motorola layout it reads the byte-reordered form of data instead, and the start bit
            // is converted to match that order.
            string DataSourceName = "data";
            if (byteLayout == 2) // Motorola Format
            {
                // The start bit is remapped before the lookup, but the converted value only
                // matters when a new formula is created; the arithmetic is worked through in
                // GetMotorolaFLSBStartbitConvertedToIntel.
                signalStartBit = GetMotorolaFLSBStartbitConvertedToIntel(signalStartBit);
                DataSourceName = "(LEBytesToUInt64(BEUInt64ToBytes(data)) [0])"; //Convert data to intel format for calculation
            }

            string formulaName = "BNV_Formula__" + blockgroup.PathName + "/" + virtualVariable.Name;
            formulaName = formulaName.Replace("/", "__");

            Formula formula = blockgroup.VariableDescription.Formulas[formulaName];
            if (formula == null)
            {
                formula = new FormulaClass();
                formula.Name = formulaName;
                formula.Description = "";
                formula.Temporary = 0;

                // The parameters are added in the order data, mode, and the expression text refers
                // to both by these literal names.
                FormulaParameterClass para1 = new FormulaParameterClass();
                para1.Name = "data";
                para1.Size = 0;
                para1.Temporary = 0;

                FormulaParameterClass para2 = new FormulaParameterClass();
                para2.Name = "mode";
                para2.Size = 0;
                para2.Temporary = 0;

                formula.FormulaParameters.Add(para1);
                formula.FormulaParameters.Add(para2);

                // dataType selects how the extracted bits are interpreted. There is no default
                // case, so for any value other than 0 to 3 the formula is added without expression
                // text being set here.
                switch (dataType)
                {
                    // Unsigned field of length bits: start bit 4 and length 8 shift data right by
                    // 4 and mask with 255. The trailing "if (mode == k) else NaN" yields the field
                    // only while the mode parameter equals modeindex, and NaN otherwise.
                    case 0: // Numeric
                        formula.Formula = "long(long((long(" + DataSourceName + ") >> " + signalStartBit +
                                        ")) & ((1 << long(" + length + ")) - 1))" +
                                        " if (mode == " + modeindex + ") else NaN";
                        break;

                    // Two's complement of the length-bit field, computed as its low length-1 bits
                    // minus 2^(length-1) times its top bit. Example with length 8: field 240 has
                    // low bits 112 and top bit 1, giving 112 - 128 = -16; field 112 gives 112 - 0
                    // = 112.
                    case 1: // Signed
                        formula.Formula = "long((((long(" + DataSourceName + ") >> " + signalStartBit +
                                        ") & ((1 << " + length + ") - 1)) & ((1 << (" + length +
                                        " - 1)) - 1)) - ((1 << (" + length + " - 1)) * (((long(" + DataSourceName + ") >> " + signalStartBit +
                                        ") & ((1 << " + length + ") - 1)) >> (" + length + " - 1))))" +
                                        " if (mode == " + modeindex + ") else NaN";
                        break;

                    // Masks the 32 bits from the start bit (4294967295 is 2^32 - 1), passes them
                    // through UInt32ToBytes and BytesToFP32 and takes element [0]; length does not
                    // enter this case.
                    case 2: // Floating point (32 bit)
                        formula.Formula = "BytesToFP32(UInt32ToBytes(((long(" + DataSourceName + ") >> " + signalStartBit +
                                        ") & 4294967295)))[0]" + " if (mode == " + modeindex + ") else NaN";
                        break;

                    // Same pattern for 64 bits, with the mask 2^64 - 1 and the UInt64ToBytes and
                    // BytesToFP64 conversions.
                    case 3:// Floating point (64 bit)
                        formula.Formula = "BytesToFP64(UInt64ToBytes(((long(" + DataSourceName + ") >> " + signalStartBit +
                                        ") & 18446744073709551615)))[0]" + " if (mode == " + modeindex + ") else NaN";
                        break;
                }
                formula = blockgroup.VariableDescription.Formulas.Add(formula);
            }
            return formula;
        }

        /// <summary>
        /// Gets the rx formula. If it does not exist it will be created.
        /// The formula generated will adjust for n bit sizes.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="blockgroup">The blockgroup.</param>
        /// <param name="virtualVariable">The virtual variable.</param>
        /// <param name="signalStartBit">The signal start bit.</param>
        /// <param name="length">The length.</param>
        /// <param name="byteLayout">The dsByteLayout</param>
        /// <returns></returns>
        public static Formula GetRxFormula(Int32 dataType, IVDBlockGroup blockgroup, IVDVirtualVariable virtualVariable, int signalStartBit, int length, int byteLayout)
        {
            // Same data source and Motorola handling as GetRxModeDependentFormula, but with no
            // mode parameter, so the decoded value is produced for every message.
            string DataSourceName = "data";
            if (byteLayout == 2) // Motorola Format
            {
                signalStartBit = GetMotorolaFLSBStartbitConvertedToIntel(signalStartBit);
                DataSourceName = "(LEBytesToUInt64(BEUInt64ToBytes(data)) [0])"; //Convert data to intel format for calculation
            }

            string formulaName = "BNV_Formula__" + blockgroup.PathName + "/" + virtualVariable.Name;
            formulaName = formulaName.Replace("/", "__");

            Formula formula = blockgroup.VariableDescription.Formulas[formulaName];

            if (formula == null)
            {
                formula = new FormulaClass();
                formula.Name = formulaName;
                formula.Description = "";
                formula.Temporary = 0;

                FormulaParameterClass para1 = new FormulaParameterClass();
                para1.Name = "data";
                para1.Size = 0;
                para1.Temporary = 0;
                // "data" is the only parameter of this formula.
                formula.FormulaParameters.Add(para1);

                // The four cases build the same expressions as in GetRxModeDependentFormula
                // without the trailing mode condition; the worked examples there apply unchanged.
                switch (dataType)
                {
                    case 0: // Numeric
                        formula.Formula = "long(long((long(" + DataSourceName + ") >> " + signalStartBit + ")) & ((1 << long(" + length + ")) - 1))";
                        break;

                    case 1: // Signed
                        formula.Formula = "long((((long(" + DataSourceName + ") >> " + signalStartBit + ") & ((1 << " + length + ") - 1))" +
                            " & ((1 << (" + length + " - 1)) - 1)) - ((1 << (" + length +
                            " - 1)) * (((long(" + DataSourceName + ") >> " + signalStartBit + ") & ((1 << " + length + ") - 1)) >> (" + length + " - 1))))";
                        break;
                    case 2: // Floating point
                        formula.Formula = "BytesToFP32(UInt32ToBytes(((long(" + DataSourceName + ") >> " + signalStartBit + ") & 4294967295)))[0]";
                        break;
                    case 3:// Floating point
                        formula.Formula = "BytesToFP64(UInt64ToBytes(((long(" + DataSourceName + ") >> " + signalStartBit + ") & 18446744073709551615)))[0]";
                        break;
                }
                formula = blockgroup.VariableDescription.Formulas.Add(formula);
            }
            return formula;
        }

        /// <summary>
        /// Gets the raw byte transaction formula.
        /// </summary>
        /// <param name="variableDescription">The variable description.</param>
        /// <param name="sourceRawByte">The source raw byte.</param>
        /// <param name="sourceRawSwitch">The source raw switch.</param>
        /// <param name="sourceMerged">The source merged.</param>
        /// <param name="targetRawByte">The target raw byte.</param>
        /// <returns></returns>
        internal static Formula GetRawByteTransactionFormula(IVDVariableDescription variableDescription, 
            IVDVariable sourceRawByte, IVDVariable sourceRawSwitch, IVDVariable sourceMerged, IVDVariable targetRawByte)
        {
            // Named from the target variable alone, without a block group path, so one formula per
            // target name exists in variableDescription.
            string formulaName = "BNV_Formula__" + targetRawByte.Name;
            formulaName = formulaName.Replace("/", "__");

            // The last character of the target name is parsed as a 1-based byte number and made
            // 0-based: a name ending in 3 gives i = 2 and a shift of 8 * i = 16 below. The name
            // must end in a digit, otherwise Int32.Parse throws FormatException; only that final
            // digit is read.
            int i = Int32.Parse(targetRawByte.Name.Substring(targetRawByte.Name.Length-1));
            i -= 1;
            
            Formula formula = variableDescription.Formulas[formulaName];
            if (formula == null)
            {
                formula = new FormulaClass();
                formula.Name = formulaName;
                formula.Description = "";
                formula.Temporary = 0;
                // Parameters are added in the order raw byte, switch, merged, each optional one
                // only when it is given.
                FormulaParameterClass param = new FormulaParameterClass();
                param.Name = sourceRawByte.Name;
                param.Size = 0;
                param.Temporary = 0;
                formula.FormulaParameters.Add(param);

                if (sourceRawSwitch != null)
                {
                    FormulaParameterClass param2 = new FormulaParameterClass();
                    param2.Name = sourceRawSwitch.Name;
                    param2.Size = 0;
                    param2.Temporary = 0;
                    formula.FormulaParameters.Add(param2);
                }

                if (sourceMerged != null)
                {
                    FormulaParameterClass param3 = new FormulaParameterClass();
                    param3.Name = sourceMerged.Name;
                    param3.Size = 0;
                    param3.Temporary = 0;
                    formula.FormulaParameters.Add(param3);
                }

                // Without a switch the formula is just the raw byte value.
                formula.Formula = "long(" + sourceRawByte.Name + ")";

                if (sourceRawSwitch != null)
                {
                    // With a switch, the raw byte is chosen when the switch equals 1, and the
                    // expression appended after "else" is chosen otherwise.
                    formula.Formula = formula.Formula + "if (long(" + sourceRawSwitch.Name + ") == 1) else";        // When RxFallBackMode = Raw then this if else statement is executed

                    if (sourceMerged != null)
                    {
                        // Selects byte i of the merged value: with i = 2 it shifts right by 16 and
                        // masks with (1 << 8) - 1, i.e. 255.
                        formula.Formula = formula.Formula + " (long((long(" + sourceMerged.Name + ") >> " + (8 * i) + "" + ")) & ((1 << " + "8) - 1))";   // Formula defines how to calculate signal value from RAW RX byte data
                    }
                    else
                        formula.Formula = formula.Formula + " long(0)";
                }
                formula = variableDescription.Formulas.Add(formula);
                
            }
            return formula;

        }

        /// <summary>
        /// Gets the TX merged formula.
        /// </summary>
        /// <param name="virtualVariable">The virtual variable.</param>
        /// <param name="blockGroup">The block group.</param>
        /// <param name="physicalSignalInfos">The physical signal infos.</param>
        /// <param name="physicalSignalInfoModeSignal">The physical signal info mode signal.</param>
        /// <returns></returns>
        public static Formula GetTXMergedFormula(IVDVirtualVariable virtualVariable,IVDBlockGroup blockGroup, List<PhysicalSignalInfo> physicalSignalInfos, PhysicalSignalInfo physicalSignalInfoModeSignal)
        {
            string formulaName = "BNV_Formula__" + blockGroup.PathName + "/" + virtualVariable.Name;
            formulaName = formulaName.Replace("/", "__");

            Formula formula = blockGroup.VariableDescription.Formulas[formulaName];
            if (formula == null)
            {
                string sig64Part = string.Empty;
                string sigModePart = string.Empty;

                formula = new FormulaClass();
                formula.Name = formulaName;
                formula.Description = "";
                formula.Formula = "";
                formula.Temporary = 0;

                // Each physical signal contributes its Cv64BitSignal both as a parameter and as an
                // OR term. Example: signals S1, S2 and mode signal M give
                // "long(S1)|long(S2)|long(M)".
                foreach (PhysicalSignalInfo physicalSignalInfo in physicalSignalInfos)
                {
                    FormulaParameterClass para = new FormulaParameterClass();
                    para.Name = physicalSignalInfo.Cv64BitSignal.Name;
                    para.Size = 0;
                    para.Temporary = 0;
                    formula.FormulaParameters.Add(para);

                    sig64Part = sig64Part + "long(" + para.Name + ")|";
                }

                // Removes the trailing "|"; a message whose only signal is the mode signal has none.
                if (sig64Part.Length > 0) sig64Part = sig64Part.Remove(sig64Part.Length - 1, 1);

                // The mode signal is optional and is ORed in last, with a separating "|" only when
                // other terms exist, so M alone gives "long(M)"; with neither signals nor mode
                // signal the text stays empty.
                if (physicalSignalInfoModeSignal != null)
                {
                    FormulaParameterClass para = new FormulaParameterClass();
                    para.Name = physicalSignalInfoModeSignal.Cv64BitSignal.Name;
                    para.Size = 0;
                    para.Temporary = 0;
                    formula.FormulaParameters.Add(para);

                    sigModePart =  sigModePart + (sig64Part.Length > 0 ? "|" : "") + "long(" + physicalSignalInfoModeSignal.Cv64BitSignal.Name + ")";
                }

                formula.Formula = formula.Formula + sig64Part + sigModePart;
                formula = blockGroup.VariableDescription.Formulas.Add(formula);
            }
            return formula;
        }

        /// <summary>
        /// Gets the TX mode dependent formula. This Formula places the value to the correct place in the TXPDU.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="blockgroup">The blockgroup.</param>
        /// <param name="virtualVariable">The virtual variable.</param>
        /// <param name="value">The value.</param>
        /// <param name="signalStartBit">The signal start bit.</param>
        /// <param name="length">The length.</param>
        /// <param name="mode">The mode.</param>
        /// <param name="modeindex">The modeindex.</param>
        /// <param name="byteLayout">The dsByteLayout</param>
        /// <returns></returns>
        public static Formula GetTxModeDependentFormula(Int32 dataType, IVDBlockGroup blockgroup, IVDVirtualVariable virtualVariable, string value, int signalStartBit, int length, string mode, int modeindex, int byteLayout)
        {
            // Only the start bit is converted up front; the byte reordering for Motorola is
            // applied to the finished expression inside each case.
            if (byteLayout == 2) // Motorola Format
            {
                signalStartBit = GetMotorolaFLSBStartbitConvertedToIntel(signalStartBit);
            }

            string formulaName = "BNV_Formula__" + blockgroup.PathName + "/" + virtualVariable.Name;
            formulaName = formulaName.Replace("/", "__");

            Formula formula = blockgroup.VariableDescription.Formulas[formulaName];

            if (formula == null)
            {
                formula = new FormulaClass();
                formula.Name = formulaName;
                formula.Description = "";
                formula.Temporary = 0;

                // The parameters are named value and mode, and the expressions use these literal
                // names.
                FormulaParameterClass para1 = new FormulaParameterClass();
                para1.Name = "value";
                para1.Size = 0;
                para1.Temporary = 0;

                FormulaParameterClass para2 = new FormulaParameterClass();
                para2.Name = "mode";
                para2.Size = 0;
                para2.Temporary = 0;

                formula.FormulaParameters.Add(para1);
                formula.FormulaParameters.Add(para2);

                // Each case yields the encoded value shifted to its start bit when long(mode)
                // equals modeindex, and 0 otherwise; 0 leaves all other bits unchanged under the
                // bitwise OR that GetTXMergedFormula builds.
                switch (dataType)
                {
                    case 0:  // Numeric
                        // Unsigned value shifted to its start bit: value 5 at start bit 8 gives
                        // 1280.
                        formula.Formula = "long((long(value) << " + signalStartBit + ") if (long(mode) == " + modeindex + ") else 0)";
                        if (byteLayout == 2) // Motorola Format
                        {
                            // For Motorola the finished 64-bit word is wrapped in BEUInt64ToBytes
                            // and BytesToUInt64, the counterpart of the reordering the RX side
                            // applies to data before shifting.
                            formula.Formula = "long(BytesToUInt64(BEUInt64ToBytes(" + formula.Formula + ")) [0])";
                        }
                        break;
                    case 1: // Signed
                        // A negative value is written as (1 << (length - 1)) | (value + (1 <<
                        // (length - 1))). Example with length 8: value -16 gives 128 | 112 = 240,
                        // which the RX signed formula decodes back to -16; a non-negative value is
                        // ORed with 0 and kept as it is.
                        formula.Formula = "long(((((1 << (" + length + " - 1)) if (long(value) < 0) else (0 << (" + length +
                            " - 1))) | (long(value) + ((1 << (" + length +
                            " - 1)) * 1 if (long(value) < 0) else 0))) << " + signalStartBit + ") if (long(mode) == " + modeindex + ") else 0)";
                        if (byteLayout == 2) // Motorola Format
                        {
                            formula.Formula = "long(BytesToUInt64(BEUInt64ToBytes(" + formula.Formula + ")) [0])";
                        }
                        break;
                    case 2: // Floating point
                        // FP32ToBytes then BytesToUInt32 turn the float into its 32 raw bits,
                        // which are then shifted to the start bit.
                        formula.Formula = "long((BytesToUInt32(FP32ToBytes(value))[0] << " + signalStartBit + ") if (long(mode) == " + modeindex + ") else 0)";
                        if (byteLayout == 2) // Motorola Format
                        {
                            formula.Formula = "long(BytesToUInt64(BEUInt64ToBytes(" + formula.Formula + ")) [0])";
                        }
                        break;
                    case 3: // Floating point
                        // Same as the 32-bit case using FP64ToBytes and BytesToUInt64.
                        formula.Formula = "long((BytesToUInt64(FP64ToBytes(value))[0] << " + signalStartBit + ") if (long(mode) == " + modeindex + ") else 0)";
                        if (byteLayout == 2) // Motorola Format
                        {
                            formula.Formula = "long(BytesToUInt64(BEUInt64ToBytes(" + formula.Formula + ")) [0])";
                        }
                        break;
                }
                formula = blockgroup.VariableDescription.Formulas.Add(formula);
            }
            return formula;
        }

        /// <summary>
        /// Gets the TX formula. This formula places the value to the correct place in the TXPDU.
        /// </summary>
        /// <param name="dataType">Type of the data.</param>
        /// <param name="blockGroup">The block group.</param>
        /// <param name="virtualVariable">The virtual variable.</param>
        /// <param name="value">The value.</param>
        /// <param name="signalStartBit">The signal start bit.</param>
        /// <param name="length">The length.</param>
        /// <param name="byteLayout">The dsByteLayout</param>
        /// <returns></returns>
        public static Formula GetTxFormula(Int32 dataType, IVDBlockGroup blockGroup, IVDVirtualVariable virtualVariable, string value, int signalStartBit, int length, int byteLayout)
        {
            if (byteLayout == 2) // Motorola Format
            {
                signalStartBit = GetMotorolaFLSBStartbitConvertedToIntel(signalStartBit);
            }

            string formulaName = "BNV_Formula__" + blockGroup.PathName + "/" + virtualVariable.Name;
            formulaName = formulaName.Replace("/", "__");

            Formula formula = blockGroup.VariableDescription.Formulas[formulaName];
            if (formula == null)
            {
                formula = new FormulaClass();
                formula.Name = formulaName;
                formula.Description = "";
                formula.Temporary = 0;

                // value is the only parameter and there is no mode condition, so the shifted value
                // is produced for every message.
                FormulaParameterClass para1 = new FormulaParameterClass();
                para1.Name = "value";
                para1.Size = 0;
                para1.Temporary = 0;
                formula.FormulaParameters.Add(para1);

                // The encodings match GetTxModeDependentFormula; each expression here is fully
                // parenthesized so the Motorola wrapper can place it directly after
                // BEUInt64ToBytes as its argument list, e.g.
                // "long(BytesToUInt64(BEUInt64ToBytes(long(long(value) << n))) [0])".
                switch (dataType)
                {
                    case 0: // Numeric
                        formula.Formula = "(long(long(value) << " + signalStartBit + "))";
                        if (byteLayout == 2) // Motorola Format
                        {
                            formula.Formula = "long(BytesToUInt64(BEUInt64ToBytes" + formula.Formula + ") [0])";
                        }
                        break;
                    case 1: // Signed
                        formula.Formula = "(long(((((1 << (" + length + " - 1)) if (long(value) < 0) else (0 << (" + length +
                            " - 1))) | (long(value) + ((1 << (" + length +
                            " - 1)) * 1 if (long(value) < 0) else 0))) << " + signalStartBit + ")))";
                        if (byteLayout == 2) // Motorola Format
                        {
                            formula.Formula = "long(BytesToUInt64(BEUInt64ToBytes" + formula.Formula + ") [0])";
                        }
                        break;
                    case 2: // Floating point
                        formula.Formula = "(long(BytesToUInt32(FP32ToBytes(value))[0] << " + signalStartBit + "))";
                        if (byteLayout == 2) // Motorola Format
                        {
                            formula.Formula = "long(BytesToUInt64(BEUInt64ToBytes" + formula.Formula + ") [0])";
                        }
                        break;
                    case 3: // Floating point
                        formula.Formula = "(long(BytesToUInt64(FP64ToBytes(value))[0] << " + signalStartBit + "))";
                        if (byteLayout == 2) // Motorola Format
                        {
                            formula.Formula = "long(BytesToUInt64(BEUInt64ToBytes" + formula.Formula + ") [0])";
                        }
                        break;
                }
                formula = blockGroup.VariableDescription.Formulas.Add(formula);
            }
            return formula;
        }

        /// <summary>
        /// Gets the motorola format start bit, converted to intel format.
        /// </summary>
        /// <param name="startBit">The start bit.</param>
        /// <returns></returns>
        private static int GetMotorolaFLSBStartbitConvertedToIntel(int startBit)
        {
            // Equals 8 * (7 - startBit / 8) + startBit % 8: the bit position within its byte is
            // kept while the byte index is mirrored within an 8-byte word. Examples: 0 gives 56, 7
            // gives 63, 8 gives 48, 15 gives 55 and 63 gives 7.
            return ((63 - ((7 - (startBit % 8)) + ((startBit / 8) * 8))));
        }
    }
}
