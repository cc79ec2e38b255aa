// Stand-in for the host application's library torneTec.BusNavigator.BusConfigurationDocument: the bus configuration helpers.
using torneTec.BusNavigator.BusNavigatorCommonTypes.Extensions;
using torneTec.BusNavigator.Data.Model.Bus.Enums;

namespace torneTec.BusNavigator.BusConfigurationDocument
{
    public static partial class ConfigurationHelper
    {
        public static ProtocolType ToProtocolType(BusType busType)
        {
            return busType.MapEnum<ProtocolType>();
        }
    }
}
