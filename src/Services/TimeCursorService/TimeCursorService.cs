/*
 * Bridges the instrument tool's sync cursor to BusNavigator consumers. Construction fetches the
 * tool-state event source, the tool state and the measurement access from ServiceProviderHelper,
 * then subscribes to the cursor's position, enabled and disabled events. Those events are
 * re-raised as TimeCursorPositionChanged and TimeCursorStateChanged, with enabled and disabled
 * folded into one event carrying true or false. Position reads and writes go straight to the tool
 * state. Disconnect, which Dispose also runs, unsubscribes the handlers and drops all three
 * references.
 */
using System;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.Common.Visualization;
using torneTec.CmnDSMDMInterfacesLib;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.TimeCursorService
{
    internal class TimeCursorService : IDisposable
    {
        private IInstrumentToolStateEvents instrumentToolStateEvents;
        private IInstrumentToolState instrumentToolState;

        private IDSMeasurementAccess measurementAccess;

        public event SyncCursorPosEventHandler TimeCursorPositionChanged;
        public event TimeCursorStateChangedEventHandler TimeCursorStateChanged;

        public TimeCursorService()
        {
            Connect();
        }

        private void Connect()
        {
            // Each reference is fetched only while it is still null, so a repeated Connect neither
            // refetches it nor subscribes the handlers twice.
            if (instrumentToolStateEvents == null)
            {
                instrumentToolStateEvents = torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper.ServiceProviderHelper.GetService<IInstrumentToolStateEvents>();
                instrumentToolStateEvents.SyncCursorPosChanged += OnTimeCursorPositionChanged;
                instrumentToolStateEvents.SyncCursorEnabled += OnTimeCursorEnabled;
                instrumentToolStateEvents.SyncCursorDisabled += OnTimeCursorDisabled;
            }
            if (instrumentToolState == null)
            {
                instrumentToolState = torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper.ServiceProviderHelper.GetService<IInstrumentToolState>();
            }

            if (measurementAccess == null)
            {
                measurementAccess = torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper.ServiceProviderHelper.GetService<IDSMeasurementAccess>();
            }
        }

        internal void Disconnect()
        {
            // Handlers are removed before the reference is dropped, so the event source keeps no
            // delegates pointing back at this instance. Afterwards the position getter yields -1,
            // IsTimeCursorEnabled yields false and the setter does nothing.
            instrumentToolStateEvents.SyncCursorPosChanged -= OnTimeCursorPositionChanged;
            instrumentToolStateEvents.SyncCursorEnabled -= OnTimeCursorEnabled;
            instrumentToolStateEvents.SyncCursorDisabled -= OnTimeCursorDisabled;
            instrumentToolStateEvents = null;

            instrumentToolState = null;

            measurementAccess = null;
        }

        public void Dispose()
        {
            Disconnect();
        }

        private double TimeCursorOffset => 0.0;

        public double TimeCursorPosition
        {
            // Returns -1 when no tool state is held, for example after Disconnect.
            get => instrumentToolState?.SyncCursorPosition ?? -1;
            set => RaiseTimeCursorPositionChangedEvent(value);
        }

        public bool IsTimeCursorPosValid(double measurementTime)
        {
            // Only NaN counts as invalid, so -1 and infinities both pass.
            return !double.IsNaN(measurementTime);
        }

        public bool IsTimeCursorEnabled()
        {
            return instrumentToolState != null && instrumentToolState.SyncCursorEnabled;
        }

        private void OnTimeCursorPositionChanged(double newpos)
        {
            TimeCursorPositionChanged?.Invoke(newpos);
        }

        private void OnTimeCursorEnabled(object sender)
        {
            // Enabled maps to true and disabled to false, and the original sender is passed
            // through.
            TimeCursorStateChanged?.Invoke(sender, true);
        }

        private void OnTimeCursorDisabled(object sender)
        {
            TimeCursorStateChanged?.Invoke(sender, false);
        }

        private void RaiseTimeCursorPositionChangedEvent(double newPos)
        {          
            // Writes the new position to the tool state; without one, the value is discarded.
            if (instrumentToolState != null)
            {
                instrumentToolState.SyncCursorPosition = newPos;
            }
        }
    }
}
