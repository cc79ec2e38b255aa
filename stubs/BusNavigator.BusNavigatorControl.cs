// Stand-in for the host application's library torneTec.BusNavigator.BusNavigatorControl: the navigator tree control the adapter's control classes wrap.
using System.Collections.Generic;
using System;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.Internal;

namespace torneTec.BusNavigator.BusNavigatorControl
{
    /// <summary>
    /// The host's navigator control: records the configurations shown (with their callbacks) and the
    /// context menu provider, so a test can read what the adapter asked of it.
    /// </summary>
    public partial class BusNavigatorControl : System.ComponentModel.Component
    {
        public List<KeyValuePair<IBnBusNavigatorControlEvents, IBnBusConfiguration>> Configurations { get; } = new List<KeyValuePair<IBnBusNavigatorControlEvents, IBnBusConfiguration>>();

        public IBnContextMenuProvider ContextMenuProvider { get; private set; }

        public IntPtr WindowHandle { get; set; }

        public void AddBusConfiguration(IBnBusNavigatorControlEvents callback, IBnBusConfiguration configuration)
        {
            Configurations.Add(new KeyValuePair<IBnBusNavigatorControlEvents, IBnBusConfiguration>(callback, configuration));
        }

        public void RemoveBusConfiguration(IBnBusConfiguration configuration)
        {
            Configurations.RemoveAll(c => c.Value == configuration);
        }

        public void SetContextMenuProvider(IBnContextMenuProvider provider)
        {
            ContextMenuProvider = provider;
        }

        public IntPtr GetWindowHandle()
        {
            return WindowHandle;
        }
    }
}
