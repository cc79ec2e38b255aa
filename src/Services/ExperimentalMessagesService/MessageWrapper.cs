/*
 * Mirrors the properties of one CAN bus message into a set of named variables under a root path,
 * and writes changes made to those variables back into the message. Connect builds one
 * WrappedVariable for each message property, each start-data byte and each physical signal. It
 * seeds each variable with the message's current value, connects it and subscribes to its
 * ValueChanged event. OnValueChanged matches the variable name to decide which message property to
 * update, so the names used in Connect and in the handler must agree. Activate writes the cached
 * values into the variables again, and Disconnect detaches the handler and releases every
 * variable.
 */
using System.Collections.Generic;
using torneTec.Common.VariableAccessLib;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.Automation;
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
    public class MessageWrapper
    {
        /// <summary>
        /// Root path shared by every variable this wrapper creates; WrappedVariable appends "/TX/"
        /// and the variable name to it.
        /// </summary>
        private string _trcRootPath;

        private IBnMessage _message;

        /// <summary>
        /// Filled only by Connect, so Activate and Disconnect do nothing before the first Connect.
        /// </summary>
        private List<WrappedVariable> _wrappedVariables;

        public MessageWrapper(string trcRootPath, IBnMessage message)
        {
            _trcRootPath = trcRootPath;
            _message = message;
            _wrappedVariables = new List<WrappedVariable>();
        }

        public bool Connect()
        {
            // StringToByteArray pads the value to at least 8 bytes, so indexes 0 to 7 below exist
            // even for a short start value; for example "0102" gives 01 02 followed by six zero
            // bytes.
            var msgStartData = StringToByteArray(((IBnCANMessage)_message).MsgStartValue);

            // Clearing first keeps a repeated Connect from adding a second set of variables with
            // the same names.
            _wrappedVariables.Clear();

            var messageRawSwitch = new WrappedVariable("VP_RawSwitch", _trcRootPath, ((IBnCANMessage)_message).MessageRawSwitch);
            _wrappedVariables.Add(messageRawSwitch);

            var messageDataByte0 = new WrappedVariable(txGeneratedVariableNames.VP_RAW_Byte_1.ToString(), _trcRootPath, msgStartData[0]);
            _wrappedVariables.Add(messageDataByte0);

            var messageDataByte1 = new WrappedVariable(txGeneratedVariableNames.VP_RAW_Byte_2.ToString(), _trcRootPath, msgStartData[1]);
            _wrappedVariables.Add(messageDataByte1);

            var messageDataByte2 = new WrappedVariable(txGeneratedVariableNames.VP_RAW_Byte_3.ToString(), _trcRootPath, msgStartData[2]);
            _wrappedVariables.Add(messageDataByte2);

            var messageDataByte3 = new WrappedVariable(txGeneratedVariableNames.VP_RAW_Byte_4.ToString(), _trcRootPath, msgStartData[3]);
            _wrappedVariables.Add(messageDataByte3);

            var messageDataByte4 = new WrappedVariable(txGeneratedVariableNames.VP_RAW_Byte_5.ToString(), _trcRootPath, msgStartData[4]);
            _wrappedVariables.Add(messageDataByte4);

            var messageDataByte5 = new WrappedVariable(txGeneratedVariableNames.VP_RAW_Byte_6.ToString(), _trcRootPath, msgStartData[5]);
            _wrappedVariables.Add(messageDataByte5);

            var messageDataByte6 = new WrappedVariable(txGeneratedVariableNames.VP_RAW_Byte_7.ToString(), _trcRootPath, msgStartData[6]);
            _wrappedVariables.Add(messageDataByte6);

            var messageDataByte7 = new WrappedVariable(txGeneratedVariableNames.VP_RAW_Byte_8.ToString(), _trcRootPath, msgStartData[7]);
            _wrappedVariables.Add(messageDataByte7);

            var messageID = new WrappedVariable(txGeneratedVariableNames.VP_ID.ToString(), _trcRootPath, _message.ID);
            _wrappedVariables.Add(messageID);

            // Standard maps to 0 and Extended to 1; any other format also gives 0, which the
            // handler reads back as Standard.
            var messageFormat = new WrappedVariable(txGeneratedVariableNames.VP_IDFormat.ToString(), _trcRootPath, ((IBnCANMessage)_message).MessageFormat == MessageFormat.MessageFormatStandard ? 0 :
                                                                                              ((IBnCANMessage)_message).MessageFormat == MessageFormat.MessageFormatExtended ? 1 : 0);
            _wrappedVariables.Add(messageFormat);

            var messageDLC = new WrappedVariable(txGeneratedVariableNames.VP_Length.ToString(), _trcRootPath, _message.Length);
            _wrappedVariables.Add(messageDLC);

            var messageEnable = new WrappedVariable(txGeneratedVariableNames.VP_Enable.ToString(), _trcRootPath, ((IBnCANMessage)_message).MessageEnable);
            _wrappedVariables.Add(messageEnable);

            var messageCyclic = new WrappedVariable(txGeneratedVariableNames.VP_Cyclic.ToString(), _trcRootPath, ((IBnCANMessage)_message).Cyclic);
            _wrappedVariables.Add(messageCyclic);

            // Stored divided by 1000 and multiplied back in the handler, so a CycleT of 100
            // appears as 0.1, and a written 0.25 sets CycleT to 250.
            var messageCycleTime = new WrappedVariable(txGeneratedVariableNames.VP_CycleTime.ToString(), _trcRootPath, ((IBnCANMessage)_message).CycleT/1000.0);
            _wrappedVariables.Add(messageCycleTime);

            // Each physical signal gets a variable named "VP_" plus its name, seeded with its
            // initial value; the handler finds the signal again by that same name.
            foreach (IBnPhysicalSignal physicalSignal in _message.PhysicalSignals)
            {
                var phyVariable = new WrappedVariable("VP_" + physicalSignal.Name, _trcRootPath, ((IBnCANPhysicalSignal)physicalSignal).IniVal);
                _wrappedVariables.Add(phyVariable);
            }

            foreach (var variable in _wrappedVariables)
            {
                // The handler is attached only after Connect has written the initial value, so
                // this wrapper is not called for any change event raised during that write.
                variable.Connect();
                variable.ValueChanged += OnValueChanged;
            }
            return true;
        }

        /// <summary>
        /// The handler is detached before disconnecting, and the list is kept, so Activate still
        /// reaches the same variables; a later Connect builds the list anew.
        /// </summary>
        public bool Disconnect()
        {
            foreach (var variable in _wrappedVariables)
            {
                variable.ValueChanged -= OnValueChanged;
                variable.Disconnect();
            }
            return true;
        }

        /// <summary>
        /// Pushes each variable's cached value, which tracks the latest change seen, into its
        /// variable again; ReWrite skips a variable whose accessor can't be resolved.
        /// </summary>
        public bool Activate()
        {
            foreach (var variable in _wrappedVariables)
            {
                variable.ReWrite();
            }
            return true;
        }

        public bool Deactivate()
        {
            return false;
        }

        /// <summary>
        /// Dispatches on the variable name: the fixed names are tested first, and only a name that
        /// matches none of them is searched among the physical signals.
        /// </summary>
        private void OnValueChanged(object sender, ValueChangedArgs args)
        {
            if ("VP_RawSwitch".Equals(args.Name))
            {
                ((IBnCANMessage)_message).MessageRawSwitch = System.Convert.ToBoolean(args.Value);
            }
            else if (txGeneratedVariableNames.VP_RAW_Byte_1.ToString().Equals(args.Name))
            {
                // Each byte branch re-reads the whole start value, replaces one byte and
                // serializes the value again, so the stored string becomes at least 16 upper-case
                // hex digits; for example "0102" with byte 1 set to 255 gives "01FF000000000000".
                // Convert.ToByte rounds the double and throws for values outside 0 to 255.
                var msgStartData = StringToByteArray(((IBnCANMessage)_message).MsgStartValue);
                msgStartData[0] = System.Convert.ToByte(args.Value);
                ((IBnCANMessage)_message).MsgStartValue = ByteArrayToString(msgStartData);
            }
            else if (txGeneratedVariableNames.VP_RAW_Byte_2.ToString().Equals(args.Name))
            {
                var msgStartData = StringToByteArray(((IBnCANMessage)_message).MsgStartValue);
                msgStartData[1] = System.Convert.ToByte(args.Value);
                ((IBnCANMessage)_message).MsgStartValue = ByteArrayToString(msgStartData);
            }
            else if (txGeneratedVariableNames.VP_RAW_Byte_3.ToString().Equals(args.Name))
            {
                var msgStartData = StringToByteArray(((IBnCANMessage)_message).MsgStartValue);
                msgStartData[2] = System.Convert.ToByte(args.Value);
                ((IBnCANMessage)_message).MsgStartValue = ByteArrayToString(msgStartData);
            }
            else if (txGeneratedVariableNames.VP_RAW_Byte_4.ToString().Equals(args.Name))
            {
                var msgStartData = StringToByteArray(((IBnCANMessage)_message).MsgStartValue);
                msgStartData[3] = System.Convert.ToByte(args.Value);
                ((IBnCANMessage)_message).MsgStartValue = ByteArrayToString(msgStartData);
            }
            else if (txGeneratedVariableNames.VP_RAW_Byte_5.ToString().Equals(args.Name))
            {
                var msgStartData = StringToByteArray(((IBnCANMessage)_message).MsgStartValue);
                msgStartData[4] = System.Convert.ToByte(args.Value);
                ((IBnCANMessage)_message).MsgStartValue = ByteArrayToString(msgStartData);
            }
            else if (txGeneratedVariableNames.VP_RAW_Byte_6.ToString().Equals(args.Name))
            {
                var msgStartData = StringToByteArray(((IBnCANMessage)_message).MsgStartValue);
                msgStartData[5] = System.Convert.ToByte(args.Value);
                ((IBnCANMessage)_message).MsgStartValue = ByteArrayToString(msgStartData);
            }
            else if (txGeneratedVariableNames.VP_RAW_Byte_7.ToString().Equals(args.Name))
            {
                var msgStartData = StringToByteArray(((IBnCANMessage)_message).MsgStartValue);
                msgStartData[6] = System.Convert.ToByte(args.Value);
                ((IBnCANMessage)_message).MsgStartValue = ByteArrayToString(msgStartData);
            }
            else if (txGeneratedVariableNames.VP_RAW_Byte_8.ToString().Equals(args.Name))
            {
                var msgStartData = StringToByteArray(((IBnCANMessage)_message).MsgStartValue);
                msgStartData[7] = System.Convert.ToByte(args.Value);
                ((IBnCANMessage)_message).MsgStartValue = ByteArrayToString(msgStartData);
            }
            else if (txGeneratedVariableNames.VP_ID.ToString().Equals(args.Name))
            {
                // Convert.ToInt32 rounds the double to the nearest integer, so 291.6 becomes 292.
                _message.ID = System.Convert.ToInt32(args.Value);
            }
            else if (txGeneratedVariableNames.VP_IDFormat.ToString().Equals(args.Name))
            {
                ((IBnCANMessage)_message).MessageFormat = System.Convert.ToBoolean(args.Value) ? MessageFormat.MessageFormatExtended
                                                                                : MessageFormat.MessageFormatStandard;
            }
            else if (txGeneratedVariableNames.VP_Length.ToString().Equals(args.Name))
            {
                _message.Length = System.Convert.ToInt32(args.Value);
            }
            else if (txGeneratedVariableNames.VP_Enable.ToString().Equals(args.Name))
            {
                ((IBnCANMessage)_message).MessageEnable = System.Convert.ToBoolean(args.Value);
            }
            else if (txGeneratedVariableNames.VP_Cyclic.ToString().Equals(args.Name))
            {
                ((IBnCANMessage)_message).Cyclic = System.Convert.ToBoolean(args.Value);
            }
            else if (TXFreeRawInstruments.OneMessage.ToString().Equals(args.Name))
            {
            }
            else if (txGeneratedVariableNames.VP_CycleTime.ToString().Equals(args.Name))
            {
                ((IBnCANMessage)_message).CycleT = args.Value * 1000.0;
            }
            else
            {
                // A name that matches no signal is ignored, and only the first signal with a
                // matching name is updated.
                foreach (IBnPhysicalSignal physicalSignal in _message.PhysicalSignals)
                {
                    if (("VP_" + physicalSignal.Name).Equals(args.Name))
                    {
                        ((IBnCANPhysicalSignal)physicalSignal).IniVal = args.Value;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Converts a hex string, padded with zeros to 16 characters, to an array of bytes
        /// </summary>        
        public static byte[] StringToByteArray(string hex)
        {
            // For example "A1B" is padded on the right to "A1B0000000000000", giving A1, B0 and
            // six zero bytes, so a short string is read as leading bytes, not as a number. An
            // even-length string of 16 or more characters is left unpadded and yields length / 2
            // bytes.
            int hexLength = hex.Length;
            for (int index = hexLength; index < 16; index++)
            {
                hex += "0";
            }

            hexLength = hex.Length;
            byte[] Content = new byte[hexLength / 2];
            for (int i = 0; i < hexLength; i += 2)
            {
                // Each pair of characters is parsed as one base-16 byte; upper- and lower-case
                // digits are both accepted.
                Content[i / 2] = System.Convert.ToByte(hex.Substring(i, 2), 16);
            }
            return Content;
        }



        public static string ByteArrayToString(byte[] ba)
        {
            // BitConverter gives upper-case pairs joined by dashes, such as "A1-B0". Removing the
            // dashes yields the form StringToByteArray reads back, and an empty array gives an
            // empty string.
            string hex = System.BitConverter.ToString(ba);
            return hex.Replace("-", "");
        }
    }
}
