// Stand-in for the host application's library torneTec.BusNavigator: the bus navigator's top-level types.
using System;

namespace torneTec.BusNavigator
{
    [Flags]
    public enum BusMessageType
    {
        Native = 1,
    }
}
