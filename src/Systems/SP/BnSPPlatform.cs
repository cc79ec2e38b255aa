/*
 * Extends the platform base with one linked variable description, kept in a protected field that
 * subclasses can use directly or through the public property.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.SP
{
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter;
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
    using System.Windows.Forms;

    internal class BnSPPlatform : BnPlatformBase
    {
        protected BnSPLinkedVariableDescription bnSpLinkedVariableDescription;

        public BnSPLinkedVariableDescription BnSpLinkedVariableDescription
        {
            get
            {
                return this.bnSpLinkedVariableDescription;
            }
            // Stores whatever value is passed, including null, without any check.
            set
            {
                this.bnSpLinkedVariableDescription = value;
            }
        }
    }
}
