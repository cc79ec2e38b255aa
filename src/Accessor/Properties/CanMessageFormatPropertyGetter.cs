/*
 * Builds the composite format pattern used to show a CAN identifier. It chooses three hex digits
 * for the 11-bit formats and eight for the 29-bit ones. It returns null when a frame's format is
 * Unknown, and when a message is not an ICanMessage or is an error or overload frame.
 */
using System;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.BusManager;
using torneTec.BusNavigator.Data.Model.Bus.Interfaces.Can;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor.Properties;

internal class CanMessageFormatPropertyGetter : PropertyGetterBase<IComparable>, IBnVisitor<IComparable>
{
    #region IBnVisitor Members

    public IComparable Visit(IFrame m)
    {
        if (m.CanMessageFormat != MessageFormat.Unknown)
            return GetFormatStringByCanMessageFormat(m.CanMessageFormat);
        return null;
    }

    public IComparable Visit(IMessage message)
    {
        // Error and overload frames get null even when they implement ICanMessage, the same as
        // messages that are not CAN messages at all.
        if (message is ICanMessage canMessage && message.MessageType != (MessageType)MessageTypeBmCan.ErrorFrame && message.MessageType != (MessageType)MessageTypeBmCan.OverLoadFrame)
            return GetFormatStringByCanMessageFormat(canMessage.MessageFormat);
        return null;
    }

    public IComparable Visit(IBmFrame m)
    {
        if (m.CanMessageFormat != MessageFormat.Unknown)
            return GetFormatStringByCanMessageFormat(m.CanMessageFormat);
        return null;
    }
    #endregion

    private string GetFormatStringByCanMessageFormat(MessageFormat canMessageFormat)
    {
        // Any format not listed below falls back to the three-digit pattern. As an example, CAN29
        // selects "0x{0:X8}", which pads the identifier 0x1ABCDEF to 0x01ABCDEF, while CAN11 turns
        // 0x7FF into 0x7FF.
        var format = "0x{0:X3}";
        switch ((MessageFormat)canMessageFormat)
        {
            case MessageFormat.CAN11:
            case MessageFormat.CanFd11:
            case MessageFormat.CanXlFd:
                format = ("0x{0:X3}");
                break;
            case MessageFormat.CAN29:
            case MessageFormat.CanFd29:
            case MessageFormat.CanXlFd_2:
                format = ("0x{0:X8}");
                break;
        }
        return format;
    }
}
