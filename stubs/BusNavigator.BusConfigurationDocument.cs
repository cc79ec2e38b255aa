// Stand-in for the host application's library torneTec.BusNavigator.BusConfigurationDocument: the configuration document's internal contracts and helpers.
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;

namespace torneTec.BusNavigator.BusConfigurationDocument
{
    public partial interface IContextMenuStrip
    {
        object Tag { get; set; }
    }

    public partial interface IMonitorInternal
    {
        void HighlightMonitoringView();
    }

    public partial interface ICommunicationMatrixInternal
    {
        int DatabaseID { get; }
    }

    public partial interface IBusConfigurationInternal
    {
        IObjectModelEventSupport ObjectModelEvents { get; }
    }

    /// <summary>
    /// Parent lookups over the data model: walks the Parent links of IBnObject upward.
    /// </summary>
    public static partial class ConfigurationHelper
    {
        /// <summary>The nearest ancestor of type T (not the object itself), or null.</summary>
        public static T GetParent<T>(this object o) where T : class
        {
            for (object p = (o as IBnObject)?.Parent; p != null; p = (p as IBnObject)?.Parent)
            {
                if (p is T t)
                {
                    return t;
                }
            }
            return null;
        }

        public static T GetFirstParent<T>(this object o) where T : class
        {
            return GetParent<T>(o);
        }
    }
}
