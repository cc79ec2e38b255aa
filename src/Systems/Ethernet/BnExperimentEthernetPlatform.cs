/*
 * Experiment-side Ethernet platform that mirrors the connection state of the real platform with
 * the same Name. In Connect it subscribes OnPlatformConnected and OnPlatformDisconnected to that
 * platform's IConnectionEvents and then calls the base connect. Disconnect unsubscribes the
 * handlers first and then calls the base disconnect.
 */
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.Ethernet
{
    public class BnExperimentEthernetPlatform : BnPlatformBase, IInternalExperimentPlatform
    {
        #region Constructor

        public BnExperimentEthernetPlatform(BnExperiment experiment, string platformName, SystemType systemType)
            : base(experiment, platformName, systemType, null)
        {
        }

        #endregion

        #region Public Methods

        public override void Connect()
        {
            // The explicit cast throws InvalidCastException if the named platform does not
            // implement IConnectionEvents, and then nothing is subscribed.
            var realPlatform = (IConnectionEvents)PlatformManagementHelper.GetPlatformByName(Name);

            realPlatform.PlatformConnected += OnPlatformConnected;
            realPlatform.PlatformDisconnected += OnPlatformDisconnected;

            // Subscribing before base.Connect ensures the handlers are already in place if a
            // connection event fires during the base connect.
            base.Connect();
        }

        public override void Disconnect()
        {
            // The handlers are removed only if Name resolves to the same platform object that
            // Connect subscribed to.
            var realPlatform = (IConnectionEvents)PlatformManagementHelper.GetPlatformByName(Name);

            realPlatform.PlatformConnected -= OnPlatformConnected;
            realPlatform.PlatformDisconnected -= OnPlatformDisconnected;

            base.Disconnect();
        }
        #endregion
    }

}
