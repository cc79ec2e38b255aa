// Stand-in for the host application's library torneTec.ControlDesk.VirtualTreeListControl: the tree list's column model.
using System;

namespace torneTec.ControlDesk.VirtualTreeListControl.ColumnModel
{
    /// <summary>
    /// An icon cell value: the icon's name in the host's image list and its tooltip; ordered by name.
    /// </summary>
    public partial class IconInformation : IComparable
    {
        public IconInformation(string iconName, string toolTip)
        {
            IconName = iconName;
        }

        public string IconName { get; }

        public int CompareTo(object obj)
        {
            return string.CompareOrdinal(IconName, (obj as IconInformation)?.IconName);
        }
    }
}
