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

namespace torneTec.BusNavigator.BusConfigurationDocument
{
    using torneTec.BusNavigator.Data.Model.Base.Interfaces;

    public static partial class ConfigurationHelper
    {
        /// <summary>
        /// Returns the TRC path of a bus object; the stand-in takes the path as it stands.
        /// </summary>
        public static string AdjustTRCPath(string path, IBnObject bnObject)
        {
            return path;
        }
    }
}
