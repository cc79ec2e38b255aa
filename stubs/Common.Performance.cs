// Stand-in for the host application's library torneTec.Common.Performance: the performance log.

namespace torneTec.Common.Performance
{
    using System.Collections.Generic;

    /// <summary>Keeps the messages written, so a test can read them.</summary>
    public static partial class Logging
    {
        public static List<string> Messages { get; } = new List<string>();

        public static void WriteMessage(string component, string action, string state)
        {
            lock (Messages)
            {
                Messages.Add(component + ":" + action + ":" + state);
            }
        }
    }
}
