/*
 * Builds the receive-side variables for one CAN message inside a block group. It copies RX
 * variables via the matrix's placeholder group, creates a merged calculated variable, then creates
 * one calculated variable per physical signal. Mode-manager signals are handled first so that
 * their info can be passed to every other signal's variable.
 */
using torneTec.Common.BasicVarDesc;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusConfigurationDocument;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
    class RXMessagePart
    {
        internal static bool AddMessageRX(IVDBlockGroup blockGroup, IBnMessage message)
        {
            bool retVal = true;

            IBnCommunicationMatrix mat = message.GetParent<IBnCommunicationMatrix>();

            IVDVariableDescription _rootVarDescBus = blockGroup.VariableDescription;
            //get the placeholder BG
            IVDBlockGroup placeholderBG = VariableDescriptionHelper.GetPlaceHolderBlockGroup(_rootVarDescBus, mat);
            //get the RX BlockGroup
            IVDBlockGroup subBG = ((IVDBlockGroups)placeholderBG.SubGroups).Item("RX");

            VariableDescriptionHelper.CreateRXVariableCopies(subBG, blockGroup);

            //create a copy of the default RX message variable and its properties
            IVDVariable rxMergedVariable = VariableDescriptionHelper.CreateRXMergedCalculatedVariable(blockGroup, message);

            PhysicalSignalInfo rxMergedVariableSignalInfo = new PhysicalSignalInfo(rxMergedVariable);
            PhysicalSignalInfo busModeManagerSignalInfo = null;

            // The casts assume a CAN message with CAN signals; other types throw
            // InvalidCastException. If several signals are flagged IsModeManager, only the last
            // one's info is kept.
            if (((IBnCANMessage)message).ModeSignal != null)
            {
                foreach (IBnCANPhysicalSignal iterPhySig in message.PhysicalSignals)
                {
                    if (iterPhySig.IsModeManager)
                    {
                        IVDVirtualVariable modeVar = CalculatedVariables.CreateRxSignalVariable(blockGroup, iterPhySig, rxMergedVariableSignalInfo);
                        busModeManagerSignalInfo = new PhysicalSignalInfo(modeVar, iterPhySig, true);
                    }
                }
            }

            // Every signal except the mode signal gets a variable. busModeManagerSignalInfo stays
            // null when the message has no mode signal or no signal is flagged as mode manager.
            foreach (IBnCANPhysicalSignal iterPhySig in message.PhysicalSignals)
            {
                if (((IBnCANMessage)message).ModeSignal != iterPhySig)
                {
                    IVDVirtualVariable physVar = CalculatedVariables.CreateRxSignalVariable(blockGroup, iterPhySig, rxMergedVariableSignalInfo, busModeManagerSignalInfo);
                }
            }

            // Returns true on every path that completes; problems surface as exceptions instead.
            return retVal;
        }
    }
}
