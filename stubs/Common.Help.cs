// Stand-in for the host application's library torneTec.Common.Help: the help desk.
using System.Collections.Generic;

namespace torneTec.Common.Help
{
    public partial interface IHelpDesk
    {
        void Open(string helpFile, string helpId);
    }

    /// <summary>
    /// The host's help desk: opens nothing.
    /// </summary>
    public partial class HelpDesk : IHelpDesk
    {
        public void Open(string helpFile, string helpId)
        {
        }
    }
}
