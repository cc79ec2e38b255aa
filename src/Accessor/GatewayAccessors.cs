/*
 * Groups gateway accessors by handing the supplied sequence unchanged to AccessorsBase, and names
 * their data format with ACCESSORS_DATA_FORMAT.
 */
using System.Collections.Generic;

using torneTec.BusNavigator.Accessor;


namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
    class GatewayAccessors : AccessorsBase<IGatewayAccessor>, IGatewayAccessors
    {
        public const string ACCESSORS_DATA_FORMAT = "gatway_accessors";

        public GatewayAccessors(IEnumerable<IGatewayAccessor> acs)
            : base(acs)
        {
        }
    }
}
