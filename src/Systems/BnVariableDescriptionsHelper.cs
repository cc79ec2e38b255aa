/*
 * Maps a system type to the linked wrapper class for a variable description, giving callers one
 * factory for the SyncAndPlay, DBC, LDF, Ethernet and Scalexio kinds.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems
{
    using torneTec.BusNavigator.Business.Enums;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.DBC;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.Ethernet;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.LDF;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.SP;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.Scalexio;

    /// <summary>
    /// Helper class for the BnVariableDescription (e.g. needed for the MV, if the platform is disconnected).
    /// </summary>
    public static class BnVariableDescriptionsHelper
    {
        /// <summary>
        /// Each call builds a new wrapper and passes the given description unchanged to that
        /// wrapper's constructor.
        /// </summary>
        public static IInternalVariableDescription CreateLinkedVariableDescriptionByType(SystemType systemType, IInternalVariableDescription description)
        {
            // These five cases are the only types handled, so a new system type needs its own case
            // here to get a wrapper.
            switch (systemType)
            {
                case SystemType.SyncAndPlay:
                    return new BnSPLinkedVariableDescription(description);
                case SystemType.DBC:
                    return new BnDBCLinkedVariableDescription(description);
                case SystemType.LDF:
                    return new BnLDFLinkedVariableDescription(description);
                case SystemType.Ethernet:
                    return new BnEthernetLinkedVariableDescription(description);
                case SystemType.Scalexio:
                    return new BnScalexioLinkedVariableDescription(description);
            }

            // Any other system type has no linked wrapper and yields null, so callers must check
            // the result before using it.
            return null;
        }
    }
}
