using torneTec.BusNavigator.CmnDsBusNavigatorInterfaces;
using System.Windows.Forms;
using System.Resources; 
using System.Xml.Serialization;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.DBC
{
    /// <summary>
    /// This class describes a DBC platform
    /// </summary>
    internal class BnDBCPlatform : BnPlatformBase
    {
        #region Definition

        /// <summary>
        /// Linked variable descriptions for DBC
        /// </summary>
        protected BnDBCLinkedVariableDescription bnDbcLinkedVariableDescription;

        /// <summary>
        /// Gets or sets the DBC linked-variable description.
        /// </summary>
        /// <value>
        /// The DBC linked-variable description.
        /// </value>
        public BnDBCLinkedVariableDescription BnDbcLinkedVariableDescription
        {
            // The getter returns whatever was last assigned, which is null until the setter is
            // called, because the constructor leaves it unset.
            get { return this.bnDbcLinkedVariableDescription; }
            // No null check or copy is made here. The platform keeps a reference to the caller's
            // description object.
            set { this.bnDbcLinkedVariableDescription = value; }
        }

        #endregion

        #region Construction/Destruction

        /// <summary>
        /// Constructor for the DBC platform
        /// </summary>
        public BnDBCPlatform()
        {
        }

        #endregion
    }

}
