/*
 * Adapts a data flow timestamp converter to a single data flow interface. The constructor reads
 * the interface's hardware time resolution, if it offers one, and registers the facade with the
 * converter, which hands back a cookie. Each conversion first rescales the raw timestamps to the
 * converter's target frequency and then passes them, with the cookie, to the converter's
 * offset-free conversion. Dispose or Unadvise ends the registration, and the unadvised flag keeps
 * Dispose from unregistering a second time.
 */
using System;
using torneTec.BusNavigator.DataFlow.BusInterface;
using torneTec.BusNavigator.DataFlow.Synchronization;
using torneTec.Common.InterfaceDefinitions.DeviceInterfacesLib;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService
{
    /// <summary>
    /// Timestamp conversion facade. Used to access data flow inteface timestamp converter.
    /// </summary>
    public class ExternalSynchronizationFacade : IExternalSynchronizationFacade, ITimeStampConverterConfiguration
    {
        /// <summary>
        /// Filled in by the advise call and passed back on every conversion and on unregistering.
        /// It stays 0 when no converter was given.
        /// </summary>
        private readonly uint cookie;
        private readonly ITimeStampConverter timeStampConverter;
        private readonly string displayName;
        private IInterface apiInterface;
        private bool unadvised;
        /// <summary>
        /// A value of 0 means the timestamps are not rescaled. It is set only when the interface
        /// implements IHardwareTimeResolutionInterface.
        /// </summary>
        private double hardwareTimeResolution = 0d;

        /// <summary>
        /// Ctor to create timestamp converter for given <paramref name="timeStampConverter"/>.
        /// </summary>
        /// <param name="timeStampConverter">Converter to access external synchronization.</param>
        /// <param name="displayName">Display name for timestamp converter.</param>
        /// <param name="apiInterface">Data flow interface. Required for external time sync algorithm.</param>
        public ExternalSynchronizationFacade(ITimeStampConverter timeStampConverter, string displayName, IInterface apiInterface)
        {
            this.timeStampConverter = timeStampConverter;
            this.displayName = displayName;
            this.apiInterface = apiInterface;
            if (this.apiInterface is IHardwareTimeResolutionInterface hardwareTimeResolutionInterface)
            {
                this.hardwareTimeResolution = hardwareTimeResolutionInterface.HardwareTimeResolution;
            }
            if (this.timeStampConverter != null)
            {
                // Registers this object. The converter can read its explicit
                // ITimeStampConverterConfiguration members as the settings for this source.
                this.timeStampConverter.AdviseToTimeStampConverter(this, ref this.cookie);
            }
        }

        /// <summary>
        ///  Convert timestamps from bus to validate clock domain.
        /// </summary>
        /// <param name="timestamps">Timestamps from bus</param>
        /// <param name="count">Number of timestamps</param>
        public int ConvertTargetTimeStamps(ref long[] timestamps, int count)
        {
            // The scale factor is the target frequency divided by the hardware resolution. For
            // example, 1e9 / 1e6 gives 1000, so a timestamp of 5 becomes 5000. Convert.ToInt64
            // rounds the product to the nearest whole number.
            if (this.hardwareTimeResolution > 0)
            {
                if (timeStampConverter is IReferenceClock rc)
                {
                    var factor = rc.TargetFrequency / this.hardwareTimeResolution;
                    // Comparing against double.Epsilon means every factor that is not exactly 1
                    // rescales the timestamps. A factor of exactly 1 skips the loop.
                    if (Math.Abs(factor - 1) >= double.Epsilon)
                    {
                        // Only the first count entries are rescaled; any entries after them are
                        // left untouched.
                        for (int i = 0; i < count; i++)
                        {
                            timestamps[i] = Convert.ToInt64(timestamps[i] * factor);
                        }
                    }
                }
            }
            return this.timeStampConverter.ConvertTargetTimeStampsWithoutOffset(ref timestamps, count, this.cookie);
        }

        /// <summary>
        /// These fixed values are what the converter reads through the configuration interface. The
        /// debug name is the displayName given to the constructor.
        /// </summary>
        bool ITimeStampConverterConfiguration.TimeStampConverterAssuresMonotony => false;

        string ITimeStampConverterConfiguration.TimeStampConverterDebugOutputName => displayName;

        bool ITimeStampConverterConfiguration.TimeStampConverterDetectsSimStateChange => true;

        double ITimeStampConverterConfiguration.TimeStampConverterSamplingPeriodForRounding => 0d;

        /// <inheritdoc/>
        public void Dispose()
        {
            // The interface reference is dropped first. Unregistering then runs only if Unadvise
            // has not already run, so calling Unadvise and then Dispose unregisters once.
            this.apiInterface = null;

            if (!unadvised)
            {
                this.Unadvise();
            }
        }

        /// <inheritdoc/>
        public void Unadvise()
        {
            // With no converter nothing is unregistered and the unadvised flag stays false, so
            // Dispose calls this method again, which does nothing.
            if (this.timeStampConverter != null)
            {
                this.timeStampConverter.UnadviseFromTimeStampConverter(this.cookie);
                this.unadvised = true;
            }
        }
    }
}
