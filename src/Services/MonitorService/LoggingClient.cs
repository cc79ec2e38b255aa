/*
 * Connects a logging configuration object to a file logger so that bus datagrams and monitoring
 * events can be written to a log. The constructor creates a Logger and calls Initialize, which
 * builds the feature validators, configures the logger from the host logging options and then
 * creates a bus-specific adapter whose sink is the logger's sink. Callers get datagram and event
 * sinks from that adapter, and the logger and adapter are started and stopped as a pair.
 * Deinitialize releases the validators and the logger and detaches the Finished handler. The
 * handler clears the running flag on the configuration object.
 */
using System;
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Data;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Flow;
using torneTec.BusNavigatorBusNavigatorCommonTypes.Services.MonitorService.Validators;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Validators;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.DataFlow;
using torneTec.BusNavigator.MonitoringControl.Logger;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService
{
    public class LoggingClient : IMonitoringClient
    {
        private readonly ILogging logging;

        private readonly INewLogger logger;

        #region Members

        private IOuterLoggerAdapter loggerAdapter;

        private ICanFdFeatureValidator canFdFeatureValidator;

        private IEthernetAdapterFeatureValidator ethernetCapabilityValidator;

        #endregion Members

        public LoggingClient(ILogging logging, Tuple<DateTime, long> syncTimeStart)
        {
            this.logging = logging;

            // The logger is created here rather than passed in, so every LoggingClient owns
            // exactly one logger, and Deinitialize disposes it.
            this.logger = new Logger();

            // Runs after logger is assigned, because Initialize configures it and subscribes to
            // its Finished event.
            this.Initialize(logging, syncTimeStart);
        }

        public ILogging Logging
        {
            get
            {
                return this.logging;
            }
        }

        #region Private Functions

        /// <summary>
        /// Picks the datagram type for the adapter from the bus type: CAN, LIN and ETHERNET each
        /// get an OuterLoggerAdapter of the matching datagram class. Each adapter is wired to the
        /// logger's sink through Accept before it is returned.
        /// </summary>
        private static IOuterLoggerAdapter CreateLoggerAdapter(BusType type, INewLogger logger)
        {
            switch (type)
            {
                case BusType.CAN:
                    {
                        var a = new OuterLoggerAdapter<CANDatagram>();
                        a.Accept(logger.GetSink());
                        return a;
                    }
                case BusType.LIN:
                    {
                        var a = new OuterLoggerAdapter<LINDatagram>();
                        a.Accept(logger.GetSink());
                        return a;
                    }
                case BusType.ETHERNET:
                    {
                        var a = new OuterLoggerAdapter<ETHDatagram>();
                        a.Accept(logger.GetSink());
                        return a;
                    }
            }

            // Reached for any bus type not handled by the switch, so Initialize fails and the
            // constructor throws.
            throw new ArgumentOutOfRangeException("type");
        }

        private void Initialize(ILogging logging, Tuple<DateTime, long> syncTimeStart)
        {
            IContextValidatorFactory f = ContextValidatorFactory.Instance;

            this.canFdFeatureValidator = f.GetCanFdValidator(logging);
            this.ethernetCapabilityValidator = f.GetEthernetAdapterFeatureInfo(logging);

            // Fixed-duration logging passes Duration as seconds, for example a Duration of 60
            // gives a one-minute run. Continuous logging passes TimeSpan.MaxValue instead. Both
            // branches pass every other argument unchanged.
            if (!logging.HostLoggingOptions.ContinuousLogging)

            {
                // The overwrite flag is inverted before it is passed. The time-axis argument is
                // true only when TimeAxis is Absolut.
                this.logger.Configure(logging.Name, MonitoringLoggingExtensionMethods.Convert(logging.ProtocolType), TimeSpan.FromSeconds(logging.HostLoggingOptions.Duration), !logging.HostLoggingOptions.OverwriteEnabled, 
                                      logging.HostLoggingOptions.LogFileFullPath, syncTimeStart, logging.HostLoggingOptions.TimeAxis == TimeAxis.Absolut,  this.canFdFeatureValidator, this.ethernetCapabilityValidator, logging.HostLoggingOptions.EnableBusStatistics, logging);
            }
            else
            {
                this.logger.Configure(logging.Name, MonitoringLoggingExtensionMethods.Convert(logging.ProtocolType), TimeSpan.MaxValue, !logging.HostLoggingOptions.OverwriteEnabled, 
                                      logging.HostLoggingOptions.LogFileFullPath, syncTimeStart, logging.HostLoggingOptions.TimeAxis == TimeAxis.Absolut, this.canFdFeatureValidator, this.ethernetCapabilityValidator, logging.HostLoggingOptions.EnableBusStatistics, logging);
            }

            // When the logger reports Finished, LoggerOnFinished clears IsLoggingRunning on the
            // configuration object.
            this.logger.Finished += this.LoggerOnFinished;
            // Uses the same protocol conversion as the Configure calls, so the adapter's datagram
            // type matches the bus type the logger was set up for.
            this.loggerAdapter = CreateLoggerAdapter(MonitoringLoggingExtensionMethods.Convert(this.Logging.ProtocolType), this.logger);
        }

        /// <summary>
        /// Call this only once. The validator fields are null afterwards, and a second call would
        /// dereference them.
        /// </summary>
        public void Deinitialize()
        {
            this.logger.Finished -= this.LoggerOnFinished;
                
            this.canFdFeatureValidator.Dispose();
            this.canFdFeatureValidator = null;

            this.ethernetCapabilityValidator.Dispose();
            this.ethernetCapabilityValidator = null;

            this.logger.Dispose();
        }


        private void LoggerOnFinished(object sender, EventArgs eventArgs)
        {
            this.Logging.IsLoggingRunning = false;
        }

        #endregion Private Functions


        #region IMonitoringClient

        public bool Equals(IMonitoringClient other)
        {
            // Reference comparison: two clients are equal only if they are the same instance.
            return this == other;
        }

        public IDataSink<T> GetDatagramSink<T>()
        {
            return this.loggerAdapter.GetDatagramSink<T>();
        }

        public IDataSink<BusNavigatorCommonTypes.Flow.MonitoringEvent> GetEventSink()
        {
            return this.loggerAdapter.GetEventSink();
        }

        public bool Start()
        {
            // The adapter is started before the logger, and the method's result comes only from
            // the logger's Start.
            this.loggerAdapter.Start();

            return this.logger.Start();
        }

        public void CancelLoggerTask()
        {
            // The logger is cancelled before the adapter is stopped, which is the same order Stop
            // uses.
            this.logger.CancelLoggerTask();
            this.loggerAdapter.Stop();
        }

        public void Stop()
        {
            this.logger.Stop();
            this.loggerAdapter.Stop();
        }

        #endregion IMonitoringClient
    }
}
