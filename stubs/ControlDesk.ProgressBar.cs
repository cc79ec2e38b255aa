// Stand-in for the host application's library torneTec.ControlDesk.ProgressBar: progress contexts.
namespace torneTec.ControlDesk.ProgressBar
{
    public partial interface IProgressContext
    {
    }
}
