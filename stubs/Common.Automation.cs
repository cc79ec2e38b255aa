// Stand-in for the host application's library torneTec.Common.Automation: the automation flag.

namespace torneTec.Common.Automation
{
    public static partial class AutomationFlag
    {
        /// <summary>True while the application is driven by automation; the host's part sets it.</summary>
        public static bool IsAutomated { get; set; }
    }
}
