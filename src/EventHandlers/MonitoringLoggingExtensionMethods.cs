/*
 * Translates the bus and protocol enums of Data.Model.Bus.Enums into
 * BusNavigatorCommonTypes.Data.BusType. Any value without a match becomes Undefined instead of
 * throwing.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
    public static class MonitoringLoggingExtensionMethods
    {
        /// <summary>
        /// Maps CAN, FlexRay and LIN one to one; any other BusType value yields Undefined.
        /// </summary>
        public static BusNavigatorCommonTypes.Data.BusType Convert(this Data.Model.Bus.Enums.BusType alienType)
        {
            switch (alienType)
            {
                case Data.Model.Bus.Enums.BusType.CAN:
                    return BusNavigatorCommonTypes.Data.BusType.CAN;
                case Data.Model.Bus.Enums.BusType.FlexRay:
                    return BusNavigatorCommonTypes.Data.BusType.FlexRay;
                case Data.Model.Bus.Enums.BusType.LIN:
                    return BusNavigatorCommonTypes.Data.BusType.LIN;
                default:
                    return BusNavigatorCommonTypes.Data.BusType.Undefined;
            }
        }

        /// <summary>
        /// Several protocols fold onto one bus. Both CAN and K2DPackageCAN give CAN,
        /// ProtocolPackageFlexRay gives FlexRay, and PDU gives LIN; every other protocol gives
        /// Undefined.
        /// </summary>
        public static BusNavigatorCommonTypes.Data.BusType Convert(this Data.Model.Bus.Enums.ProtocolType alienType)
        {
            switch (alienType)
            {
                case Data.Model.Bus.Enums.ProtocolType.CAN:
                    return BusNavigatorCommonTypes.Data.BusType.CAN;
                case Data.Model.Bus.Enums.ProtocolType.ProtocolPackageFlexRay:
                    return BusNavigatorCommonTypes.Data.BusType.FlexRay;
                case Data.Model.Bus.Enums.ProtocolType.K2DPackageCAN:
                    return BusNavigatorCommonTypes.Data.BusType.CAN;
                case Data.Model.Bus.Enums.ProtocolType.PDU:
                    return BusNavigatorCommonTypes.Data.BusType.LIN;
                default:
                    return BusNavigatorCommonTypes.Data.BusType.Undefined;
            }
        }
    }
}
