/*
 * Experiment-side DBC platform that builds on BnPlatformBase and listens to the connect and
 * disconnect events of the real platform, which it finds by Name through PlatformManagementHelper.
 * Connect attaches OnPlatformConnected and OnPlatformDisconnected before the base connect runs.
 * Disconnect detaches them before the base disconnect runs.
 */
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.DBC
{
    public class BnExperimentDBCPlatform : BnPlatformBase, IInternalExperimentPlatform
    {
        #region Constructor

        public BnExperimentDBCPlatform(BnExperiment experiment, string platformName, SystemType systemType)
            : base(experiment, platformName, systemType, null)
        {
        }

        #endregion

        #region Public Methods

        public override void Connect()
        {
            // The platform found by Name must implement IConnectionEvents, or the explicit cast
            // throws InvalidCastException before any handler is attached.
            var realPlatform = (IConnectionEvents)PlatformManagementHelper.GetPlatformByName(Name);
            realPlatform.PlatformConnected += OnPlatformConnected;
            realPlatform.PlatformDisconnected += OnPlatformDisconnected;
       
            base.Connect();
        }

        public override void Disconnect()
        {
            // The lookup must return the same object that Connect used, or the handlers are not
            // removed from it.
            var realPlatform = (IConnectionEvents)PlatformManagementHelper.GetPlatformByName(Name);

            // Because the handlers are detached first, events raised while base.Disconnect runs
            // are not handled here.
            realPlatform.PlatformConnected -= OnPlatformConnected;
            realPlatform.PlatformDisconnected -= OnPlatformDisconnected;
 
            base.Disconnect();
        }

        #endregion
    }

}
