/*
 * Holds four layout name macros, for RX, TX, status and gateway layouts. It registers itself as
 * the ILayoutMacroProvider service when constructed, so other code can read or set the macros
 * through that service.
 */
using torneTec.BusNavigator.BusNavigatorLayoutGenerator;
using torneTec.BusNavigator.BusNavigatorCommonTypes;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.LayoutMacroProviderService
{
    public class LayoutMacroProviderService : ILayoutMacroProvider
    {
        /// <summary>
        /// All four macros start as empty strings, and the setters store any value, including null,
        /// with no checks.
        /// </summary>
        string rxLayoutNameMacro = string.Empty;
        string txLayoutNameMacro = string.Empty;
        string statusLayoutNameMacro = string.Empty;
        string gatewayLayoutNameMacro = string.Empty;

        public LayoutMacroProviderService()
        {
            //Service anmelden
            BusNavigatorServiceProvider serviceProvider = new BusNavigatorServiceProvider();
            // The result of TryAddService is not checked, so construction succeeds whether or not
            // registration took place.
            serviceProvider.TryAddService(this, typeof(ILayoutMacroProvider));
        }

        #region ILayoutMacroProvider Members

        /// <summary>
        /// Reading returns the last value set; nothing is computed or matched against an existing
        /// layout.
        /// </summary>
        public string GatewayLayoutNameMacro
        {
            
            get
            {
                return gatewayLayoutNameMacro;
            }
            set
            {
                gatewayLayoutNameMacro = value;
            }
        }

        public string RxLayoutNameMacro
        {
            get
            {
                return rxLayoutNameMacro;
            }
            set
            {
                rxLayoutNameMacro = value;
            }
        }

        public string StatusLayoutNameMacro
        {
            get
            {
                return statusLayoutNameMacro;
            }
            set
            {
                statusLayoutNameMacro = value;
            }
        }

        public string TxLayoutNameMacro
        {
            get
            {
                return txLayoutNameMacro;
            }
            set
            {
                txLayoutNameMacro = value;
            }
        }

        #endregion
    }
}
