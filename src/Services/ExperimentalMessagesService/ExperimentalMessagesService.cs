/*
 * Keeps experimental messages in a bus variable description and binds them to live runtime data.
 * Adding a message builds a subgroup named after it with RX and TX children under the matrix block
 * group, initializes DynamicMessageManager with the message's trace base path, and stores a
 * connected MessageWrapper in a dictionary that later removal and activation look up. Activation
 * binds the message to a free RT block group and updates the measurement signal list, while
 * deactivation rebinds it to the matrix placeholder group and frees that block group. Reads and
 * writes go through a lazily fetched variable access manager held in a static field. Most methods
 * catch exceptions and report failure as false.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.Common.BasicVarDesc;
using torneTec.Common.VariableAccessLib;
using torneTec.BusNavigator.Services.ErrorService;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
    public class ExperimentalMessagesService : IExperimentalMessagesService
    {
        //object access
        private static IVaVariableAccessManager _variableAccessManager;
        /// <summary>
        /// One wrapper per message added through AddMessage, keyed by the message instance;
        /// RemoveMessage and RemoveMessageInternal disconnect and drop the entry, and
        /// ActivateMessage activates it.
        /// </summary>
        private Dictionary<IBnMessage, MessageWrapper> _messageWrappers;
        private bool disposed;

        /// <summary>
        /// Registers this instance under the IExperimentalMessagesService type through
        /// TryAddService, then starts with an empty wrapper dictionary.
        /// </summary>
        public ExperimentalMessagesService()
        {
            var provider = new BusNavigatorServiceProvider();
            provider.TryAddService(this, typeof(IExperimentalMessagesService));
            _messageWrappers = new Dictionary<IBnMessage, MessageWrapper>();
        }

        #region IBusNavigatorApplicationService Members

        public void Init()
        {
        }

        /// <summary>
        /// The cached manager is static, so clearing it here affects every instance; the next
        /// VariableAccessManager read fetches it again.
        /// </summary>
        public void DeInit()
        {
            _variableAccessManager = null;
        }

        /// <summary>
        /// Fetched from ServiceProviderHelper on first use and cached; if the lookup returns null,
        /// every later read tries again.
        /// </summary>
        private IVaVariableAccessManager VariableAccessManager
        {
            get
            {
                if (_variableAccessManager == null)
                {
                    _variableAccessManager = ServiceProviderHelper.GetService<IVaVariableAccessManager>();
                }
                return _variableAccessManager;
            }
        }

        #endregion

        #region IExperimentalMessagesService Members
        public bool AddMessageInternal(IBnMessage message)
        {
            return this.AddMessage(message);
        }

        /// <summary>
        /// The dictionary indexer throws for a message that was never added, and the catch turns
        /// that into false. Only the wrapper is disconnected and dropped; the message's groups and
        /// variables stay, unlike in RemoveMessage.
        /// </summary>
        public bool RemoveMessageInternal(IBnMessage message)
        {
            var bRet = false;
            try
            {
                var wrapper = _messageWrappers[message];
                if (wrapper != null)
                {
                    wrapper.Disconnect();
                    _messageWrappers.Remove(message);
                }
                // A stored null wrapper also reaches this line, so the call returns true and that
                // entry stays in the dictionary.
                bRet = true;
            }
            catch (Exception)
            {
            }
            return bRet;
        }

        public bool ActivateMessageInternal(IBnMessage message)
        {
            return this.ActivateMessage(message);
        }

        public bool DeActivateMessageInternal(IBnMessage message)
        {
            return this.DeActivateMessage(message);
        }

        /// <summary>
        /// Passes the variable description's name and the original path to AddUDDBDataBase.
        /// targetpath is always set to an empty string and the result is false whenever the call
        /// returns; exceptions are not caught here and reach the caller.
        /// </summary>
        public bool AddSourceFile(IBnCommunicationMatrix communicatonMatrix, String originalPath, out String targetpath)
        {
            targetpath = "";
            IVDVariableDescription variableDescription = null;
            variableDescription = VariableDescriptionHelper.GetVariableDescription(communicatonMatrix);
            ProjectExperimentHelper.AddUDDBDataBase(variableDescription.Information.Name, originalPath);


            return false;
        }

        public bool RemoveSourceFile(IBnCommunicationMatrix communicatonMatrix, String path)
        {

            // Only the directory part of the path is used, so the whole folder holding the file is
            // deleted with its contents; for "a/b/file.dbc" that is the folder "a/b".
            var dir = Path.GetDirectoryName(path);
            try
            {
                // Any exception from Delete, such as a missing folder or a file in use, makes the
                // method return false.
                if (dir != null) Directory.Delete(dir, true);
            }
            catch (Exception)
            {
               
                return false;
            }
            
            return true;
        }

        public bool AddUDBBInternal(IBnCommunicationMatrix communicatonMatrix)
        {
            return this.AddUDBB(communicatonMatrix);
        }

        /// <summary>
        /// Reports success without changing the variable description.
        /// </summary>
        public bool RemoveUDBBInternal(IBnCommunicationMatrix communicatonMatrix)
        {
                return true;
        }

        public bool ActivateUDBBInternal(IBnCommunicationMatrix communicatonMatrix)
        {
            return this.ActivateUDBB(communicatonMatrix);
        }

        public bool DeActivateUDBBInternal(IBnCommunicationMatrix communicatonMatrix)
        {
            return this.DeActivateUDBB(communicatonMatrix);
        }


        /// <summary>
        /// Reports success without changing anything; DeActivateUDBB below behaves the same way.
        /// </summary>
        public bool ActivateUDBB(IBnCommunicationMatrix communicatonMatrix)
        {

            return true;
        }

        /// <summary>
        /// Gets or creates the subgroup named after the matrix under its RTDB matrix block group. A
        /// new subgroup gets a reference to each variable of the parent group, skipping names it
        /// already holds. Returns false when the block group is missing or any step throws.
        /// </summary>
        public bool AddUDBB(IBnCommunicationMatrix communicatonMatrix)
        {
            bool bRet = false;
            try
            {
                IVDVariableDescription variableDescription = VariableDescriptionHelper.GetVariableDescription(communicatonMatrix);
                var UUDMatrixGroup = VariableDescriptionHelper.GetRTDBMatrixBlockGroup(variableDescription, communicatonMatrix);
                if (UUDMatrixGroup != null)
                {
                    // The null check below relies on the SubGroups indexer returning null for a
                    // name it does not hold.
                    var DynMatrixGroup = UUDMatrixGroup.SubGroups[communicatonMatrix.Name];
                    if (DynMatrixGroup == null)
                    {
                        DynMatrixGroup = VariableDescriptionHelper.CreateNewSubGroup(UUDMatrixGroup, communicatonMatrix.Name);
                        foreach (var variable in UUDMatrixGroup.Variables)
                        {
                            if (DynMatrixGroup.Variables[variable.Name] == null)
                            {
                                DynMatrixGroup.Variables.AddReference(variable);
                            }
                        }
                    }
                    // Runs on every call, also when the subgroup already existed, so the
                    // description is set again and placeholders are generated again.
                    DynMatrixGroup.Description = "UDDB MatrixType";
                    PlaceholderGenerator.GeneratePlaceholderGroup(DynMatrixGroup);
                    bRet = true;
                }
            }
            catch (System.Exception)
            {
            }

            return bRet;
        }

        public bool DeActivateUDBB(IBnCommunicationMatrix communicatonMatrix)
        {
            return true;
        }

        /// <summary>
        /// Deletes the subgroup named after the matrix. It returns true even when the block group
        /// or the subgroup is missing, and false only if a step throws.
        /// </summary>
        public bool RemoveUDBB(IBnCommunicationMatrix communicatonMatrix)
        {
            bool bRet = false;
            try
            {
                IVDVariableDescription variableDescription = null;
                variableDescription = VariableDescriptionHelper.GetVariableDescription(communicatonMatrix);

                string subgroupName = communicatonMatrix.Name;

                var matrixGroup = VariableDescriptionHelper.GetRTDBMatrixBlockGroup(variableDescription, communicatonMatrix);

                if (matrixGroup != null)
                {
                    var dynamicMatrixGroup = matrixGroup.SubGroups[subgroupName];
                    if (dynamicMatrixGroup != null) matrixGroup.SubGroups.Remove(subgroupName);
                }

                bRet = true;
            }
            catch (System.Exception)
            {
            }

            return bRet;
        }

        /// <summary>
        /// Groups are built first; only when both the TX and RX parts succeed are the dynamic
        /// message manager and the wrapper set up. The wrapper is stored before Connect, so if
        /// Connect throws the entry stays in the dictionary while the method returns false. A
        /// second call for the same message makes Dictionary.Add throw, which also ends in false.
        /// </summary>
        public bool AddMessage(IBnMessage message)
        {
            bool bRet = false;
            IVDBlockGroup rxGroup = null;
            // This call sits outside the try block, so an exception from it reaches the caller
            // instead of becoming false.
            rxGroup = VariableDescriptionHelper.GetMessageBlockGroup(message);

            try
            {
                bRet = InternalAddMessage(message);

                //add message to dynamic message manager which handles ident changes
                if (bRet)
                {
                    DynamicMessageManager.instance.Initialize(message, GetTrcBasePath(message));

                    var wrapper = new MessageWrapper(GetTrcPath(message), message);
                    _messageWrappers.Add(message, wrapper);
                    wrapper.Connect();
                }
            }
            catch (System.Exception)
            {
                bRet = false;
            }
            return bRet;
        }


        /// <summary>
        /// Builds a throwaway Variable with an empty name, gives it the base path, and returns
        /// whatever its TrcPath property yields after that assignment.
        /// </summary>
        String GetTrcPath(IBnMessage message)
        {
            var trcBase = GetTrcBasePath(message);
            return new Variable(string.Empty, message) { TrcPath = trcBase }.TrcPath;
        }

        /// <summary>
        /// Expects message.Parent to be a CANCommunicationMatrix whose own Parent is also a
        /// CANCommunicationMatrix; otherwise a cast throws InvalidCastException. With prefix "P",
        /// parent matrix "M" and message "Msg" the result is "P/M/Msg".
        /// </summary>
        String GetTrcBasePath(IBnMessage message)
        {
            var matrix = (CANCommunicationMatrix)((IBnCommunicationMatrix)message.Parent).Parent;
            String trcBase = matrix.TRCPrefixGlobalPath;
            trcBase += "/" + ((CANCommunicationMatrix)message.Parent).Name;
            trcBase += "/" + message.Name;
            return trcBase;
        }

        /// <summary>
        /// Creates the message subgroup with RX and TX children under the UUDB matrix block group.
        /// TX is filled first; the &amp;= operator does not short-circuit, so RX is filled even
        /// when TX failed, and the result is true only if both succeed. Groups created before an
        /// exception are left in place, and the stack trace goes to the error service.
        /// </summary>
        bool InternalAddMessage(IBnMessage message)
        {
            bool bRet;
            try
            {
                var blockGroup = VariableDescriptionHelper.GetUUDBMatrixBlockGroup(message);

                var tempGroup = VariableDescriptionHelper.CreateNewSubGroup(blockGroup, message.Name);

                var rxGroup = VariableDescriptionHelper.CreateNewSubGroup(tempGroup, "RX");
                var txGroup = VariableDescriptionHelper.CreateNewSubGroup(tempGroup, "TX");

                bRet = TXMessagePart.AddMessageTX(txGroup, message);

                bRet &= RXMessagePart.AddMessageRX(rxGroup, message);
            }
            catch (Exception eAddMessage)
            {
                BusNavigatorServiceProvider.GetService<IErrorMessageService>().SetStackTraceMessage("ExperimentalMessagesService AddMessage failed " + eAddMessage.StackTrace);
                bRet = false;
            }
            return bRet;
        }




        /// <summary>
        /// Disconnects and drops the wrapper first; TryGetValue lets messages without a wrapper
        /// pass. It then removes the variables of the message, the generated scalings and formulas
        /// they use, and finally the RX and TX subgroups and the message group. If a step throws,
        /// the method returns false and everything removed before that point stays removed.
        /// </summary>
        public bool RemoveMessage(IBnMessage message)
        {
            var removed = false;
            try
            {
                MessageWrapper wrapper;
                if (_messageWrappers.TryGetValue(message, out wrapper) && wrapper != null)
                {
                    wrapper.Disconnect();
                    _messageWrappers.Remove(message);
                }

                IVDVariableDescription variableDescription = null;
                variableDescription = VariableDescriptionHelper.GetVariableDescription(message.Parent as IBnCommunicationMatrix);

                var formulaListToDelete = new List<Formula>();
                var scalingListToDelete = new List<IVDScaling>();

                var namesToDelete = new List<IVDVariable>();


                var uudMatrixGroup = VariableDescriptionHelper.GetUUDBMatrixBlockGroup(message);

                // If the indexer returns null for a missing message group, as null checks
                // elsewhere expect, the next line throws and the method returns false after the
                // wrapper is already gone.
                var messageGroup = uudMatrixGroup.SubGroups[message.Name];

                var receivedMessages = messageGroup.SubGroups["RX"];
                var transmitMessages = messageGroup.SubGroups["TX"];


                // The loop below keeps the order of these names, so variables are removed in the
                // order the helper returns.
                var variableNames = ExperimentalMessagesServiceEnums.GetNamesSortByDeletionOrder(message, messageGroup.PathName);

                //get all from experimental part
                foreach (string variableName in variableNames)
                {
                    var variable = variableDescription.Variables[variableName];
                    if (variable != null)
                        namesToDelete.Add(variable);
                }

                //get all connected stuff to delete 
                foreach (IVDVariable variable in namesToDelete)
                {

                    if (variable is IVDVirtualVariable)
                    {
                        var virtualVariable = variable as IVDVirtualVariable;
                        if (virtualVariable.Scaling != null && virtualVariable.Scaling.Name.StartsWith("BNV_Scaling__"))
                            scalingListToDelete.Add(virtualVariable.Scaling);

                        if (virtualVariable.Formula != null && virtualVariable.Formula.Name.StartsWith("BNV_Formula__"))
                            formulaListToDelete.Add(virtualVariable.Formula);
                    }
                    else if (variable is IVDScalar)
                    {
                        var scalarVariable = variable as IVDScalar;

                        if (scalarVariable.Scaling != null && scalarVariable.Scaling.Name.StartsWith("BNV_Scaling__"))
                            scalingListToDelete.Add(scalarVariable.Scaling);
                    }

                }

                // Variables are removed first, then the scalings, then the formulas they referred
                // to.
                foreach (IVDVariable name in namesToDelete)
                {
                    variableDescription.Variables.Remove(name);
                }

                foreach (var scaling in scalingListToDelete)
                {
                    variableDescription.Scalings.Remove(scaling);
                }

                foreach (var formula in formulaListToDelete)
                {
                    variableDescription.Formulas.Remove(formula);
                }

               

                // Children are detached before the message group itself is removed from the matrix
                // group.
                messageGroup.SubGroups.Remove(receivedMessages);
                messageGroup.SubGroups.Remove(transmitMessages);
                uudMatrixGroup.SubGroups.Remove(messageGroup);

                removed = true;
            }
            catch (System.Exception)
            {
                removed = false;
            }

            return removed;
        }

        /// <summary>
        /// Runs the same removal steps as RemoveMessage but leaves the wrapper dictionary and any
        /// connected wrapper unchanged.
        /// </summary>
        bool InternalRemoveMessage(IBnMessage message)
        {
            var removed = false;
            try
            {
                IVDVariableDescription variableDescription = null;
                variableDescription = VariableDescriptionHelper.GetVariableDescription(message.Parent as IBnCommunicationMatrix);

                var formulaListToDelete = new List<Formula>();
                var scalingListToDelete = new List<IVDScaling>();

                var namesToDelete = new List<IVDVariable>();


                var UUDMatrixGroup = VariableDescriptionHelper.GetUUDBMatrixBlockGroup(message);

                var messageGroup = UUDMatrixGroup.SubGroups[message.Name];

                var receivedMessages = messageGroup.SubGroups["RX"];
                var transmitMessages = messageGroup.SubGroups["TX"];


                var variableNames = ExperimentalMessagesServiceEnums.GetNamesSortByDeletionOrder(message, messageGroup.PathName);

                //get all from experimental part
                foreach (string variableName in variableNames)
                {
                    var variable = variableDescription.Variables[variableName];
                    if (variable != null)
                        namesToDelete.Add(variable);
                }

                //get all connected stuff to delete 
                foreach (IVDVariable variable in namesToDelete)
                {

                    if (variable is IVDVirtualVariable)
                    {
                        var virtualVariable = variable as IVDVirtualVariable;
                        if (virtualVariable.Scaling != null && virtualVariable.Scaling.Name.StartsWith("BNV_Scaling__"))
                            scalingListToDelete.Add(virtualVariable.Scaling);

                        if (virtualVariable.Formula != null && virtualVariable.Formula.Name.StartsWith("BNV_Formula__"))
                            formulaListToDelete.Add(virtualVariable.Formula);
                    }
                    else if (variable is IVDScalar)
                    {
                        var scalarVariable = variable as IVDScalar;

                        if (scalarVariable.Scaling != null && scalarVariable.Scaling.Name.StartsWith("BNV_Scaling__"))
                            scalingListToDelete.Add(scalarVariable.Scaling);
                    }

                }

                foreach (IVDVariable name in namesToDelete)
                {
                    variableDescription.Variables.Remove(name);
                }

                foreach (var scaling in scalingListToDelete)
                {
                    variableDescription.Scalings.Remove(scaling);
                }

                foreach (var formula in formulaListToDelete)
                {
                    variableDescription.Formulas.Remove(formula);
                }



                messageGroup.SubGroups.Remove(receivedMessages);
                messageGroup.SubGroups.Remove(transmitMessages);
                UUDMatrixGroup.SubGroups.Remove(messageGroup);

                removed = true;
            }
            catch (System.Exception)
            {
                removed = false;
            }

            return removed;
        }

        /// <summary>
        /// Returns true without changing anything.
        /// </summary>
        public bool UpdateMessage(IBnMessage message)
        {
            return true;
        }

        /// <summary>
        /// If no free RT block group exists, an error dialog is shown, a message is logged, and
        /// false is returned. Otherwise the message's input and output variables are bound to that
        /// group; the ref group filled by that call is not used here.
        /// </summary>
        public bool ActivateMessage(IBnMessage message)
        {
            bool bRet = false;
            IVDBlockGroup freeRTFreeGroup = null;
            freeRTFreeGroup = VariableDescriptionHelper.GetFreeRTFreeBlockGoup(message);
            if (freeRTFreeGroup != null)
            {

                IVDBlockGroup uudbMessageMatrixGroup = null;
                bRet = VariableDescriptionHelper.AdjustInputOutputVariables(freeRTFreeGroup, message, ref uudbMessageMatrixGroup);
                if (bRet)
                {
                    // Each of these three calls overwrites bRet, so only the result of
                    // AddVariablesToMeasurementSignalList decides whether the block group is
                    // assigned.
                    bRet = VariableDescriptionHelper.EnsurePlaceholderNotInMeasurementSignalList(message);
                    bRet = VariableDescriptionHelper.RemoveVariablesFromMeasurementSignalList(message);
                    bRet = VariableDescriptionHelper.AddVariablesToMeasurementSignalList(message);

                    if (bRet)
                    {
                        bRet = VariableDescriptionHelper.AssignFreeRTFreeBlockGoup(message, freeRTFreeGroup);
                        if (bRet) {
                            MessageWrapper messageWrapper;
                            // The wrapper is activated only after the block group is assigned; a
                            // message without a wrapper is still activated in the description.
                            if (_messageWrappers.TryGetValue(message, out messageWrapper) && messageWrapper != null) messageWrapper.Activate();
                        }
                    }
                }
            }
            else
            {
                BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show(Convert.ToInt32(CommonError.NoFreeRawAvailable),
                    Severity.Error,
                    DialogFormat.Common, null);

                BusNavigatorServiceProvider.GetService<IErrorMessageService>().SetStackTraceMessage("Message could not be activated, because all freeraw messages in use.");
            }

            return bRet;
        }

        /// <summary>
        /// Removes the message's variables from the measurement signal list, rebinds its
        /// identifiers to the matrix placeholder group, and frees the RT block group that the
        /// rebinding returns through ref. If no placeholder group is found, the result of the list
        /// removal is returned.
        /// </summary>
        public bool DeActivateMessage(IBnMessage message)
        {
            bool bRet = false;
            IVDBlockGroup variableDescriptionGroup = VariableDescriptionHelper.GetUUDBMatrixBlockGroup(message);
    
            if (variableDescriptionGroup != null)
            {
                bRet = VariableDescriptionHelper.RemoveVariablesFromMeasurementSignalList(message);
                if (bRet)
                {
                    // use the placeholder to substitute the idents
                    var placeholderGroup = VariableDescriptionHelper.GetPlaceHolderBlockGroup(variableDescriptionGroup.VariableDescription, (IBnCommunicationMatrix)message.Parent);
                    if (placeholderGroup != null)
                    {
                        // replace identifiers 
                        IVDBlockGroup uudbMessageMatrixGroup1 = null;
                        bRet = VariableDescriptionHelper.AdjustInputOutputVariables(placeholderGroup, message, ref uudbMessageMatrixGroup1);
                        if (bRet)
                        {
                            // With no block group returned through ref, nothing is freed and the
                            // method returns the true result of the rebinding.
                            if (uudbMessageMatrixGroup1 != null)
                            {
                                if (bRet)
                                {
                                    bRet = VariableDescriptionHelper.FreeUsedRTFreeBlockGoup(message, uudbMessageMatrixGroup1);
                                }
                            }    
                        }
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// Writes a value onto a given variable
        /// </summary>
        /// <param name="valueToWrite"></param>
        /// <param name="trcPath"></param>
        /// <returns></returns>
        public bool WriteValueToVariable(object valueToWrite, string trcPath)
        {
            bool parResult = false;

            if (VariableAccessManager != null)
            {
                IVaVariableInfo variableInfo = (IVaVariableInfo)VariableAccessManager.GetVariableInfo(trcPath);
                if (variableInfo != null)
                {
                    IVaVariableAccessor variableAccessor = VariableAccessManager.GetVariableAccessor(variableInfo, VaVariableAccessType.VA_STREAM_IN);
                    if (variableAccessor != null)
                    {
                        IVaVariableAccessorEvents vaEvents = variableAccessor as IVaVariableAccessorEvents;

                        if (vaEvents != null)
                        {
                            vaEvents.OnValueChanged += new IVaVariableAccessorEvents_OnValueChanged_EventHandler(_variableAccessorEvents_OnValueChanged);
                            if ((variableAccessor.VariableConvertedValue != null) && (variableAccessor.VariableConvertedValue.CurrentValue != null))
                            {
                                variableAccessor.VariableConvertedValue.CurrentValue =

                                    Convert.ToDouble(valueToWrite);
                                parResult = true;
                            }

                            // A new delegate instance can unsubscribe the earlier one because
                            // delegates compare equal when their target and method match.
                            vaEvents.OnValueChanged -= new IVaVariableAccessorEvents_OnValueChanged_EventHandler(_variableAccessorEvents_OnValueChanged);
                        }
                    }
                }
            }

            return (parResult);
        }

        /// <summary>
        /// Reads a value from a given variable
        /// </summary>
        /// <param name="trcPath"></param>
        /// <param name="readValue">object</param>
        /// <returns></returns>
        public bool ReadValueFromVariable(string trcPath, out object readValue)
        {
            // Follows the same path as the write method; on success readValue is a boxed double,
            // otherwise it stays null and false is returned.
            bool parResult = false;
            readValue = null;

            if (VariableAccessManager != null)
            {
                IVaVariableInfo variableInfo = (IVaVariableInfo)VariableAccessManager.GetVariableInfo(trcPath);
                if (variableInfo != null)
                {
                    IVaVariableAccessor variableAccessor = VariableAccessManager.GetVariableAccessor(variableInfo, VaVariableAccessType.VA_STREAM_IN);
                    if (variableAccessor != null)
                    {
                        IVaVariableAccessorEvents vaEvents = variableAccessor as IVaVariableAccessorEvents;

                        if (vaEvents != null)
                        {
                            vaEvents.OnValueChanged += new IVaVariableAccessorEvents_OnValueChanged_EventHandler(_variableAccessorEvents_OnValueChanged);
                            if ((variableAccessor.VariableConvertedValue != null) && (variableAccessor.VariableConvertedValue.CurrentValue != null))
                            {
                                readValue = Convert.ToDouble(variableAccessor.VariableConvertedValue.CurrentValue);

                                parResult = true;
                            }
                            vaEvents.OnValueChanged -= new IVaVariableAccessorEvents_OnValueChanged_EventHandler(_variableAccessorEvents_OnValueChanged);
                        }
                    }
                }
            }

            return (parResult);
        }

        /// <summary>
        /// Has no body; it exists only to be subscribed while a value is read or written.
        /// </summary>
        private void _variableAccessorEvents_OnValueChanged(VaPageIDConstants pageID)
        {
        }

        /// <summary>
        /// True only when the variable description exists, the RT message block group exists, and
        /// that group has at least one subgroup.
        /// </summary>
        public bool AreExperimentalMessagesAvailable(IBnCommunicationMatrix communicatonMatrix)
        {
            bool available = false;
            IVDVariableDescription variableDescription = VariableDescriptionHelper.GetVariableDescription(communicatonMatrix);
            if (variableDescription != null)
            {
                var matrixGroup = VariableDescriptionHelper.GetRTMessageBlockGroup(variableDescription, communicatonMatrix);
                if (matrixGroup != null)
                {
                    if (matrixGroup.SubGroups.Count > 0)
                    {
                        available = true;
                    }
                }
            }

            return available;
        }


        /// <summary>
        /// Hands the release of the matrix's RT free block groups to ReleaseRTFreeBlockGoups and
        /// returns its result.
        /// </summary>
        public bool ResetFreeRawMessages(IBnCommunicationMatrix communicatonMatrix)
        {
            return VariableDescriptionHelper.ReleaseRTFreeBlockGoups(communicatonMatrix);
        }
        #endregion



    }
}
