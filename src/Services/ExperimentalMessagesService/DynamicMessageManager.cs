/*
 * Assigns trace paths under a free raw message folder to the TX and RX variables of one CAN
 * message and to each of its physical signals. Initialize stores the folder and the message in the
 * instance fields, then runs the TX writers and after them the RX writers. Each writer reads
 * m_Message and builds its folder through GetFreeRawMessagePath, so Initialize must run before any
 * of them. Each writer joins the direction folder with an instrument name, mostly taken from an
 * enum member name, and stores the result in the matching variable's TrcPath. A second Initialize
 * call on the shared static instance replaces the message and folder of the first.
 */
using System;
using System.Globalization;

using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.Automation;


namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
    // stores the free raw trc paths along with the created expermental messages
    sealed class DynamicMessageManager
    {
        #region Fields
        // holds the generated free raw trc path
        private String m_FreeRawMessagePath = String.Empty;
        private const String ZeroValue = "0";

        /// <summary>
        /// Null when the message passed to Initialize is not an IBnCANMessage; the writers
        /// dereference it without a check, so that case ends in a NullReferenceException.
        /// </summary>
        private IBnCANMessage m_Message;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DynamicMessageManager class
        /// </summary>
        public DynamicMessageManager()
        {
        }
        #endregion

        #region Singleton Implementation

        /// <summary>
        /// Holds the instance of the DynamicMessageManager
        /// </summary>
        internal static readonly DynamicMessageManager instance = new DynamicMessageManager();

        #endregion

        #region Initialization and de-initialization

        /// <summary>
        /// Precondition: message must be a CAN message, and freeRawMsgPath must not be null because
        /// GetFreeRawMessagePath calls Trim on any value other than String.Empty. An empty path is
        /// accepted and gives paths with no folder and no direction part.
        /// </summary>
        public void Initialize(IBnMessage message, String freeRawMsgPath)
        {
            this.m_FreeRawMessagePath = freeRawMsgPath;
            m_Message = message as IBnCANMessage;
            
            // write trc path names assuming no dynamic messages are being used
            WriteTRCPathsForTXInstruments( ActivateAction.DeActivate );
            // The RX pass runs after the TX pass; RX time and RX delta time are written in both
            // passes, and the second pass writes the same paths again.
            WriteTRCPathsForRXInstruments( ActivateAction.DeActivate );
        }

        // write free raw path names for rx signals
        private void WriteTRCPathsForRXInstruments(ActivateAction action)
        { 
            WriteID(Direction.RX, action);
            WriteIDFormat(Direction.RX, action);
            WriteLength(Direction.RX, action);
            WriteRXTime(action);
            WriteRXDeltaTime(action);
            WriteRawBytes(Direction.RX);
            WriteCheckEnable(Direction.RX, action);

            WriteTRCPathsForRXSignals(action); 
        }

        private void WriteTRCPathsForRXSignals(ActivateAction action)
        {
            String freeRawMessagePath = GetFreeRawMessagePath(Direction.RX); 
            // Each physical signal must be an IBnCANPhysicalSignal whose RXVariableInfo is an
            // IBnPhysicalSignalVariableInfo, otherwise an as-cast gives null and the assignment
            // throws. Example: folder A and signal Speed give A/RX/CV_Speed, joined with a literal
            // slash rather than the separator constant.
            foreach (IBnPhysicalSignal physicalSignal in m_Message.PhysicalSignals)
            {
                IBnCANPhysicalSignal canPhysicalSignal = physicalSignal as IBnCANPhysicalSignal;
                (canPhysicalSignal.RXVariableInfo as IBnPhysicalSignalVariableInfo).Constant.TrcPath = 
                    freeRawMessagePath + "/CV_" + physicalSignal.Name;
            }
        }

        // write free raw path names for tx messages
        private void WriteTRCPathsForTXInstruments(ActivateAction action)
        {
            // Cycle time
            WriteCycleTime(action);

            // Delay time
            WriteDelayTime(action);

            // Message ID
            WriteID(Direction.TX, action);
            
            // Message Length
            WriteLength(Direction.TX, action);

            // Message ID Format
            WriteIDFormat(Direction.TX, action);

            // Enable Flag
            WriteDynamicMsgEnable(action);

            // Cyclic Flag
            WriteDynamicMsgCyclic(action);

            // Kickout
            WriteKickout();

            // RX time Flag
            WriteRXTime(action);

            // RX Delta time flag
            WriteRXDeltaTime(action);

            // Raw switch flat
            WriteRawSwitch(action);

            // write raw bytes
            WriteRawBytes(Direction.TX);

            WriteCheckEnable(Direction.TX,action);

            WriteTRCPathsForTXSignals(action);
        }

        private void WriteTRCPathsForTXSignals(ActivateAction action)
        {
            // write up all free raw tx signals
            String freeRawMessagePath = GetFreeRawMessagePath(Direction.TX);
            // Same walk as the RX signals but over TXVariableInfo with the VP_ prefix: folder A
            // and signal Speed give A/TX/VP_Speed.
            foreach (IBnPhysicalSignal physicalSignal in m_Message.PhysicalSignals)
            {
                IBnCANPhysicalSignal canPhysicalSignal = physicalSignal as IBnCANPhysicalSignal;
                (canPhysicalSignal.TXVariableInfo as IBnPhysicalSignalVariableInfo).Constant.TrcPath =
                    freeRawMessagePath + "/VP_" + physicalSignal.Name;
            }
        }

        private void WriteCheckEnable(Direction direction, ActivateAction activateAction)
        { 
            String freeRawMessagePath = GetFreeRawMessagePath(Direction.TX);
            String instrumentName = txGeneratedVariableNames.VP_CheckEnable.ToString();
            freeRawMessagePath = freeRawMessagePath + Globals.TRCPathSeparator + instrumentName;

            // The direction only chooses which variable receives the path; any value other than RX
            // or TX leaves both variables untouched.
            switch (direction)
            { 
                case Direction.RX:
                    m_Message.RXVariableInfo.CEn.TrcPath = freeRawMessagePath;
                    break;
                case Direction.TX:
                    m_Message.TXVariableInfo.CEn.TrcPath = freeRawMessagePath;
                    break;
                default:
                    break;
            }
        }

        // write Kickout instrument path name
        private void WriteKickout()
        {
            String freeRawMessagePath = GetFreeRawMessagePath(Direction.TX);
            String instrumentName = txGeneratedVariableNames.VP_Kickout.ToString();
            freeRawMessagePath = freeRawMessagePath + Globals.TRCPathSeparator + instrumentName;

            // Kickout exists only on the TX side, so this writer takes no direction.
            m_Message.TXVariableInfo.Kout.TrcPath = freeRawMessagePath;
        }

        // write raw bytes instrument path names
        private void WriteRawBytes(Direction direction)
        {
            // write tx raw bytes
            if( direction == Direction.TX)
                WriteTXRawBytes();
            // write rx raw bytes
            else if (direction == Direction.RX)
                WriteRXRawBytes();
        }

        // write tx raw bytes
        private void WriteTXRawBytes()
        {
            string freeRawMessagePath = GetFreeRawMessagePath(Direction.TX);

            // Exactly eight raw byte variables are addressed, so RawBytes must hold at least eight
            // entries. Index 0 gets suffix 1, so with folder A index 7 becomes A/TX/VP_RAW_Byte_8.
            // InvariantCulture keeps the digits independent of the system locale.
            for (int i = 0; i < 8; i++)
            {
                m_Message.TXVariableInfo.RawBytes[i].TrcPath = freeRawMessagePath + "/VP_RAW_Byte_" +
                          (i + 1).ToString(CultureInfo.InvariantCulture);
            }
        }

        // write rx raw bytes
        private void WriteRXRawBytes()
        {
            string freeRawMessagePath = GetFreeRawMessagePath(Direction.RX);

            for (int i = 0; i < 8; i++)
            {
                // Same numbering as the TX side, but with the CV_ prefix under the RX folder:
                // index 0 gives A/RX/CV_RAW_Byte_1.
                m_Message.RXVariableInfo.RawBytes[i].TrcPath = freeRawMessagePath + "/CV_RAW_Byte_" + (i + 1).ToString(CultureInfo.InvariantCulture);
            }
        }

        private void WriteDynamicMsgCyclic(ActivateAction action)
        {
            string freeRawMessagePath = GetFreeRawMessagePath(Direction.TX);
            // Enum member names double as instrument names, so renaming a member of
            // TXFreeRawInstruments or txGeneratedVariableNames changes the trace path written
            // here.
            string instrumentName = TXFreeRawInstruments.VP_Cyclic.ToString();

            freeRawMessagePath = freeRawMessagePath + Globals.TRCPathSeparator + instrumentName;

            m_Message.TXVariableInfo.Cyclic.TrcPath = freeRawMessagePath;
        }

        // write dynamic message enable trc path
        private void WriteDynamicMsgEnable(ActivateAction action)
        {
            string freeRawMessagePath = GetFreeRawMessagePath(Direction.TX);
            string instrumentName = txGeneratedVariableNames.VP_Enable.ToString();

            freeRawMessagePath = freeRawMessagePath + Globals.TRCPathSeparator + instrumentName;

            m_Message.TXVariableInfo.En.TrcPath = freeRawMessagePath;
        }

        private void WriteRawSwitch(ActivateAction action)
        {
            String freeRawMessagePath = GetFreeRawMessagePath(Direction.TX);
            // This instrument name is a literal, not an enum member name.
            String instrumentName = "VP_RawSwitch";
            freeRawMessagePath = freeRawMessagePath + Globals.TRCPathSeparator + instrumentName;

            IBnVariable rawSwitch = m_Message.TXVariableInfo.Switch;
            // When Switch is null nothing is written. The other writers assume their variable
            // exists.
            if (rawSwitch != null)
                rawSwitch.TrcPath = freeRawMessagePath;
        }

        // write length
        private void WriteLength(Direction direction, ActivateAction action)
        {
            // The folder depends on the direction, so the two lengths differ in both folder and
            // prefix: A/TX is joined with VP_Length, and A/RX is joined with CV_Length.
            String freeRawMessagePath = GetFreeRawMessagePath(direction);

            if (direction == Direction.TX)
            {
                string instrumentName = txGeneratedVariableNames.VP_Length.ToString();
                freeRawMessagePath = freeRawMessagePath + Globals.TRCPathSeparator + instrumentName;

                m_Message.TXVariableInfo.MsgLen.TrcPath = freeRawMessagePath;
            }
            else if (direction == Direction.RX)
            {
                string instrumentName = rxGeneratedVariableNames.CV_Length.ToString();

                freeRawMessagePath = freeRawMessagePath + Globals.TRCPathSeparator + instrumentName;
                m_Message.RXVariableInfo.MsgLen.TrcPath = freeRawMessagePath;
            }
        }

        // write message IDs
        private void WriteID(Direction direction, ActivateAction action)
        {
            String freeRawMessagePath = String.Empty;

            freeRawMessagePath = GetFreeRawMessagePath(direction);

            if (direction == Direction.TX)
            {
                string instrumentName = TXFreeRawInstruments.VP_ID.ToString();

                freeRawMessagePath = freeRawMessagePath + Globals.TRCPathSeparator + instrumentName;
                m_Message.TXVariableInfo.ID.TrcPath = freeRawMessagePath;
            }
            else if (direction == Direction.RX)
            {
                string instrumentName = RXFreeRawInstruments.CV_ID.ToString();

                freeRawMessagePath = freeRawMessagePath + Globals.TRCPathSeparator + instrumentName;
                // On the RX side the ID path goes to StdID, while the TX side writes to ID.
                m_Message.RXVariableInfo.StdID.TrcPath = freeRawMessagePath;
            }
        }

        // write Id format
        private void WriteIDFormat(Direction direction, ActivateAction action)
        {
            String freeRawMessagePath = String.Empty;

            freeRawMessagePath = GetFreeRawMessagePath(direction);

            if (direction == Direction.TX)
            {
                string instrumentName = TXFreeRawInstruments.VP_IDFormat.ToString();

                freeRawMessagePath = freeRawMessagePath + Globals.TRCPathSeparator + instrumentName;
                m_Message.TXVariableInfo.IDFormat.TrcPath = freeRawMessagePath;
            }
            else if (direction == Direction.RX)
            {
                string instrumentName = RXFreeRawInstruments.CV_IDFormat.ToString();

                freeRawMessagePath = freeRawMessagePath + Globals.TRCPathSeparator + instrumentName;
                m_Message.RXVariableInfo.IDFormat.TrcPath = freeRawMessagePath;
            }
        }

        // write delay
        private void WriteDelayTime(ActivateAction action)
        {
            String freeRawMessagePath = GetFreeRawMessagePath(Direction.TX);
            String instrumentName = txGeneratedVariableNames.CV_DelayTime.ToString();

            freeRawMessagePath = freeRawMessagePath + Globals.TRCPathSeparator + instrumentName;
            m_Message.TXVariableInfo.Delay.TrcPath = freeRawMessagePath;
            // Besides the path, the delay variable's Type is set to Display; no other writer here
            // changes a Type. The instrument name comes from the CV_DelayTime member although the
            // path lies under the TX folder.
            m_Message.TXVariableInfo.Delay.Type = "Display"; 
        }

        // write cycle time
        private void WriteCycleTime(ActivateAction action)
        {
            String freeRawMessagePath = GetFreeRawMessagePath(Direction.TX);
            String instrumentName = txGeneratedVariableNames.VP_CycleTime.ToString();

            freeRawMessagePath = freeRawMessagePath + Globals.TRCPathSeparator + instrumentName;
            m_Message.TXVariableInfo.CycleTime.TrcPath = freeRawMessagePath;
        }

        // write Rx time
        private void WriteRXTime(ActivateAction action)
        {
            // RX time always uses the RX folder, including when it is called from the TX writer
            // sequence.
            String freeRawMessagePath = GetFreeRawMessagePath(Direction.RX);
            String instrumentName = rxGeneratedVariableNames.CV_RXTime.ToString();

            freeRawMessagePath = freeRawMessagePath + Globals.TRCPathSeparator + instrumentName;
            m_Message.RXVariableInfo.Time.TrcPath = freeRawMessagePath;
        }

        // write Rx delta time
        private void WriteRXDeltaTime(ActivateAction action)
        {
            String freeRawMessagePath = GetFreeRawMessagePath(Direction.RX);
            String instrumentName = rxGeneratedVariableNames.CV_DeltaTime.ToString();

            freeRawMessagePath = freeRawMessagePath + Globals.TRCPathSeparator + instrumentName;
            m_Message.RXVariableInfo.DeltaTime.TrcPath = freeRawMessagePath;
        }

        // get free raw path
        private String GetFreeRawMessagePath(Direction direction)
        {
            // Normalizes the stored folder and appends the direction. Example: stored text "A"/"B"
            // loses its outer quotes to become A"/"B. The quoted slash is then replaced with
            // Globals.TRCPathSeparator, giving A, separator, B, and TX appends /TX. An empty
            // folder is returned empty, without a direction suffix.
            String freeRawMessagePath = this.m_FreeRawMessagePath;
            if (String.Empty != freeRawMessagePath)
            {
                freeRawMessagePath = freeRawMessagePath.Trim(new char[] { '"' });
                freeRawMessagePath = freeRawMessagePath.Replace("\"/\"", Globals.TRCPathSeparator);
                // A direction other than TX or RX adds nothing to the folder.
                string directionString = direction == Direction.TX ? "/TX" :
                    direction == Direction.RX ? "/RX" :
                    String.Empty;
                freeRawMessagePath = freeRawMessagePath + directionString;
            }

            return freeRawMessagePath;
        }
        #endregion

        #region Deactivation

        public void DeActivateLayout(IBnMessage message, string trcBasePath)
        {
            string instrumentPath = String.Empty;

            instrumentPath = GetFreeRawMessagePath(Direction.TX);

            string instrumentName = txGeneratedVariableNames.VP_CheckEnable.ToString();

            instrumentPath = instrumentPath + Globals.TRCPathSeparator + instrumentName;

        }
        #endregion
    }
}
