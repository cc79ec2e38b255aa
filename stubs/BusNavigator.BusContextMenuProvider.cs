// Stand-in for the host application's library torneTec.BusNavigator.BusContextMenuProvider: the navigator tree's base context menu and the menu merger.
using System.ComponentModel;
using System.Windows.Forms;

namespace torneTec.BusNavigator.BusContextMenuProvider
{
    /// <summary>
    /// The host's base provider: its menu for any item is an empty strip.
    /// </summary>
    public partial class BusContextMenuProvider
    {
        public virtual ContextMenuStrip GetContextMenu(object item, object container)
        {
            return new ContextMenuStrip();
        }
    }

    public static partial class ContextMenuStripMerger
    {
        /// <summary>
        /// Appends the items of the additional menu to the base menu and returns the base menu.
        /// </summary>
        public static ContextMenuStrip Merge(IContainer container, ContextMenuStrip baseMenu, ContextMenuStrip additionalMenu, bool addSeparator)
        {
            if (additionalMenu != null && additionalMenu.Items.Count > 0)
            {
                if (addSeparator && baseMenu.Items.Count > 0)
                {
                    baseMenu.Items.Add(new ToolStripSeparator());
                }
                foreach (ToolStripItem item in new System.Collections.ArrayList(additionalMenu.Items))
                {
                    baseMenu.Items.Add(item);
                }
            }
            return baseMenu;
        }
    }

    public partial class BusContextMenuProvider : torneTec.BusNavigator.Internal.IBnContextMenuProvider
    {
    }
}
