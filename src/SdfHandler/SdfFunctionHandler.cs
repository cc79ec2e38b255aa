using System;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.SdfHandler
{
    /// <summary>
    /// The numeric values are explicit, so they stay fixed if members are reordered.
    /// </summary>
    public enum ProcessorState
    {
        Disabled = 0, // Disabled
        Enabled = 1, // Enabled
    }

    /// <summary>
    /// Values start at 3; 0 to 2 are not defined and would not map to any member.
    /// </summary>
    public enum ProcessorType
    {
        DS1202 = 3, // DS1202
        DS1401 = 4, // DS1401
        DS1103 = 5, // DS1103
        DS2510 = 6, // DS2510
        DSRTPC = 7, // torneTec Real-Time PC
        DS1403 = 8, // DS1403
        OFFLINE = 9, // Offline
        DS1203 = 10, // DS1203
    }

    /// <summary>
    /// Values are explicit, with 0 meaning multiple processors.
    /// </summary>
    public enum SystemType
    {
        MultiProcessorSystem = 0, // Multiple processor system: consists of two or more processors
        SingleProcessorSystem = 1, // Single processor system: consists of only one processor
    }
}
