using System.Collections.Generic;
using torneTec.BusNavigator.Accessor;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Accessor
{
    #region PhysicalSignalAccessors

    /// <summary>
    /// Class for saving Physical signal accessors
    /// </summary>
    internal class PhysicalSignalAccessors : AccessorsBase<IPhysicalSignalAccessor>, IPhysicalSignalAccessors
    {
        /// <summary>
        /// Accessors data format.
        /// </summary>
        public const string ACCESSORS_DATA_FORMAT = "phy_sig_accessors";

        #region Construction and Destruction

        /// <summary>
        /// Constructor for physical signal accessors
        /// </summary>
        /// <param name="acs"></param>
        public PhysicalSignalAccessors(IEnumerable<IPhysicalSignalAccessor> acs)
            : base(acs)
        { }

        #endregion
    }

    #endregion
}
