// Stand-in for the host application's library torneTec.Common.Help: the help desk.
using System.Collections.Generic;

namespace torneTec.Common.Help
{
    public partial interface IHelpDesk
    {
        void Open(string helpFile, string helpId);
    }

    /// <summary>
    /// The host's help desk as a plain recorder of the help topics it was asked to open.
    /// </summary>
    public partial class HelpDesk : IHelpDesk
    {
        public List<string> Opened { get; } = new List<string>();

        public void Open(string helpFile, string helpId)
        {
            Opened.Add(helpId);
        }
    }
}
