// Stand-in for the host application's library torneTec.Common.FrameComponent: the application object.

namespace torneTec.Common.FrameComponent
{
    public partial interface IApplication
    {
        string Name { get; }

        string Version { get; }
    }
}
