// Stand-in for the host application's library torneTec.Common.Performance: the performance log.

namespace torneTec.Common.Performance
{
    /// <summary>Writes nowhere.</summary>
    public static partial class Logging
    {
        public static void WriteMessage(string component, string action, string state)
        {
        }
    }
}
