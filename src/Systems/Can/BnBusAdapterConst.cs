using torneTec.BusNavigator.BusConfigurationDocument;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.Can
{
    /// <summary>
    /// Constants of the CAN bus adapter.
    /// </summary>
    public static class BnBusAdapterConst
    {
        /// <summary>
        /// The configuration bus types the variable descriptions hand to their base.
        /// </summary>
        public static class BusType
        {
            /// <summary>
            /// A DBC description configures a CAN bus.
            /// </summary>
            public const ConfigurationBusType DBC = ConfigurationBusType.CAN;
        }
    }
}
