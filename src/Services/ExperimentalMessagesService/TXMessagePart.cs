/*
 * Builds the transmit part of an experimental message inside a block group. It creates the group's
 * virtual parameters and links each one to the matching variable in the TX subgroup of the
 * communication matrix's placeholder group. For a message with physical signals, it then turns
 * every signal into a 64-bit calculated variable and merges them into one raw value. Finally,
 * eight raw-byte transitions connect the byte parameters, the raw switch and the merged value to
 * the placeholder's RAW_Byte variables. The mode-manager signal is handled before the others
 * because its info is passed into every other signal's 64-bit variable and into the merge.
 */
using System.Collections.Generic;
using torneTec.Common.BasicVarDesc;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
    /// <summary>
    /// Class containing methods to create the experimental message layout.
    /// </summary>
    internal class TXMessagePart
    {
        /// <summary>
        /// Adds an experimental tx message to a given block group
        /// </summary>
        /// <param name="blockGroup">The block group where to add the message</param>
        /// <param name="message">The message to add</param>
        /// <returns>true</returns>
        internal static bool AddMessageTX(IVDBlockGroup blockGroup, IBnMessage message)
        {
            // Nothing in this method changes this flag, so the method returns true unless a call
            // throws.
            bool returnValue = true;
            IBnCommunicationMatrix comMatrix = message.GetParent<IBnCommunicationMatrix>();

            IVDVariableDescription varDesc = blockGroup.VariableDescription;
            // The placeholder group is looked up from the description and the message's parent
            // matrix. The code below expects it to hold a TX subgroup with variables named
            // CycleTime, Cyclic, Enable, ID, IDFormat, Kickout, Length, DelayTime, CheckEnable and
            // RAW_Byte_1 to RAW_Byte_8.
            IVDBlockGroup placeHolder = VariableDescriptionHelper.GetPlaceHolderBlockGroup(varDesc, comMatrix);
            IVDBlockGroup placeHolderTX = placeHolder.SubGroups["TX"];

            IVDVariable vpCycleTime = VirtualParameters.GetCycleTime(blockGroup);
            IVDVariable vpCyclic = VirtualParameters.GetCyclic(blockGroup);
            IVDVariable vpEnable = VirtualParameters.GetEnable(blockGroup);
            IVDVariable vpID = VirtualParameters.GetID(blockGroup);
            IVDVariable vpIDFormat = VirtualParameters.GetIDFormat(blockGroup);
            IVDVariable vpKickout = VirtualParameters.GetKickout(blockGroup);
            IVDVariable vpLength = VirtualParameters.GetLength(blockGroup);

            //Create transition
            CalculatedVariables.CreateTransitionVariable(blockGroup, vpCycleTime, placeHolderTX.Variables["CycleTime"]);
            CalculatedVariables.CreateTransitionVariable(blockGroup, vpCyclic, placeHolderTX.Variables["Cyclic"]);
            CalculatedVariables.CreateTransitionVariable(blockGroup, vpEnable, placeHolderTX.Variables["Enable"]);
            CalculatedVariables.CreateTransitionVariable(blockGroup, vpID, placeHolderTX.Variables["ID"]);
            CalculatedVariables.CreateTransitionVariable(blockGroup, vpIDFormat, placeHolderTX.Variables["IDFormat"]);
            CalculatedVariables.CreateTransitionVariable(blockGroup, vpKickout, placeHolderTX.Variables["Kickout"]);
            CalculatedVariables.CreateTransitionVariable(blockGroup, vpLength, placeHolderTX.Variables["Length"]);
            // DelayTime has no virtual parameter of its own; this overload takes a CV_ prefix and
            // a null in the last position.
            CalculatedVariables.CreateTransitionVariable("CV_", blockGroup, placeHolderTX.Variables["DelayTime"], null);
            IVDVariable vpCheckEnable = VirtualParameters.GetCheckEnable(blockGroup);
            // Unlike the calls above, the placeholder variable is passed before the virtual
            // parameter here.
            CalculatedVariables.CreateTransitionVariable(blockGroup, (placeHolderTX.Variables["CheckEnable"]), vpCheckEnable);

            IVDVariable vpRaw_Byte_1 = VirtualParameters.GetRaw_Byte_1(blockGroup);
            IVDVariable vpRaw_Byte_2 = VirtualParameters.GetRaw_Byte_2(blockGroup);
            IVDVariable vpRaw_Byte_3 = VirtualParameters.GetRaw_Byte_3(blockGroup);
            IVDVariable vpRaw_Byte_4 = VirtualParameters.GetRaw_Byte_4(blockGroup);
            IVDVariable vpRaw_Byte_5 = VirtualParameters.GetRaw_Byte_5(blockGroup);
            IVDVariable vpRaw_Byte_6 = VirtualParameters.GetRaw_Byte_6(blockGroup);
            IVDVariable vpRaw_Byte_7 = VirtualParameters.GetRaw_Byte_7(blockGroup);
            IVDVariable vpRaw_Byte_8 = VirtualParameters.GetRaw_Byte_8(blockGroup);

            // if message has no physical signals we can skip calculated var, merge switch and
            // so on and get rid of the generated raw bytes
            IVDVirtualVariable cvRawUint64 = null;
            // Both stay null for a message without physical signals, and the raw-byte transitions
            // below then receive null for the switch and the merged value.
            IVDVariable vpRawSwitch = null;
            if (message.PhysicalSignals.Count > 0)
            {
                vpRawSwitch = VirtualParameters.GetRawSwitch(blockGroup);

                // Save vpPhysicalSignal and cv64BitVariable 
                List<PhysicalSignalInfo> physicalSignals = new List<PhysicalSignalInfo>();
                // Remains null when the message has no mode signal or no signal marked as mode
                // manager; the calls below then receive null as mode info.
                PhysicalSignalInfo modeSignalInfo = null;


                foreach (IBnCANPhysicalSignal physicalSignal in message.PhysicalSignals)
                {                    
                    // The mode-manager pass runs only when the message defines a mode signal.
                    if (((IBnCANMessage)message).ModeSignal != null)
                    {
                        //Only handle the modemanager first
                        if (physicalSignal.IsModeManager == true)
                        {
                            IVDVariable vpPhysicalSignal = VirtualParameters.GetPhysicalSignal(blockGroup, message, physicalSignal as IBnPhysicalSignal);
                            modeSignalInfo = new PhysicalSignalInfo(vpPhysicalSignal, physicalSignal, true);
                            // The mode manager's own 64-bit variable is built without any mode
                            // info.
                            IVDVirtualVariable cv64BitVariable = CalculatedVariables.Create64BitVariable(blockGroup, modeSignalInfo, null);
                            modeSignalInfo.Cv64BitSignal = cv64BitVariable;
                        }
                    }
                }

                foreach (IBnCANPhysicalSignal physicalSignal in message.PhysicalSignals)
                {
                    // The object casts force a reference comparison, so only the message's own
                    // mode signal instance is left out of the list; when there is no mode signal,
                    // every signal is included.
                    if ((object)((IBnCANMessage)message).ModeSignal != (object)physicalSignal)
                    {
                        IVDVariable vpPhysicalSignal = VirtualParameters.GetPhysicalSignal(blockGroup, message, physicalSignal as IBnPhysicalSignal);

                        PhysicalSignalInfo physicalSignalInfo = new PhysicalSignalInfo(vpPhysicalSignal, physicalSignal, false);
                        // Each regular signal's 64-bit variable is built with the mode manager's
                        // info, which is why the first loop has to finish before this one.
                        IVDVirtualVariable cv64BitVariable = CalculatedVariables.Create64BitVariable(blockGroup, physicalSignalInfo, modeSignalInfo);
                        physicalSignalInfo.Cv64BitSignal = cv64BitVariable;
                        physicalSignals.Add(physicalSignalInfo);
                    }
                }
                // Create variables to which the mode manager is connected
                cvRawUint64 = CalculatedVariables.CreateMergedVariable(blockGroup, physicalSignals, modeSignalInfo);
            }
            // These transitions run for every message, including one with no physical signals.
            CalculatedVariables.CreateRawByteTransition(blockGroup, vpRawSwitch, cvRawUint64, vpRaw_Byte_1, placeHolderTX.Variables["RAW_Byte_1"]);
            CalculatedVariables.CreateRawByteTransition(blockGroup, vpRawSwitch, cvRawUint64, vpRaw_Byte_2, placeHolderTX.Variables["RAW_Byte_2"]);
            CalculatedVariables.CreateRawByteTransition(blockGroup, vpRawSwitch, cvRawUint64, vpRaw_Byte_3, placeHolderTX.Variables["RAW_Byte_3"]);
            CalculatedVariables.CreateRawByteTransition(blockGroup, vpRawSwitch, cvRawUint64, vpRaw_Byte_4, placeHolderTX.Variables["RAW_Byte_4"]);
            CalculatedVariables.CreateRawByteTransition(blockGroup, vpRawSwitch, cvRawUint64, vpRaw_Byte_5, placeHolderTX.Variables["RAW_Byte_5"]);
            CalculatedVariables.CreateRawByteTransition(blockGroup, vpRawSwitch, cvRawUint64, vpRaw_Byte_6, placeHolderTX.Variables["RAW_Byte_6"]);
            CalculatedVariables.CreateRawByteTransition(blockGroup, vpRawSwitch, cvRawUint64, vpRaw_Byte_7, placeHolderTX.Variables["RAW_Byte_7"]);
            CalculatedVariables.CreateRawByteTransition(blockGroup, vpRawSwitch, cvRawUint64, vpRaw_Byte_8, placeHolderTX.Variables["RAW_Byte_8"]);

            return returnValue;
        }
    }
}
