/*
 * Connects logger user objects to the data acquisition service through a per-logger pair of
 * platform and logging client, and reports failures through the error message service instead of
 * throwing, returning false. LoggerActivated creates and connects the platform, builds the client
 * and stores both in loggerDict. LoggerStarted, LoggerStopped and LoggerDeactivated look that pair
 * up by the same ILogging key, so activation must come first. Starting sets the capture filter,
 * starts the client, advises time synchronization and increments enable variables, the last two
 * only for real platforms; stopping undoes those steps, and deactivation removes the entry and
 * tears down platform and client.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Access
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BusNavigator.BusNavigatorCommonTypes;
    using torneTec.BusNavigator.BusNavigatorCommonTypes.Flow;
    using BusNavigator.BusNavigatorCommonTypes.Services.MonitorService;
    using BusNavigator.BusNavigatorPropertySupport;
    using BusNavigator.Data.Model.UserObjects.Interfaces;
    using BusNavigator.Data.Model.Features.Interfaces;
    using BusNavigator.Data.Model.Extensions;
    using BusNavigator.DataFlow;
    using BusNavigator.DataFlow.Data.Common;
    using BusNavigator.Internal;
    using BusNavigator.Services.ErrorService;

    /// <summary>
    /// Logger service implementation
    /// </summary>
    internal class LoggerAccessService : ILoggerAccessService
    {
        /// <summary>
        /// The time synchronization provider
        /// </summary>
        private readonly ITimeSynchronizationProvider timeSynchronizationProvider;

        /// <summary>
        /// Dictionary that have the link between loggers(user objects), platform and logging client instances
        /// </summary>
        private readonly Dictionary<ILogging, Tuple<Platform, LoggingClient>> loggerDict;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoggerAccessService" /> class
        /// </summary>
        /// <param name="timeSynchronizationProvider">The time synchronization provider.</param>
        internal LoggerAccessService(ITimeSynchronizationProvider timeSynchronizationProvider)
        {
            this.timeSynchronizationProvider = timeSynchronizationProvider;
            // Keyed by logger reference; an entry exists from the Add call in LoggerActivated
            // until LoggerDeactivated removes it.
            this.loggerDict = new Dictionary<ILogging, Tuple<Platform, LoggingClient>>();
        }

        /// <summary>
        /// Register a new logger at a platform
        /// </summary>
        /// <param name="logging">Logger</param>
        /// <returns>True if register successfully</returns>
        public bool LoggerAdded(ILogging logging)
        {
            // Not needed.
            return true;
        }

        /// <summary>
        /// A running logger is removed from the data flow.
        /// </summary>
        /// <param name="logging">Logger</param>
        /// <returns>True if removed successfully</returns>
        public bool LoggerRemoved(ILogging logging)
        {
            // Not needed.
            return true;
        }

        /// <summary>
        /// Logger activated
        /// This method creates a new logging client and activates its message sink
        /// </summary>
        /// <param name="logging">Logger</param>
        /// <returns>True, is logger activation was successful</returns>
        public bool LoggerActivated(ILogging logging)
        {
            bool retVal;
            try
            {
                // A direct cast, so a logger that does not implement
                // IMonitoringConfigurationProvider throws InvalidCastException here, which the
                // catch turns into a false result.
                var loggingConfigurationProvider = (IMonitoringConfigurationProvider)logging;

                // initialize a platform object
                var platformObject = logging.GetPlatformObjectForUserObject();
                // This key is handed to AddMonitoringClient below together with the platform and
                // client.
                var uniquePlatformKey = logging.GetUniquePlatformKeyForUserObject();

                var platform = new Platform(platformObject, loggingConfigurationProvider);
                // The platform is connected before the client exists or is registered with the
                // acquisition service.
                platform.Connect();

                var reference = DataAquisition.DatePerformanceCounterSynchronizationPoint;
                // The client receives the shared synchronization point as a (DateTime, long) pair,
                // with the second item converted to long.
                var tuple = new Tuple<DateTime, long>(reference.Item1, (long)reference.Item2);
                var client = new LoggingClient(logging, tuple);
                // Dictionary.Add throws ArgumentException for a logger that already has an entry,
                // so activating the same logger twice ends in the catch with false.
                this.loggerDict.Add(logging, new Tuple<Platform, LoggingClient>(platform, client));

                // The entry stays in loggerDict whatever this call returns.
                retVal = DataAquisitionService.GetInstance().AddMonitoringClient(platform, client, uniquePlatformKey, logging);
                if (retVal)
                {
                    // Platform states are initialized only after the acquisition service accepted
                    // the client.
                    platform.InitStates();
                }
            }
            catch (Exception ex)
            {
                retVal = false;

                // When there is an inner exception its message is shown first as text, followed by
                // the outer exception's message.
                if (ex.InnerException != null)
                {
                    var errorService = BusNavigatorServiceProvider.GetService<IErrorMessageService>();
                    errorService.Show((int)CommonError.InternalError, Severity.Error, DialogFormat.Text, new[] { ex.InnerException.Message }, true);
                }

                var errorMessageService = BusNavigatorServiceProvider.GetService<IErrorMessageService>();
                errorMessageService.Show((int)CommonError.InternalError, Severity.Error, DialogFormat.Unknown, new[] { ex.Message }, true);
            }

            return retVal;
        }

        /// <summary>
        /// Logger deactivated: Stops the message sink and removes the logging client instance
        /// </summary>
        /// <param name="logging">Logger</param>
        /// <returns>True if logger deactivation was successful</returns>
        public bool LoggerDeactivated(ILogging logging)
        {
            bool retval;
            try
            {
                // The indexer throws KeyNotFoundException for a logger that was never activated or
                // was already deactivated; the catch then returns false.
                var platform = this.loggerDict[logging].Item1;
                var loggingClient = this.loggerDict[logging].Item2;

                // The entry is removed before teardown, so a later failure still leaves no entry,
                // and a repeated call fails at the lookup above.
                this.loggerDict.Remove(logging);

                // PrepareRemove runs before Disconnect.
                platform.PrepareRemove();
                platform.Disconnect();

                // The result comes from RemoveMonitoringClient; Deinitialize still runs when it
                // returns false, but not when it throws.
                retval = DataAquisitionService.GetInstance().RemoveMonitoringClient(loggingClient);
                loggingClient.Deinitialize();
            }
            catch (Exception exception)
            {
                retval = false;
                if (exception.InnerException != null)
                {
                    var errorService = BusNavigatorServiceProvider.GetService<IErrorMessageService>();
                    errorService.Show((int)CommonError.InternalError, Severity.Error, DialogFormat.Text, new[] { exception.InnerException.Message }, true);
                }

                var errorMessageService = BusNavigatorServiceProvider.GetService<IErrorMessageService>();
                errorMessageService.Show((int)CommonError.InternalError, Severity.Error, DialogFormat.Unknown, new[] { exception.Message });
            }

            return retval;
        }

        /// <summary>
        /// Logger stopped: Stops the logging for the logging client
        /// </summary>
        /// <param name="logging">Logger</param>
        /// <returns>True if successful</returns>
        public bool LoggerStopped(ILogging logging)
        {
            bool retVal = true;

            try
            {
                // Unlike activation, this uses as, so a logger without the interface yields null,
                // and that null is what the helpers receive.
                var loggingConfigurationProvider = logging as IMonitoringConfigurationProvider;
                var platform = this.loggerDict[logging].Item1;
                // Enable variables are decremented only for real platforms, matching the increment
                // done in LoggerStarted.
                if (platform.PlatformType == PlatformType.Real)
                {
                    MonitoringVariableHelper.DecrementEnableVariables(loggingConfigurationProvider);
                }

                // Stopping the logger
                DataAquisitionService.GetInstance().StopMonitor(this.loggerDict[logging].Item2);

                // The client is stopped after the acquisition service has stopped monitoring it.
                this.loggerDict[logging].Item2.Stop();

                // Time synchronization is unadvised last, reversing the order in which
                // LoggerStarted advised it.
                if (platform.PlatformType == PlatformType.Real)
                {
                    // Unadvice time synchronization
                    this.timeSynchronizationProvider.UnadviseTimeSynchronization(loggingConfigurationProvider);
                }
            }
            catch (Exception exception)
            {
                retVal = false;
                if (exception.InnerException != null)
                {
                    var errorService = BusNavigatorServiceProvider.GetService<IErrorMessageService>();
                    errorService.Show((int)CommonError.InternalError, Severity.Error, DialogFormat.Text, new[] { exception.InnerException.Message }, true);
                }

                var errorMessageService = BusNavigatorServiceProvider.GetService<IErrorMessageService>();
                errorMessageService.Show((int)CommonError.InternalError, Severity.Error, DialogFormat.Unknown, new[] { exception.Message });
            }

            return retVal;
        }

        /// <summary>
        /// Logger started: Starts the logging for a logging client. This method requires a platform instance that is related to the logging instance.
        /// </summary>
        /// <param name="logging">Logger</param>
        /// <returns>True if successful</returns>
        public bool LoggerStarted(ILogging logging)
        {
            // These flags record which steps succeeded so the catch block undoes only those.
            var loggingEnableVarIncremented = false;
            var platformDataFlowStarted = false;
            var platformDataFlowStartedTimeSyncAdvised = false;

            var result = true;
            var loggingConfigurationProvider = logging as IMonitoringConfigurationProvider;

            try
            {
                // A logger without an IMonitoringFilter parent gets a cleared capture filter.
                var monitoringFilter = logging.GetParent<IMonitoringFilter>();
                // For Ethernet, only the first filter condition is used; when there is none, as
                // for every other protocol, the filter is cleared with an empty expression.
                if (monitoringFilter != null && monitoringFilter.ProtocolType == Data.Model.Bus.Enums.ProtocolType.Ethernet)
                {
                    var ethernetFilter = monitoringFilter.EthernetFilterConditions.FirstOrDefault();
                    if (ethernetFilter != null)
                    {
                        DataAquisitionService.GetInstance().SetCaptureFilter(this.loggerDict[logging].Item2, ethernetFilter.Expression);
                    }
                    else
                    {
                        DataAquisitionService.GetInstance().SetCaptureFilter(this.loggerDict[logging].Item2, string.Empty);
                    }
                }
                else
                {
                    DataAquisitionService.GetInstance().SetCaptureFilter(this.loggerDict[logging].Item2, string.Empty);
                }

                // Start the platform's dataflow after the logging client has been updated. 
                if (this.loggerDict[logging].Item2.Start())
                {
                    // The client must start before any monitoring is set up; if Start returns
                    // false, nothing below runs and the method returns false.
                    platformDataFlowStarted = true;
                }

                result = platformDataFlowStarted;

                if (result)
                {
                    var loggerTuple = this.loggerDict[logging];
                    var platform = loggerTuple.Item1;
                    // Time synchronization is advised before monitoring starts and only for real
                    // platforms.
                    if (platform.PlatformType == PlatformType.Real)
                    {
                        this.timeSynchronizationProvider.AdviseTimeSynchronization(loggingConfigurationProvider);
                        platformDataFlowStartedTimeSyncAdvised = true;
                    }

                    // This filter, built from the logger by FilterFactory, is separate from the
                    // capture filter set above.
                    DataAquisitionService.GetInstance().StartMonitor(loggerTuple.Item2, FilterFactory.CreateFilter(logging));

                    if (platform.PlatformType == PlatformType.Real)
                    {
                        // The flag takes the helper's return value, so a false result means no
                        // decrement is attempted on rollback.
                        loggingEnableVarIncremented = MonitoringVariableHelper.IncrementEnableVariables(loggingConfigurationProvider);
                    }
                }
            }
            catch (Exception exception)
            {
                result = false;

                // Rollback runs in reverse order of setup; any exception it throws is swallowed so
                // the original exception is still reported.
                try
                {
                    if (loggingEnableVarIncremented)
                    {
                        MonitoringVariableHelper.DecrementEnableVariables(loggingConfigurationProvider);
                    }

                    if (platformDataFlowStartedTimeSyncAdvised)
                    {
                        this.timeSynchronizationProvider.UnadviseTimeSynchronization(loggingConfigurationProvider);
                    }

                    if (platformDataFlowStarted)
                    {
                        // A started client is cancelled here rather than stopped as in
                        // LoggerStopped.
                        this.loggerDict[logging].Item2.CancelLoggerTask();
                    }
                }
                catch (Exception)
                {
                }

                if (exception.InnerException != null)
                {
                    var errorService = BusNavigatorServiceProvider.GetService<IErrorMessageService>();
                    errorService.Show((int)CommonError.InternalError, Severity.Error, DialogFormat.Text, new[] { exception.InnerException.Message }, true);
                }

                var errorMessageService = BusNavigatorServiceProvider.GetService<IErrorMessageService>();
                errorMessageService.Show((int)CommonError.InternalError, Severity.Error, DialogFormat.Unknown, new[] { exception.Message });
            }

            return result;
        }
    }
}
