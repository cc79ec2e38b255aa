using torneTec.BusNavigator.CmnDsBusNavigatorInterfaces;
using System.Windows.Forms;
using System.Resources; 
using System.Xml.Serialization;
using torneTec.BusNavigator.Accessor;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Helper;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.FlexRay
{
    /// <summary>
    /// This class describes a FlexRay platform
    /// </summary>
    public class BnFlexRayPlatform : BnPlatformBase
    {
        #region Definition

        /// <summary>
        /// Linked variable descriptions for FlexRay
        /// </summary>
        protected BnFlexRayLinkedVariableDescription bnFlexRayLinkedVariableDescription;

        /// <summary>
        /// Gets or sets the FlexRay linked-variable description.
        /// </summary>
        /// <value>
        /// The FlexRay linked-variable description.
        /// </value>
        public BnFlexRayLinkedVariableDescription BnFlexRayLinkedVariableDescription
        {
            // The getter returns null until a description has been assigned, because the
            // constructor does not create one.
            get { return this.bnFlexRayLinkedVariableDescription; }
            // The assigned object is stored by reference, without a null check or copy, so later
            // changes to it by the caller are visible here.
            set { this.bnFlexRayLinkedVariableDescription = value; }
        }
        #endregion

        #region Construction/Destruction

        /// <summary>
        /// Constructor for the FlexRay platform
        /// </summary>
        public BnFlexRayPlatform()
        {
        }

        #endregion
    }
}
