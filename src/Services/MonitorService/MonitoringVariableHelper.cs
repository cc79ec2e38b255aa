/*
 * Adjusts integer enable counters for bus controllers. The paths of these counters are taken from
 * a monitoring configuration provider. Both methods flatten every ControllerInfo of every
 * monitoring configuration, keep those marked EnableIt and then read, change by one and write back
 * each path through the value access service. Incrementing reports each failed read or write in an
 * error dialog and returns false. Decrementing stays silent on failures and never writes a value
 * below zero. A matching increment and decrement bring a counter back to where it started, for
 * example 2 to 3 and back to 2.
 */
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.Internal;
using System.Linq;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Properties;
using torneTec.BusNavigator.Services.ErrorService;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService
{
    /// <summary>
    /// Implements helpmethods for accessing monitoring variables.
    /// </summary>
    internal static class MonitoringVariableHelper
    {
        /// <summary>
        /// Helper method that increments all enable variables describen in the given <see cref="IMonitoringConfigurationProvider"/> object.
        /// </summary>
        internal static bool IncrementEnableVariables(IMonitoringConfigurationProvider monitoringConfigurationProvider)
        {
            // Starts as true and is set to false on any failed read or write, so true means every
            // variable was updated or there was nothing to update. A null provider also returns
            // true.
            bool errorOccured = true;

            if (monitoringConfigurationProvider != null)
            {
                // The query is lazy. It runs when the foreach below enumerates it, and it reads
                // the provider's configuration at that point.
                var varList = from g in monitoringConfigurationProvider.MonitoringConfig.MonitoringConfigs
                          from l in g.ControllerInfos
                          where l.EnableIt
                          select l.ControllerEnablePath;

                foreach (string varName in varList)
                {
                    object value;

                    if (BusNavigatorServiceProvider.GetService<IValueAccess>().ReadValue(out value, varName))
                    {
                        // Convert.ToInt32 throws if the stored value cannot be converted, for
                        // example a non-numeric string. That exception is not caught here.
                        int intValue = System.Convert.ToInt32(value);
                        intValue++;

                        // NOTE: write back is ok, because intValue is not updated observer  value
                        if (!BusNavigatorServiceProvider.GetService<IValueAccess>().WriteValue(intValue, varName))
                        {
                            // A failed write shows an error dialog naming the variable. The loop
                            // then continues with the remaining variables.
                            BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show((int) CommonError.FunctionFailed,
                                                                                                                  Severity.Error, DialogFormat.OkOnly,
                                                                                                                  new[] { string.Format(Resources.CouldNotIncrementTheFollowingVariable, varName) }, true);
                            errorOccured = false;
                        }
                    }
                    else
                    {
                        // A failed read is reported in the same way as a failed write, and nothing
                        // is written for that variable.
                        BusNavigatorServiceProvider.GetService<IErrorMessageService>().Show((int) CommonError.FunctionFailed,
                                                                                              Severity.Error, DialogFormat.OkOnly,
                                                                                              new[] { string.Format(Resources.CouldNotIncrementTheFollowingVariable, varName) }, true);
                        errorOccured = false;
                    }
                }
            }

            return errorOccured;
        }

        /// <summary>
        /// Helper method that decrements all enable variables described in the given <see cref="IMonitoringConfigurationProvider"/> object.
        /// </summary>
        internal static void DecrementEnableVariables(IMonitoringConfigurationProvider monitoringConfigurationProvider)
        {
            if (monitoringConfigurationProvider != null)
            {
                var varList = from g in monitoringConfigurationProvider.MonitoringConfig.MonitoringConfigs
                          from l in g.ControllerInfos
                          where l.EnableIt
                          select l.ControllerEnablePath;

                foreach (string varName in varList)
                {
                    object value;

                    // Failed reads are skipped without any message.
                    if (BusNavigatorServiceProvider.GetService<IValueAccess>().ReadValue(out value, varName))
                    {
                        int intValue = System.Convert.ToInt32(value);
                        intValue--;

                        // A counter that is already 0 would become -1, so nothing is written and
                        // it stays at 0. A counter of 1 is written as 0.
                        if (intValue >= 0)
                        {
                            // NOTE: write back is ok, because intValue is not updated observer  value
                            BusNavigatorServiceProvider.GetService<IValueAccess>().WriteValue(intValue, varName);
                        }
                    }
                }
            }
        }
    }
}
