using System.Windows.Forms;
using System.ComponentModel;
using torneTec.BusNavigator.BusContextMenuProvider;
using torneTec.BusNavigator.BusConfigurationDocument;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.ContextMenu
{
    /// <summary>
    ///     This class implements a context menu for tree items in the BusNavigator.
    /// </summary>
    public class ContextMenuProvider : BusContextMenuProvider.BusContextMenuProvider
    {
        /// <summary>
        /// This method is used to dynamically instantiate a context menu for a tree item in the BusNavigator.
        /// </summary>
        /// <param name="item">The tree item, for which this method is called.</param>
        /// <param name="container">The shared container in which the GUI objects are defined. It can be a container for visual studio or databinding.</param>
        /// <returns>The context menu for the tree item.</returns>
        public override ContextMenuStrip GetContextMenu(object item, object container)
        {
            // The base menu is always produced. Item-specific entries are merged in only for the
            // types matched below.
            ContextMenuStrip contextMenu = base.GetContextMenu(item, container);
            ContextMenuStrip dynamicContextMenu = null;

            // If container is not an IContainer, c is null and is passed on as null to the menus
            // and the merger.
            IContainer c = container as IContainer;

            if (item != null)
            {
                // MESSAGES
                if (item is Automation.Internal.IBnMessage)
                {
                    // This assumes every message has a bus configuration parent; without one, the
                    // SystemType access throws.
                    Automation.Internal.IBnBusConfiguration busConfiguration = item.GetParent<Automation.Internal.IBnBusConfiguration>();
                    // PRODDSK configurations get no message menu, only the base menu.
                    if (busConfiguration.SystemType != Internal.SystemType.PRODDSK)
                    {
                        dynamicContextMenu = new MessageContextMenu(c, item as Automation.Internal.IBnMessage);
                    }
                }

                // COMMUNICATION MATRIX
                else if (item is Automation.Internal.IBnCommunicationMatrix)
                {
                    // The database menu is offered only for CAN hardware with no database type
                    // set.
                    if ((item as Automation.Internal.IBnCommunicationMatrix).DataBaseType == Automation.DataBaseType.none)
                    {
                        if (item.GetParent<Automation.Internal.IBnHardware>().BusType == Automation.BusType.CAN)
                        {
                            dynamicContextMenu = new DatabaseContextMenu(c, item as Automation.Internal.IBnCommunicationMatrix);
                        }
                    }
                }

                // GATEWAY         
                else if (item is Automation.Internal.IBnGateway)
                {
                    dynamicContextMenu = new GatewayContextMenu(c, item as Automation.Internal.IBnGateway);
                }

                //MONITOR
                else if (item is Automation.Internal.IBnMonitor)
                {
                    dynamicContextMenu = new MonitorContextMenu(c, item as Automation.Internal.IBnMonitor);
                }
            }

            // dynamicContextMenu may still be null here when the item is null or no case matched,
            // so the merge receives only the base menu.
            return ContextMenuStripMerger.Merge(c, contextMenu, dynamicContextMenu, true);
        }
    }
}
