using System;
using System.Collections;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.Internal;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems
{
    /// <summary>
    /// Main control for the bus navigator
    /// Should be the only references to the bus navigator from outside the configuration
    /// </summary>
    public class BnBusNavigatorControl
    {
        /// <summary>
        /// Holds the added configurations in the order they were added, so
        /// AutomationGetConfiguration indexes follow insertion order. Adding the same configuration
        /// twice stores it twice.
        /// </summary>
        private readonly ArrayList AutomationTracker = new ArrayList();
        private BusNavigatorControl.BusNavigatorControl busNavigatorControl;
        public BnBusNavigatorControl()
        {
            // The wrapped control is created here and lives until Dispose, so every other method
            // can use it without a null check.
            busNavigatorControl = new BusNavigatorControl.BusNavigatorControl();
        }

        ///<summary>
        ///Add a BusConfiguration to be displayed on this control
        ///</summary>
        ///<param name="NavigatorControlCallback">
        ///The object which should be called back when the user changes in a value accessors value</param>
        ///<param name="BusConfiguration">The BusConfiguration to be displayed</param>
        public void AddBusConfiguration(IBnBusNavigatorControlEvents NavigatorControlCallback,
                                        IBnBusConfiguration BusConfiguration)
        {
            busNavigatorControl.AddBusConfiguration(NavigatorControlCallback, BusConfiguration);
            // The tracker is updated only after the inner control accepts the configuration. If
            // AddBusConfiguration throws, the configuration is never counted.
            AutomationTracker.Add(BusConfiguration);
        }

        ///<summary>
        ///Remove the BusConfiguration from this control
        ///and releases the acquired resources
        ///</summary>
        ///<param name="BusConfiguration">The BusConfiguration to be remove from this control </param>
        public void RemoveBusConfiguration(IBnBusConfiguration BusConfiguration)
        {
            busNavigatorControl.RemoveBusConfiguration(BusConfiguration);
            // ArrayList.Remove drops only the first matching entry and does nothing if none
            // matches. The indexes of later entries shift down by one.
            AutomationTracker.Remove(BusConfiguration);
        }

        ///<summary>
        ///Sets a ContextmenuProvider to the control. If null is passed a default provider will be used
        ///</summary>
        ///<param name="ContextMenuProvider">The custom menu provider or null</param>
        public void SetContextMenuProvider(IBnContextMenuProvider ContextMenuProvider)
        {
            busNavigatorControl.SetContextMenuProvider(ContextMenuProvider);
        }

        ///<summary>
        /// Get the windows handle of the displayed control
        ///</summary>
        public IntPtr GetWindowHandle()
        {
            return busNavigatorControl.GetWindowHandle();
        }

        ///<summary>
        ///Dispose this control and releases resources
        ///</summary>
        public void Dispose()
        {
            ((System.ComponentModel.Component) busNavigatorControl).Dispose();
        }

        ///<summary>
        ///Get one of the bus configruations which have ben added
        ///</summary>
        public torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration AutomationGetConfiguration(int Index)
        {
            // Throws ArgumentOutOfRangeException unless Index is in the range 0 to
            // AutomationGetNumberOfConfigurations() - 1.
            return (torneTec.BusNavigator.Automation.Internal.IBnBusConfiguration) AutomationTracker[Index];
        }

        ///<summary>
        ///Returns the number of added BusConfigurations
        ///</summary>
        public int AutomationGetNumberOfConfigurations()
        {
            return AutomationTracker.Count;
        }
    }
}
