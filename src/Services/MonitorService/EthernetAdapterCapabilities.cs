/*
 * Holds the Ethernet frame types an adapter reports for monitoring, set once through the
 * constructor and readable only after that.
 */
using torneTec.BusNavigator.BusNavigatorCommonTypes.Data;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Ethernet;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService
{
    /// <summary>
    /// Object containing the capabilities for the Ethernet adapter monitoring.
    /// </summary>
    public class EthernetAdapterCapabilities : IEthernetAdapterCapabilities
    {
        /// <inheritdoc/>
        public EthernetApiFrameType SupportedFrameTypes { get; }

        /// <summary>
        /// The flag value passed in is stored unchanged and is never altered afterwards.
        /// </summary>
        public EthernetAdapterCapabilities(EthernetApiFrameType supportedFrameTypes)
        {
            this.SupportedFrameTypes = supportedFrameTypes;
        }
    }
}
