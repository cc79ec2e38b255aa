/*
 * Defines a message type that adds no members of its own to its base class.
 */
using System.Windows.Forms;
using torneTec.Common.MessageHandler;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper
{
    public class ApdapterMessage : BaseMessage
    {
        public ApdapterMessage()
        {
        }
    }
}
