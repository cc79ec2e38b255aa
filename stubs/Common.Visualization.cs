// Stand-in for the host application's library torneTec.Common.Visualization: the instruments' shared time cursor.

namespace torneTec.Common.Visualization
{
    public delegate void SyncCursorPosEventHandler(double position);

    public delegate void SyncCursorStateEventHandler(object sender);

    public partial interface IInstrumentToolStateEvents
    {
        event SyncCursorPosEventHandler SyncCursorPosChanged;

        event SyncCursorStateEventHandler SyncCursorEnabled;

        event SyncCursorStateEventHandler SyncCursorDisabled;
    }

    public partial interface IInstrumentToolState
    {
        double SyncCursorPosition { get; set; }

        bool SyncCursorEnabled { get; }
    }
}
