// Stand-in for the host application's library torneTec.BusNavigator.BusNavigatorControl: the navigator tree control the adapter's control classes wrap.
using System.Collections.Generic;
using System;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.Internal;

namespace torneTec.BusNavigator.BusNavigatorControl
{
    /// <summary>
    /// The host's navigator control: records the configurations shown (with their callbacks), the
    /// context menu provider and each call, so a test can read what the adapter asked of it.
    /// </summary>
    public partial class BusNavigatorControl : System.ComponentModel.Component
    {
        public List<string> Calls { get; } = new List<string>();

        public List<KeyValuePair<IBnBusNavigatorControlEvents, IBnBusConfiguration>> Configurations { get; } = new List<KeyValuePair<IBnBusNavigatorControlEvents, IBnBusConfiguration>>();

        public IBnContextMenuProvider ContextMenuProvider { get; private set; }

        public IntPtr WindowHandle { get; set; }

        public void AddBusConfiguration(IBnBusNavigatorControlEvents callback, IBnBusConfiguration configuration)
        {
            Calls.Add(nameof(AddBusConfiguration));
            Configurations.Add(new KeyValuePair<IBnBusNavigatorControlEvents, IBnBusConfiguration>(callback, configuration));
        }

        public void RemoveBusConfiguration(IBnBusConfiguration configuration)
        {
            Calls.Add(nameof(RemoveBusConfiguration));
            Configurations.RemoveAll(c => c.Value == configuration);
        }

        public void SetContextMenuProvider(IBnContextMenuProvider provider)
        {
            Calls.Add(nameof(SetContextMenuProvider));
            ContextMenuProvider = provider;
        }

        public IntPtr GetWindowHandle()
        {
            Calls.Add(nameof(GetWindowHandle));
            return WindowHandle;
        }
    }
}
