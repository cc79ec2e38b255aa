/*
 * Locates and edits the block-group tree of the variable description that belongs to a
 * communication matrix's platform device, and ties CAN messages to a pool of free raw message
 * entries in it. Lookups start from GetVariableDescription, which walks from the matrix to its
 * processor and platform device. They continue through the CAN group named by the matrix's TRC
 * prefix, then the matrix-named groups, and end either at a message's RX/TX groups or at the
 * RT/FreeRawMessages pool. Entries in the pool are claimed by writing 1 and released by writing 0
 * to their APPLIDX variables through IExperimentalMessagesService. AdjustInputOutputVariables
 * rebinds a message's virtual variables to a chosen entry, and GetUsedFreeRawMessageGroup later
 * finds that entry again by following CV_RAW_Byte_1. The measurement signal list is then updated
 * in assign or release order.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using torneTec.BusNavigator;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;
using torneTec.BusNavigator.Services.ErrorService;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;



#endregion

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
    /// <summary>
    /// Holds no state: every member is static and works only on the tree reached from the message,
    /// matrix or block group passed in.
    /// </summary>
    public class VariableDescriptionHelper
    {

#region enums

        /// <summary>
        /// Only the member names matter: AdjustInputOutputVariables reads them with Enum.GetNames
        /// and rebinds dependent signals bound to an RX variable of exactly one of these names, so
        /// renaming a member changes which variables are redirected.
        /// </summary>
        public enum rxRTVariableNames { DeltaTime,ID,IDFormat,Length,RAW_Byte_1,RAW_Byte_2, RAW_Byte_3, RAW_Byte_4, RAW_Byte_5, RAW_Byte_6, RAW_Byte_7, RAW_Byte_8, RXCounter, RXStatus, RXTime };
        /// <summary>
        /// TX counterpart of rxRTVariableNames, matched by member name in the same way; for example
        /// Kickout and APPLIDX appear only on the TX side.
        /// </summary>
        public enum txRTVariableNames { APPLIDX,CheckEnable, CycleTime, Cyclic, DelayTime, Enable, ID, IDFormat, Kickout, Length, RAW_Byte_1, RAW_Byte_2, RAW_Byte_3, RAW_Byte_4, RAW_Byte_5, RAW_Byte_6, RAW_Byte_7, RAW_Byte_8 };


#endregion

#region methods

        /// <summary>
        /// Finds the group for the database under the CAN group. For ASC it is the subgroup named
        /// after the matrix itself, and for DBC the subgroup named after the parent matrix. Returns
        /// null when the CAN group cannot be resolved.
        /// </summary>
        internal static IVDBlockGroup GetRTDBMatrixBlockGroup(IVDVariableDescription variableDescription, IBnCommunicationMatrix communicatonMatrix)
        {
            string blockGroupName = string.Empty;
            IVDBlockGroup rtBGMatrix = null;
            IVDBlockGroup canBlockGroup = GetCANBlockGroup(variableDescription, communicatonMatrix);
            if (canBlockGroup != null)
            {
                switch (communicatonMatrix.DataBaseType)
                {
                    case DataBaseType.ASC:
                        blockGroupName = communicatonMatrix.Name;
                        break;

                    case DataBaseType.DBC:
                        // A DBC matrix must have a communication matrix as parent, otherwise the
                        // 'as' cast yields null and reading Name throws.
                        blockGroupName = (communicatonMatrix.Parent as IBnCommunicationMatrix).Name;
                        break;
                }



                // For a database type other than ASC or DBC, blockGroupName is still the empty
                // string here and the lookup uses that name.
                rtBGMatrix = canBlockGroup.SubGroups[blockGroupName];
            }
            return rtBGMatrix;
        }

        /// <summary>
        /// The message's parent must be a communication matrix; the direct cast throws
        /// InvalidCastException otherwise.
        /// </summary>
        internal static IVDBlockGroup GetUUDBMatrixBlockGroup(IBnMessage message)
        {
            return GetUUDBMatrixBlockGroup((IBnCommunicationMatrix)message.Parent);
        }

        /// <summary>
        /// Goes one level below GetRTDBMatrixBlockGroup, again by the matrix's own name. For an ASC
        /// matrix M this gives CAN/…/M/M; for a DBC matrix M under parent P it gives CAN/…/P/M.
        /// Returns null when the upper group is missing.
        /// </summary>
        internal static IVDBlockGroup GetUUDBMatrixBlockGroup(IBnCommunicationMatrix matrix)
        {
            IVDVariableDescription variableDescription = null;


            variableDescription = GetVariableDescription(matrix);


            IVDBlockGroup rtBGCan = GetRTDBMatrixBlockGroup(variableDescription, matrix);
            if (rtBGCan != null)
            {
                return rtBGCan.SubGroups[matrix.Name];
            }

            return null;
        }

        /// <summary>
        /// Uses the first two '/'-separated segments of the TRC prefix as group names below the
        /// root node. ASC matrices supply their own prefix and DBC matrices their parent's. Returns
        /// null when any level is absent.
        /// </summary>
        internal static IVDBlockGroup GetCANBlockGroup(IVDVariableDescription variableDescription, IBnCommunicationMatrix communicatonMatrix)
        {
            IVDBlockGroup canBlockGrp = null;
            string prefix = string.Empty;
            switch (communicatonMatrix.DataBaseType)
            {
                case DataBaseType.ASC:
                    prefix = ((ICommunicationMatrixInternal)communicatonMatrix).TRCPrefixGlobalPath;
                    break;

                case DataBaseType.DBC:
                    ICommunicationMatrixInternal matrix = (ICommunicationMatrixInternal)communicatonMatrix.Parent;
                    prefix = matrix.TRCPrefixGlobalPath;
                    break;
            } 
            // Example: a prefix "A/B/C" splits into A, B and C, and the result is
            // RootNode.SubGroups["A"].SubGroups["B"]. The third segment is ignored. Once the
            // first-level lookup succeeds, the prefix needs at least two segments for prefSplit[1]
            // to exist.
            string[] prefSplit = prefix.Split('/');
            // Every level is null-checked in order, so a missing description, root or subgroup
            // yields null rather than an exception.
            if (variableDescription != null && variableDescription.RootNode != null &&
                variableDescription.RootNode.SubGroups != null &&
                variableDescription.RootNode.SubGroups[prefSplit[0]] != null &&
                variableDescription.RootNode.SubGroups[prefSplit[0]].SubGroups != null &&
                variableDescription.RootNode.SubGroups[prefSplit[0]].SubGroups[prefSplit[1]] != null)
            {
                canBlockGrp = variableDescription.RootNode.SubGroups[prefSplit[0]].SubGroups[prefSplit[1]];
            }
            return canBlockGrp;
        }

        /// <summary>
        /// Get-or-create by name. An existing subgroup is returned unchanged. A new one starts with
        /// only the AUTOSTORE option bit set and is added through an 'as BlockGroup' cast, so it
        /// must be a BlockGroup.
        /// </summary>
        internal static IVDBlockGroup CreateNewSubGroup(IVDBlockGroup sourceBlockGroup, string name)
        {
            IVDBlockGroup bgExp = sourceBlockGroup.SubGroups[name];
            if (bgExp == null)
            {
                bgExp = new BlockGroupClass();
                bgExp.Name = name;
                bgExp.GroupOptionsBitfield = 0;
                // The field is zeroed first, so after this OR exactly the AUTOSTORE bit is set.
                bgExp.GroupOptionsBitfield |= (uint)torneTec.Common.BasicVarDesc.VDGroupOptionsType.VD_GRPOPT_AUTOSTORE;
                sourceBlockGroup.SubGroups.Add(bgExp as BlockGroup);
            }

                
            // Re-reads by name so the caller gets the instance the collection holds, not
            // necessarily the local object.
            return sourceBlockGroup.SubGroups[name];
        }

       
        /// <summary>
        /// Counts the number of Free RAW Messages for a given BnCommunicationMatrix
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        internal static int GetNumberOfFreeRawMessages(IBnMessage message)
        {
            // The message's parent must be a communication matrix; it is cast once to find the
            // description and again to pass on.
            IVDVariableDescription variableDescription = GetVariableDescription((IBnCommunicationMatrix)message.Parent);

            IBnCommunicationMatrix communicatonMatrix = (IBnCommunicationMatrix)message.Parent;

            return GetNumberOfFreeRawMessages(variableDescription, communicatonMatrix);
        }


        /// <summary>
        /// Counts the number of Free RAW Messages for a given BnCommunicationMatrix
        /// </summary>
        /// <param name="communicatonMatrix"></param>
        /// <returns></returns>
        internal static int GetNumberOfFreeRawMessages(IVDVariableDescription variableDescription, IBnCommunicationMatrix communicatonMatrix)
        {
            int count = 0;
            IVDBlockGroup rtBlockGroup = GetRTMessageBlockGroup(variableDescription, communicatonMatrix);
            if (rtBlockGroup != null)
            {
                count = rtBlockGroup.SubGroups.Count;
            }

            return count;
        }

        /// <summary>
        /// Convenience overload: resolves the description from the message's parent matrix and
        /// delegates.
        /// </summary>
        internal static IVDBlockGroup GetRTMessageBlockGroup(IBnMessage message)
        {
            IVDVariableDescription variableDescription = GetVariableDescription((IBnCommunicationMatrix)message.Parent);

            IBnCommunicationMatrix communicatonMatrix = (IBnCommunicationMatrix)message.Parent;

            return GetRTMessageBlockGroup(variableDescription, communicatonMatrix);
           
        }

        /// <summary>
        /// Returns the IVDBlockGroups collection containing the Free RAW Messages for a given CommunicationMatrix
        /// </summary>
        /// <param name="communicatonMatrix"></param>
        /// <returns></returns>
         internal static IVDBlockGroup GetRTMessageBlockGroup(IVDVariableDescription variableDescription, IBnCommunicationMatrix communicatonMatrix)
        {
            IVDBlockGroup rtBG = GetRTDBMatrixBlockGroup(variableDescription, communicatonMatrix);
            if (rtBG != null && rtBG.SubGroups != null)
            {
                IVDBlockGroup rt = rtBG.SubGroups["RT"];
                if (rt != null && rt.SubGroups != null)
                {
                    rtBG = rt.SubGroups["FreeRawMessages"];
                }
            }
            return rtBG;
        }

      
         /// <summary>
         /// Returns the IVDBlockGroup containing a specific Free RAW Message for a given CommunicationMatrix
         /// </summary>
         /// <param name="communicatonMatrix"></param>
         /// <returns></returns>
         internal static IVDBlockGroup GetRTMessageBlockGroup(IVDVariableDescription variableDescription, IBnCommunicationMatrix communicatonMatrix,int index)
        {
            IVDBlockGroup rtBG = GetRTDBMatrixBlockGroup(variableDescription, communicatonMatrix)
                    .SubGroups["RT"].SubGroups["FreeRawMessages"].SubGroups["RTFreeID" + index];
            
            return rtBG;
        }


        /// <summary>
        /// Follows matrix → bus configuration → processor → platform (looked up by the processor's
        /// PlatformName) → device, and returns the device's VariableDescription. Returns null as
        /// soon as any link is missing. The bus configuration is only checked for presence.
        /// </summary>
        internal static IVDVariableDescription GetVariableDescription(IBnCommunicationMatrix communicatonMatrix)
        {
            IVDVariableDescription variableDescription = null;
            IBnBusConfiguration bc = ConfigurationHelper.GetParent<IBnBusConfiguration>(communicatonMatrix);
            if (bc != null)
            {
                IBnProcessor processor = ConfigurationHelper.GetParent<IBnProcessor>(communicatonMatrix);
                if (processor != null)
                {
                    torneTec.InterfaceDefinitions.PlatformManagement.IPlatformObject platFormObject = PlatformManagementHelper.GetPlatformByName(processor.PlatformName);
                     if (platFormObject != null)
                    {
                        // The direct cast throws if the internal interfaces object is a different
                        // type; a null object casts to null and is caught by the check below.
                        _Device dev = (_Device)platFormObject.PoInternalInterfaces;
                        if (dev != null)
                        {
                            variableDescription = (IVDVariableDescription)dev.VariableDescription;
                        }
                    }
                }
            }
            return variableDescription;
        }

        /// <summary>
        /// For each source variable, creates in the target group a virtual variable named "CV_"
        /// plus the source name, unless that name already exists, so repeated calls add nothing
        /// new. Example: RAW_Byte_1 becomes CV_RAW_Byte_1. CreateRXMergedCalculatedVariable reads
        /// CV_RAW_Byte_1…8, so these copies must exist in its group first.
        /// </summary>
        internal static void CreateRXVariableCopies(IVDBlockGroup sourceBlockGroup, IVDBlockGroup targetBlockGroup)
        {
            foreach (IVDVariable variable in sourceBlockGroup.Variables)
            {
                IVDVariable exCopy = null;
                IVDVirtualVariable copiedVariable = null;
                IVDVariableDescription vdd = sourceBlockGroup.VariableDescription;
                string name = @"CV_" + variable.Name;

                exCopy = targetBlockGroup.Variables[name];
                if (exCopy == null)
                {
                    // The copy takes byte order, typedef and weak limits from the source. Scaling
                    // is the identity scaling of the source's description, while the formula uses
                    // the target's description.
                    copiedVariable = new VirtualVariableClass()
                    {
                        Name = @"CV_" + variable.Name,
                        Description = "BNV Generated",
                        ByteOrder = variable.ByteOrder,
                        Scaling = Scalings.GetIdentityScaling(vdd),
                        Typedef =  variable.Typedef,
                        LimitInfo = { MinWeak = variable.LimitInfo.MinWeak, MaxWeak = variable.LimitInfo.MaxWeak },
                        Accessibility = VDAccessibilityConstants.VD_ACCESSIBILITY_SYS_READWRITE,
                        Temporary = 0
                    };



                    // Binds the source variable as the copy's single input, with input conversion
                    // requested; it is the only input the identity formula gets.
                    DependentSignal ds = new DependentSignalClass()
                    {
                        Name = "x",
                        ComponentType = VDVariableTypeConstants.VD_SCALAR_VALUE,
                        Type = VDDependentSignalTypes.VD_DEPSIG_TYPE_VARIABLE,
                        ConversionMode = VDDependentSignalConversionModes.VD_DEPSIG_CONVMODE_INPUT_CONVERSION_REQUESTED,
                        Value = variable,
                        Temporary = 0
                    };
                    // Formula, input and the "ignorecirc" custom property are all set before the
                    // variable is added to the target group.
                    copiedVariable.Formula = FormulaGenerator.GetIdentityFormula(targetBlockGroup.VariableDescription);
                    copiedVariable.InputSignals.Add(ds);
                    ((IVDUserData)copiedVariable).SetCustomProperty("ignorecirc", 1);
                    targetBlockGroup.Variables.Add(copiedVariable);
                }
            }
        }

        /// <summary>
        /// Returns the existing CV_Merged of the group if present. Otherwise it builds a
        /// little-endian UInt64 virtual variable with identity scaling, inputs CV_RAW_Byte_1 to
        /// CV_RAW_Byte_8 and the formula from GetRXMergedFormula, and returns the instance the
        /// collection's Add returns.
        /// </summary>
        internal static IVDVariable CreateRXMergedCalculatedVariable(IVDBlockGroup blockGroup, IBnMessage message)
        {
            IVDVariable exVariable = null;
            IVDVirtualVariable variable = null;
            IVDVariableDescription vdd = blockGroup.VariableDescription;
            string name = @"CV_Merged";

            exVariable = blockGroup.Variables[name];
            if (exVariable == null)
            {
                variable = new VirtualVariableClass()
                {
                    Name = name,
                    Description = "BNV Generated",
                    ByteOrder = VDByteOrderConstants.VD_LITTLE_ENDIAN,
                    Typedef = (Typedef)TypeDefs.GetUInt64TypeDef(vdd),
                    Scaling = Scalings.GetIdentityScaling(vdd),
                    LimitInfo = { MinWeak =0, MaxWeak =  Math.Pow(2,64)-1 },
                    Accessibility = VDAccessibilityConstants.VD_ACCESSIBILITY_SYS_READWRITE,
                    Temporary = 0
                };

                List<IVDDependentSignal> inputVar = new List<IVDDependentSignal>();
                // Runs i = 1 to 8 inclusive, one input per raw data byte. A byte copy absent from
                // the group is looked up by name anyway and its result is bound as the input
                // value.
                for (int i = 1; i <= 8; i++)
                {
                    DependentSignal ds = new DependentSignalClass()
                     {
                         Name = @"CV_RAW_Byte_" + i,
                         ComponentType = VDVariableTypeConstants.VD_SCALAR_VALUE,
                         Type = VDDependentSignalTypes.VD_DEPSIG_TYPE_VARIABLE,
                         ConversionMode = VDDependentSignalConversionModes.VD_DEPSIG_CONVMODE_INPUT_CONVERSION_REQUESTED,
                         Value = blockGroup.Variables[@"CV_RAW_Byte_" + i],
                         Temporary = 0
                     };
                    // Keeps the signal object returned by Add, not the local ds, so the formula
                    // generator receives the signals as they are attached to the variable.
                    IVDDependentSignal dsp = variable.InputSignals.Add(ds);
                    inputVar.Add(dsp);
                }

                // Built only after all eight inputs are attached, because the generator receives
                // that list.
                variable.Formula = FormulaGenerator.GetRXMergedFormula(variable, blockGroup, inputVar);

                ((IVDUserData)variable).SetCustomProperty("ignorecirc", 1);
                exVariable = blockGroup.Variables.Add(variable);
            }
            return exVariable;
        }

        /// <summary>
        /// Creates or returns CV_&lt;signal name&gt; in the block group. The variable reads the
        /// merged 64-bit value through one input named "data" and has a formula built from the
        /// signal's data type, start bit, length and byte layout. Example: a 12-bit signal Speed
        /// gives CV_Speed with BitCount 12. The signal must be an IBnCANPhysicalSignal for the
        /// casts below.
        /// </summary>
        internal static IVDVariable CreateCalculatedVariableForSignal(IBnMessage message, IBnPhysicalSignal signal, IVDBlockGroup blockGroup, IVDVariable cvRxMerged)
        {
            IVDVariable exVariable = null;
            IVDVirtualVariable variable = null;
            IVDVariableDescription vdd = blockGroup.VariableDescription;
            string name = @"CV_" + signal.Name;
           
            exVariable = blockGroup.Variables[name];
            if (exVariable == null)
            {
                variable = new VirtualVariableClass()
                {
                    Name = name,
                    Description = "Description",
                    ByteOrder = ServiceHelper.GetByteOrderForSignal(signal),
                    Scaling = Scalings.GetScalingForSignal(message.Name,signal,blockGroup),
                    Typedef = (Typedef)TypeDefs.GetTypeDefForSignal(signal,blockGroup),
                    LimitInfo = { MinWeak = ServiceHelper.GetMinForSignal(signal), MaxWeak = ServiceHelper.GetMaxForSignal(signal) },
                    BitOffset = 0,
                    BitCount = (uint)signal.Length,
                    Accessibility = VDAccessibilityConstants.VD_ACCESSIBILITY_SYS_READWRITE,
                    Temporary = 0
                };


                // Binds the merged variable as the single input, so each per-signal variable
                // depends on CV_Merged rather than on the raw bytes directly.
                DependentSignal ds = new DependentSignalClass()
                {
                    Name = "data",
                    ComponentType = VDVariableTypeConstants.VD_SCALAR_VALUE,
                    Type = VDDependentSignalTypes.VD_DEPSIG_TYPE_VARIABLE,
                    ConversionMode = VDDependentSignalConversionModes.VD_DEPSIG_CONVMODE_INPUT_CONVERSION_REQUESTED,
                    Value = cvRxMerged,
                    Temporary = 0
                };



                variable.Formula = FormulaGenerator.GetRxFormula(((IBnCANPhysicalSignal)signal).DataType, blockGroup, variable, signal.SignalStartBit, signal.Length, ((IBnCANPhysicalSignal)signal).ByteLayout);

                variable.InputSignals.Add(ds);
                //ignore circularity
                ((IVDUserData)variable).SetCustomProperty("ignorecirc", 1);
                // Returns the instance the collection holds after Add, the same kind of object an
                // earlier call would return for an existing name.
                exVariable = blockGroup.Variables.Add(variable);
            }
            return exVariable;
        }

        /// <summary>
        /// Validates at diagnostic level when the object is a variable, typedef, formula or
        /// scaling, checked in that order with the first match winning. Any other object, including
        /// null, produces no validation.
        /// </summary>
        internal static void ValidateObject(object o)
        {
            ValidationResults valRes = null;
            if (o is IVDVariable)
            {
                valRes = (o as IVDVariable).Validate(torneTec.Common.BasicVarDesc.VDValidationLevelConstants.VD_VALIDATION_LEVEL_DIAGNOSTIC);
            }
            else if (o is IVDTypedef)
            {
                valRes = (o as IVDTypedef).Validate(torneTec.Common.BasicVarDesc.VDValidationLevelConstants.VD_VALIDATION_LEVEL_DIAGNOSTIC);
            }
            else if (o is IVDFormula)
            {
                valRes = (o as IVDFormula).Validate(torneTec.Common.BasicVarDesc.VDValidationLevelConstants.VD_VALIDATION_LEVEL_DIAGNOSTIC);
            }
            else if (o is IVDScaling)
            {
                valRes = (o as IVDScaling).Validate(torneTec.Common.BasicVarDesc.VDValidationLevelConstants.VD_VALIDATION_LEVEL_DIAGNOSTIC);
            }

            if (valRes != null)
            {
                foreach (IVDValidationResult valIssue in valRes)
                {
                    string i = valIssue.PropertyName;
                    string j = valIssue.Reason;
                }
            }
        }


        /// <summary>
        /// Returns true only for UNSIGN, UNSIGN_INTEL and UNSIGN_MOTOROLA. FLOAT, the signed kinds
        /// and any other value give false. The signal must be an IBnCANPhysicalSignal for the cast.
        /// </summary>
        internal static bool IsSignalUnsigned(IBnPhysicalSignal signal)
        {
            bool unsigned = false;

            switch ((SignalDataTypes)((IBnCANPhysicalSignal)signal).DataType)
            {
                case SignalDataTypes.UNSIGN:
                    unsigned = true;
                    break;
                case SignalDataTypes.UNSIGN_INTEL:
                    unsigned = true;
                    break;
                case SignalDataTypes.UNSIGN_MOTOROLA:
                    unsigned = true;
                    break;
                case SignalDataTypes.FLOAT:
                    break;
                case SignalDataTypes.SIGN:
                    break;
                case SignalDataTypes.SIGN_INTEL:
                    break;
                case SignalDataTypes.SIGN_MOTOROLA:
                    break;
            }
            return unsigned;
        }

        /// <summary>
        /// Gets the message block group from the matrix if the DB file has entured in the VDD file
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static IVDBlockGroup GetMessageBlockGroup(IBnMessage message)
        {
            IVDBlockGroup matrixBG = GetUUDBMatrixBlockGroup(message);
            return matrixBG.SubGroups[message.Name];
        }

        /// <summary>
        /// Returns the message's RX subgroup, or null when the message group lookup returns null.
        /// </summary>
        public static IVDBlockGroup GetRXMessageBlockGroup(IBnMessage message)
        {
            IVDBlockGroup messageNameBG = GetMessageBlockGroup(message);
            if (messageNameBG != null)
            {
                return messageNameBG.SubGroups[@"RX"];
            }
            return null;
        }

        /// <summary>
        /// Same as GetRXMessageBlockGroup for the TX subgroup.
        /// </summary>
        public static IVDBlockGroup GetTXMessageBlockGroup(IBnMessage message)
        {
            IVDBlockGroup messageNameBG = GetMessageBlockGroup(message);
            if (messageNameBG != null)
            {
                return messageNameBG.SubGroups[@"TX"];
            }
            return null;
        }



        /// <summary>
        /// Appends all RX variables, then all TX variables, to the caller's list without clearing
        /// it. Any exception, for example from a missing RX or TX group, is reported with its stack
        /// trace and gives false. RX entries already appended before the failure stay in the list.
        /// </summary>
        public static bool GetVariablesForMessage(IBnMessage message, ref List<IVDVariable> variables)
        {

            try
            {
                IVDBlockGroup rxBlock = GetRXMessageBlockGroup(message);
                IVDBlockGroup txBlock = GetTXMessageBlockGroup(message);

                foreach (IVDVariable v in rxBlock.Variables)
                {
                    variables.Add(v);
                }

                foreach (IVDVariable v in txBlock.Variables)
                {
                    variables.Add(v);
                }
                return true;
            }
            catch (Exception ex)
            {
                BusNavigatorServiceProvider.GetService<IErrorMessageService>().SetStackTraceMessage(ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Same flow as GetVariablesForMessage but keeps only IVDVirtualVariable instances, RX
        /// first, then TX.
        /// </summary>
        public static bool GetVirtualVariablesForMessage(IBnMessage message, ref List<IVDVirtualVariable> variables)
        {

            try
            {
                IVDBlockGroup rxBlock = GetRXMessageBlockGroup(message);
                IVDBlockGroup txBlock = GetTXMessageBlockGroup(message);

                foreach (IVDVariable v in rxBlock.Variables)
                {
                    if (v is IVDVirtualVariable)
                    {
                        variables.Add((IVDVirtualVariable)v);
                    }
                }

                foreach (IVDVariable v in txBlock.Variables)
                {
                    if (v is IVDVirtualVariable)
                    {
                        variables.Add((IVDVirtualVariable)v);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                BusNavigatorServiceProvider.GetService<IErrorMessageService>().SetStackTraceMessage(ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Resolves the matrix group again from the matrix and returns its RT_PlaceHolder subgroup.
        /// The matrix group must exist or the lookup throws.
        /// </summary>
        public static IVDBlockGroup GetPlaceHolderBlockGroup(IVDVariableDescription variableDescription, IBnCommunicationMatrix communicatonMatrix)
        {
            IVDBlockGroup matrixBG = GetUUDBMatrixBlockGroup(communicatonMatrix);
            IVDBlockGroup placeHolderBG = matrixBG.SubGroups[@"RT_PlaceHolder"];
            
            return placeHolderBG;
        }

        /// <summary>
        /// Scans the pool entries in collection order and reads each entry's TX/APPLIDX through the
        /// experimental messages service. The first entry whose value is a double equal to 0 is
        /// returned; null if none is. Example: values 1, 0, 0 select the second entry. Entries
        /// whose read fails are skipped.
        /// </summary>
        public static IVDBlockGroup GetFreeRTFreeBlockGoup(IBnMessage message)
        {
            IVDBlockGroup freeRT = GetRTMessageBlockGroup(message);

            foreach (IVDBlockGroup subgroup in freeRT.SubGroups)
            {
                IVDBlockGroup freeEntryRXTX = subgroup.SubGroups["TX"];
                IVDVariable var = freeEntryRXTX.Variables["APPLIDX"];

                // The read uses the wrapper's TrcPath, set to the APPLIDX variable's unique name.
                Variable variable = new Variable(string.Empty, message);
                variable.TrcPath = var.UniqueName;
                object value;
                if (BusNavigatorServiceProvider.GetService<IExperimentalMessagesService>().ReadValueFromVariable(variable.TrcPath, out value))
                {
                    // A value boxed as another numeric type, such as an int 0, does not count as
                    // free; it must be a double.
                    if (value is double && (0 == Convert.ToDouble(value)))
                    {
                        return subgroup;
                    }
                }
                
            }
            return null;
        }

        /// <summary>
        /// Marks the entry as taken by writing 1 to its TX/APPLIDX, the value
        /// GetFreeRTFreeBlockGoup treats as used. It does not check that the entry was free
        /// beforehand, and the result is the write's success.
        /// </summary>
        public static bool AssignFreeRTFreeBlockGoup(IBnMessage message, IVDBlockGroup blockGroup)
        {
            IVDBlockGroup freeEntryRXTX = blockGroup.SubGroups["TX"];
            IVDVariable var = freeEntryRXTX.Variables["APPLIDX"];
            Variable variable = new Variable(string.Empty, message);
            variable.TrcPath = var.UniqueName;
            if (BusNavigatorServiceProvider.GetService<IExperimentalMessagesService>().WriteValueToVariable(1, variable.TrcPath))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// For every virtual variable of the message, rebinds each input and output signal whose
        /// bound variable sits in an RX or TX group and carries a name from the matching enum. The
        /// new binding is the same-named variable in targetBlock's RX or TX group. Example: a
        /// signal bound to …/RX/RAW_Byte_3 is rebound to targetBlock/RX/RAW_Byte_3. Returns true
        /// unless an exception occurs.
        /// </summary>
        public static bool AdjustInputOutputVariables(IVDBlockGroup targetBlock, IBnMessage message, ref IVDBlockGroup usedBlockGroup)
        {
            bool result = false;

            List<IVDVirtualVariable> variables = new List<IVDVirtualVariable>();
            // Cleared before any work, so after the call it holds only an entry found during this
            // run, or null.
            usedBlockGroup = null;
            try
            {
                IVDBlockGroup rxBlock = targetBlock.SubGroups["RX"];
                IVDBlockGroup txBlock = targetBlock.SubGroups["TX"];
                

               

                if (GetVirtualVariablesForMessage(message, ref variables))
                {
                    // Member names of the enum serve as the set of rebindable RX names; the query
                    // is re-enumerated on each Contains.
                    var rxRTVariableNames = (from t in
                                               Enum.GetNames(typeof(rxRTVariableNames))
                                             select t);

                    var txRTVariableNames = (from t in
                                               Enum.GetNames(typeof(txRTVariableNames))
                                             select t);

                    foreach (IVDVirtualVariable cv in variables)
                    {
                        foreach (IVDDependentSignal di in cv.InputSignals)
                        {
                            // The side (RX or TX) is decided by the group two levels above the
                            // dependent signal, not by the bound variable's own group.
                            IVDBlockGroup blockgroup = di.Parent.Parent as IVDBlockGroup;

                            if (blockgroup != null)
                            {
                                if (blockgroup.Name == @"RX")
                                {
                                    if (di.Value != null)
                                    {
                                        IVDVariable exRXVariable = (IVDVariable)di.Value;
                                        if (rxRTVariableNames.Contains(exRXVariable.Name))
                                        {
                                            // Only the first match records usedBlockGroup. It is
                                            // checked before the rebinding below, so it reports
                                            // the pool entry the variable was bound to previously.
                                            if (usedBlockGroup == null)
                                            {
                                                CheckIfInsideRTBlockgroup(exRXVariable, ref usedBlockGroup);
                                            }
                                            di.Value = rxBlock.Variables[exRXVariable.Name];
                                        }
                                    }
                                }
                                else if (blockgroup.Name == @"TX")
                                {
                                    if (di.Value != null)
                                    {
                                        IVDVariable exTXVariable = (IVDVariable)di.Value;
                                        if (txRTVariableNames.Contains(exTXVariable.Name))
                                        {
                                            if (usedBlockGroup == null)
                                            {
                                                CheckIfInsideRTBlockgroup(exTXVariable, ref usedBlockGroup);
                                            }
                                            di.Value = txBlock.Variables[exTXVariable.Name];
                                        }
                                    }

                                }
                            }
                        }

                        // Output signals get the same treatment as input signals, so TX-side
                        // variables that write into an entry are redirected as well.
                        foreach (IVDDependentSignal dv in cv.OutputSignals)
                        {
                            IVDBlockGroup blockgroup = dv.Parent.Parent as IVDBlockGroup;

                            if (blockgroup != null)
                            {
                                if (blockgroup.Name == @"RX")
                                {
                                    if (dv.Value != null)
                                    {
                                        IVDVariable exRXVariable = (IVDVariable)dv.Value;
                                        if (rxRTVariableNames.Contains(exRXVariable.Name))
                                        {
                                            if (usedBlockGroup == null)
                                            {
                                                CheckIfInsideRTBlockgroup(exRXVariable, ref usedBlockGroup);
                                            }
                                            dv.Value = rxBlock.Variables[exRXVariable.Name];
                                        }
                                    }
                                }
                                else if (blockgroup.Name == @"TX")
                                {
                                    if (dv.Value != null)
                                    {
                                        IVDVariable exTXVariable = (IVDVariable)dv.Value;
                                        if (txRTVariableNames.Contains(exTXVariable.Name))
                                        {
                                            if (usedBlockGroup == null)
                                            {
                                                CheckIfInsideRTBlockgroup(exTXVariable, ref usedBlockGroup);
                                            }
                                            dv.Value = txBlock.Variables[exTXVariable.Name];
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
                result = true;
            }
            catch (Exception ex)
            {
                BusNavigatorServiceProvider.GetService<IErrorMessageService>().SetStackTraceMessage("AdjustInputOutputVariables failed " + ex.StackTrace);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Climbs from the variable through its RX/TX group, the entry group and the pool group to
        /// a group named "RT". Only when the whole chain matches does it set usedBlockGroup to the
        /// entry; otherwise the value is left unchanged. Example:
        /// RT/FreeRawMessages/RTFreeID2/TX/ID yields RTFreeID2. The variable must not be null.
        /// </summary>
        private static void CheckIfInsideRTBlockgroup(IVDVariable variable, ref IVDBlockGroup usedBlockGroup)
        {
            if (variable.Parent is BlockGroup)
            {
                IVDBlockGroup subGroup = variable.Parent as IVDBlockGroup;
                if (subGroup.Name == @"RX" || subGroup.Name == @"TX")
                {
                    if (subGroup.Parent is IVDBlockGroup)
                    {
                        IVDBlockGroup txrxGroup = subGroup.Parent as IVDBlockGroup;
                        if (txrxGroup.Parent is IVDBlockGroup)
                        {
                            IVDBlockGroup rtFreeGroup = txrxGroup.Parent as IVDBlockGroup;
                            if (rtFreeGroup.Parent is IVDBlockGroup)
                            {
                                IVDBlockGroup rtGroup = rtFreeGroup.Parent as IVDBlockGroup;
                                // Only the top name "RT" is checked; the pool group's name is not
                                // compared.
                                if (rtGroup.Name == @"RT")
                                {
                                    //found correct Blockgroup
                                    usedBlockGroup = txrxGroup;
                                }
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Resets every entry of the matrix's pool via FreeUsedRTFreeBlockGoup. It ignores the
        /// individual results and returns true whenever the loop completes; the pool must resolve
        /// to a non-null group.
        /// </summary>
        public static bool ReleaseRTFreeBlockGoups(IBnCommunicationMatrix matrix)
        {
            IVDVariableDescription variableDescription = GetVariableDescription(matrix);

            IVDBlockGroup rtBlockGroup = GetRTMessageBlockGroup(variableDescription, matrix);

            foreach (IVDBlockGroup block in rtBlockGroup.SubGroups)
            {
                FreeUsedRTFreeBlockGoup(matrix, block);
            }
            return true;
        }

        /// <summary>
        /// Asks ExperimentalMessagesServiceEnums for the variable paths to reset under the entry's
        /// PathName and writes 0 to each. The non-short-circuit '&amp;' keeps attempting the
        /// remaining writes after a failure. The result is true only if every write succeeds, and
        /// true for an empty list.
        /// </summary>
        public static bool FreeUsedRTFreeBlockGoup(object bnObject, IVDBlockGroup usedBlock)
        {
            bool result = true;
            string usedBlockName = usedBlock.PathName;
            List<string> freeEntryToReset = ExperimentalMessagesServiceEnums.GetFreeRawMessageNamesForReset(usedBlockName);

            foreach (string s in freeEntryToReset)
            {
                Variable variable = new Variable(string.Empty, bnObject);
                variable.TrcPath = s;
                result = result & BusNavigatorServiceProvider.GetService<IExperimentalMessagesService>().WriteValueToVariable(0, variable.TrcPath);
            }
            
            return result;
        }

        /// <summary>
        /// Finds the pool entry the message currently uses and its message group. If both are
        /// found, it removes their names from the measurement signal list in release order, using
        /// the bus configuration's platform name. Returns true whenever it completes, including
        /// when nothing was found.
        /// </summary>
        public static bool RemoveVariablesFromMeasurementSignalList(IBnMessage message)
        {
            string platformName = ConfigurationHelper.GetParent<IBnBusConfiguration>(message).PlatformName;
            //check which entry of the free rt messages is used
            IVDBlockGroup blockGrp = GetUsedFreeRawMessageGroup(message);

            IVDBlockGroup groupMsg = GetMessageBlockGroup(message);

            if (blockGrp != null && groupMsg != null)
            {                
                List<string> remove = ExperimentalMessagesServiceEnums.GetNamesSortByReleaseOrder(message, groupMsg.PathName, blockGrp.PathName);
                torneTec.Common.MeasurementConfiguration.IMeasurementSignalAccess msa =
                    ServiceProviderHelper.GetService<torneTec.Common.MeasurementConfiguration.IMeasurementSignalAccess>();

                foreach (string s in remove)
                {
                    RemoveVariableFromMeasurementSignalList(msa,platformName, s);
                }
            }

          


            return true;
        }

   

        /// <summary>
        /// Looks the signal up by platform, an empty second argument and the variable name, and
        /// removes it when found. Names not in the list are ignored.
        /// </summary>
        private static void RemoveVariableFromMeasurementSignalList(torneTec.Common.MeasurementConfiguration.IMeasurementSignalAccess access, string platformName, string variableName)
        {
            torneTec.Common.MeasurementConfiguration.ISignal tmp = access.FindSignal(platformName, string.Empty, variableName);
            if (tmp != null)
            {
                if (tmp != null)
                {
                    ((torneTec.Common.MeasurementConfiguration.ISignalModification)tmp).Remove();
                    tmp = access.FindSignal(platformName, string.Empty, variableName);
                }
               
            }
        }

        /// <summary>
        /// Uses the processor's platform name. It returns true without changes when the message
        /// uses no pool entry. Otherwise the message group must exist, because its PathName is read
        /// without a null check.
        /// </summary>
        public static bool AddVariablesToMeasurementSignalList(IBnMessage message)
        {

            string platformName = ConfigurationHelper.GetParent<IBnProcessor>(message).PlatformName;
            //check which entry of the free rt messages is used
            IVDBlockGroup blockGrp = GetUsedFreeRawMessageGroup(message);
            IVDBlockGroup groupMsg = GetMessageBlockGroup(message);
            if (blockGrp == null)
            {
                return true;
            }
            //Sort Namne List by Order of occurenct
            List<string> add = ExperimentalMessagesServiceEnums.GetNamesSortByAssignOrder(message, groupMsg.PathName, blockGrp.PathName);

            torneTec.Common.MeasurementConfiguration.IMeasurementSignalAccess msa =
                    ServiceProviderHelper.GetService<torneTec.Common.MeasurementConfiguration.IMeasurementSignalAccess>();
            //Add Variables to MeasurementSignalList
            foreach (string v in add)
            {
                AddVariableToMeasurementSignalList(msa,platformName, v);
            }
            
            return true;
        }

        /// <summary>
        /// Requests the signal through GetSignal and discards the return value. Any exception is
        /// swallowed so the remaining names in the caller's loop are still processed.
        /// </summary>
        private static void AddVariableToMeasurementSignalList(torneTec.Common.MeasurementConfiguration.IMeasurementSignalAccess access, string platformName, string variableName)
        {

             try
            {
                access.GetSignal(platformName, string.Empty, variableName);

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Finds the message's first CV_RAW_Byte_1, RX copies first since they are listed first. It
        /// follows that variable's first input (RX) or first output (TX) to the raw byte it is
        /// bound to, and returns the pool entry holding that byte, or null when it is not inside
        /// RT/FreeRawMessages. Example: an input bound to …/RTFreeID4/RX/RAW_Byte_1 yields
        /// RTFreeID4.
        /// </summary>
        private static IVDBlockGroup GetUsedFreeRawMessageGroup(IBnMessage message)
        {
            string plattformName = ConfigurationHelper.GetParent<IBnBusConfiguration>(message).PlatformName;
            List<IVDVariable> variables = new List<IVDVariable>();
            GetVariablesForMessage(message, ref variables);
            //take one of the tx variables and analyse the variable it is connected wich then allows to analyse the block entry
            var v = from l in variables
                    where l.Name == @"CV_RAW_Byte_1"
                    select l;

            // First throws InvalidOperationException when the message has no CV_RAW_Byte_1.
            IVDVariable first = v.First();

            IVDVariable byte1 = null;
            // If the variable's group is neither RX nor TX, byte1 stays null and the entry check
            // below throws.
            if (((IVDBlockGroup)first.Parent).Name == @"RX")
            {
                byte1 = (IVDVariable)((IVDDependentSignal)((IVDVirtualVariable)first).InputSignals[0]).Value;
            }
            else if (((IVDBlockGroup)first.Parent).Name == @"TX")
            {
                byte1 = (IVDVariable)((IVDDependentSignal)((IVDVirtualVariable)first).OutputSignals[0]).Value;
            }

            IVDBlockGroup usedBlockGroup = null;
            CheckIfInsideRTBlockgroup(byte1, ref usedBlockGroup);
            return usedBlockGroup;
        }

        /// <summary>
        /// Removes from the measurement signal list every variable, by unique name, found in the
        /// subgroups of the matrix's RT_PlaceHolder group. The pool must resolve to a non-null
        /// group, since its VariableDescription is read first. Returns true whenever it completes.
        /// </summary>
        public static bool EnsurePlaceholderNotInMeasurementSignalList(IBnMessage message)
        {
            IVDBlockGroup freeRT = GetRTMessageBlockGroup(message);

            IVDBlockGroup placeHolder = GetPlaceHolderBlockGroup(freeRT.VariableDescription, (IBnCommunicationMatrix)message.Parent);

            foreach (IVDBlockGroup bg in placeHolder.SubGroups)
            {
                // Empty subgroups are skipped, so the platform name and the service are looked up
                // only for subgroups that have variables.
                if (bg.Variables.Count > 0)
                {
                    string platformName = ConfigurationHelper.GetParent<IBnBusConfiguration>(message).PlatformName;
            
                    torneTec.Common.MeasurementConfiguration.IMeasurementSignalAccess msa =
                    ServiceProviderHelper.GetService<torneTec.Common.MeasurementConfiguration.IMeasurementSignalAccess>();
                    foreach (IVDVariable v in bg.Variables)
                    {
                        RemoveVariableFromMeasurementSignalList(msa,platformName, v.UniqueName);

                    }

                }
            }
            return true;
        }



#endregion

    }
}
