/*
 * Passes bus configuration, context menu, window handle and disposal calls to one
 * BusNavigatorControl instance, which is created in the constructor. Each add or remove also
 * updates a list of the configurations passed in, exposed through AutomationTracker. The list
 * changes only after the forwarded call returns, so if that call throws, the list is left as it
 * was.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems
{
    /// <summary>
    /// Wrapper class for BusNavigatorControl dll 
    /// </summary>
    public class BnBusNavigatorControlWrapper 
    {
        private BusNavigatorControl.BusNavigatorControl busNavigatorControl;
        /// <summary>
        /// Keeps configurations in the order they were added, and a configuration added twice
        /// appears twice.
        /// </summary>
        private List<Automation.Internal.IBnBusConfiguration> _automationTracker = new List<Automation.Internal.IBnBusConfiguration>();

        public BnBusNavigatorControlWrapper()
        {
            this.busNavigatorControl = new BusNavigatorControl.BusNavigatorControl();

        }

        /// <summary>
        /// Returns the list itself, not a copy, so callers who change it also change what is
        /// tracked.
        /// </summary>
        public List<Automation.Internal.IBnBusConfiguration> AutomationTracker
        {
            get { return _automationTracker; }
        }

        public void AddBusConfiguration(torneTec.BusNavigator.Internal.IBnBusNavigatorControlEvents NavigatorControlCallback, torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration BusConfiguration)
        {
            busNavigatorControl.AddBusConfiguration(NavigatorControlCallback, BusConfiguration);
            _automationTracker.Add(BusConfiguration);
        }

        public void RemoveBusConfiguration(torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration BusConfiguration)
        {
            busNavigatorControl.RemoveBusConfiguration(BusConfiguration);
            // List.Remove drops only the first matching entry and does nothing if the
            // configuration is absent.
            _automationTracker.Remove(BusConfiguration);
        }

        public void SetContextMenuProvider(torneTec.BusNavigator.Internal.IBnContextMenuProvider ContextMenuProvider)
        {
            busNavigatorControl.SetContextMenuProvider(ContextMenuProvider);
        }

        public IntPtr GetWindowHandle()
        {
            return (busNavigatorControl.GetWindowHandle());
        }

        /// <summary>
        /// Disposes the inner control but leaves the tracked list unchanged.
        /// </summary>
        public void Dispose()
        {
            busNavigatorControl.Dispose();
        }

    }
}
