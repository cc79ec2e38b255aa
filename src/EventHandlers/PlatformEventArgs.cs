/*
 * Carries the name of the platform an event refers to; the name can still be changed after
 * construction.
 */
using System;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
    public class PlatformEventArgs : EventArgs
    {
        public PlatformEventArgs(string platformName)
        {
            PlatformName = platformName;
        }

        public string PlatformName { get; set; }
    }
}
