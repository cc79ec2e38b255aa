/*
 * Exposes the time cursor as ITimeCursorService but delays creating the inner TimeCursorService,
 * and with it the service lookups and event subscriptions, until first use. The constructor
 * registers this facade with a new BusNavigatorServiceProvider. Every member except Disconnect
 * goes through CursorService, which builds the inner instance once and reuses it.
 */
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.Common.Visualization;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.TimeCursorService
{
    public class TimeCursorServiceLazyInitFacade : ITimeCursorService
    {
        private TimeCursorService cursorService;
        
        public TimeCursorServiceLazyInitFacade()
        {
            var busNavigatorServiceProvider = new BusNavigatorServiceProvider();
            busNavigatorServiceProvider.TryAddService(this, typeof(ITimeCursorService));
        }

        public event SyncCursorPosEventHandler TimeCursorPositionChanged
        {        
            // Handlers are stored on the inner service, so subscribing alone is enough to create
            // it.
            add { CursorService.TimeCursorPositionChanged += value; }
            remove { CursorService.TimeCursorPositionChanged -= value; }
        }

        public event TimeCursorStateChangedEventHandler TimeCursorStateChanged
        {
            add { CursorService.TimeCursorStateChanged += value; }
            remove { CursorService.TimeCursorStateChanged -= value; }
        }

        public void Disconnect()
        {
            // Does nothing if the inner service was never created. Otherwise the instance stays
            // cached, so later calls reach a disconnected service.
            cursorService?.Disconnect();
        }

        public bool IsTimeCursorEnabled => CursorService.IsTimeCursorEnabled();
        
        public bool IsTimeCursorPosValid(double measurementTime)
        {
            return CursorService.IsTimeCursorPosValid(measurementTime);
        }

        public double TimeCursorPosition
        {
            get => CursorService.TimeCursorPosition;
            set => CursorService.TimeCursorPosition = value;
        }
        
        private TimeCursorService CursorService => cursorService ?? (cursorService = new TimeCursorService());
    }
}
