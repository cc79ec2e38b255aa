// Stand-in for the host application's library torneTec.BusNavigator.Automation: the bus navigator's automation object model (messages, signals, matrices).

namespace torneTec.BusNavigator.Automation
{
    public enum MessageFormat
    {
        MessageFormatStandard,
        MessageFormatExtended,
    }

    public enum BusType
    {
        CAN,
        LIN,
        FlexRay,
        Ethernet,
    }

    public enum DataBaseType
    {
        none,
        AdditionalDataBase,
        ASC,
        DBC,
    }
}

namespace torneTec.BusNavigator.Automation.Internal
{
    public enum SignalDataTypes
    {
        UNSIGN,
        UNSIGN_INTEL,
        UNSIGN_MOTOROLA,
        FLOAT,
        SIGN,
        SIGN_INTEL,
        SIGN_MOTOROLA,
    }

    public partial interface IBnVariable
    {
        string TrcPath { get; set; }
        string Type { get; set; }
    }

    public partial interface IBnPhysicalSignalVariableInfo
    {
        IBnVariable Constant { get; }
    }

    public partial interface IBnMessageRXVariableInfo
    {
        IBnVariable StdID { get; }
        IBnVariable IDFormat { get; }
        IBnVariable MsgLen { get; }
        IBnVariable Time { get; }
        IBnVariable DeltaTime { get; }
        IBnVariable CEn { get; }
        IBnVariable[] RawBytes { get; }
    }

    public partial interface IBnMessageTXVariableInfo
    {
        IBnVariable ID { get; }
        IBnVariable IDFormat { get; }
        IBnVariable MsgLen { get; }
        IBnVariable CycleTime { get; }
        IBnVariable Delay { get; }
        IBnVariable Kout { get; }
        IBnVariable Cyclic { get; }
        IBnVariable En { get; }
        IBnVariable Switch { get; }
        IBnVariable CEn { get; }
        IBnVariable[] RawBytes { get; }
    }

    public partial interface IBnPhysicalSignalCollection : System.Collections.IEnumerable
    {
        int Count { get; }
    }

    public partial interface IBnMessage
    {
        string Name { get; }
        object Parent { get; }
        int ID { get; set; }
        int Length { get; set; }
        IBnPhysicalSignalCollection PhysicalSignals { get; }
    }

    public partial interface IBnCANMessage : IBnMessage
    {
        IBnCANPhysicalSignal ModeSignal { get; }
        string MsgStartValue { get; set; }
        bool MessageRawSwitch { get; set; }
        torneTec.BusNavigator.Automation.MessageFormat MessageFormat { get; set; }
        bool MessageEnable { get; set; }
        bool Cyclic { get; set; }
        double CycleT { get; set; }
        IBnMessageRXVariableInfo RXVariableInfo { get; }
        IBnMessageTXVariableInfo TXVariableInfo { get; }
    }

    public partial interface IBnPhysicalSignal
    {
        string Name { get; }
        object Parent { get; }
        int SignalStartBit { get; }
        int Length { get; }
        double Offset { get; }
        string Unit { get; }
    }

    public partial interface IBnCANPhysicalSignal : IBnPhysicalSignal
    {
        int DataType { get; }
        int ByteLayout { get; }
        double Factor { get; }
        bool IsModeManager { get; }
        bool ModeDependent { get; }
        int ModeIndex { get; }
        double IniVal { get; set; }
        object RXVariableInfo { get; }
        object TXVariableInfo { get; }
    }

    public partial interface IBnCommunicationMatrix
    {
        string Name { get; }
        object Parent { get; }
        DataBaseType DataBaseType { get; }
    }

    public partial interface IBnBusConfiguration
    {
        string PlatformName { get; }
    }

    public partial interface IBnProcessor
    {
        string PlatformName { get; }
    }

    public partial interface IBnBusConfiguration
    {
        torneTec.BusNavigator.Internal.SystemType SystemType { get; }
    }

    public partial interface IBnGateway
    {
    }

    public partial interface IBnHardware
    {
        torneTec.BusNavigator.Automation.BusType BusType { get; }
    }

    public partial interface IBnMessage
    {
        torneTec.BusNavigator.BusMessageType MessageType { get; }
    }

    public partial interface IBnMonitor
    {
    }
}
