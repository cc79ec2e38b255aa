// Stand-in for the host application's library torneTec.BusNavigator.BusConfigurationDocument: helpers over the bus configuration model.
using torneTec.BusNavigator.Data.Model.Base.Interfaces;

namespace torneTec.BusNavigator.BusConfigurationDocument
{
    public static partial class ConfigurationHelper
    {
        /// <summary>
        /// The nearest ancestor of <paramref name="obj"/> that is a <typeparamref name="T"/>, or null.
        /// </summary>
        public static T GetFirstParent<T>(IBnObject obj) where T : class
        {
            for (IBnObject parent = obj?.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
