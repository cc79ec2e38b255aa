using torneTec.Common.BasicVarDesc;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
    #region MpHelper

    /// <summary>
    /// Class for giving the signal a Vd and a corresponding device
    /// </summary>
    class MpHelper
    {
        // _variableDescription is the description of the variable
        private IVDVariableDescription _variableDescription;

        /// <summary>
        /// Variable Description for the signal
        /// </summary>
        public IVDVariableDescription VariableDescription
        {
            // There is no setter. The description can only be supplied through the constructor.
            get { return _variableDescription; }
        }

        // _deviceName is the name of the device the variable is bound to
        private string _deviceName;

        /// <summary>
        /// Name of the device for the signal
        /// </summary>
        public string DeviceName
        {
            get { return _deviceName; }
        }

        #region Construction and Destruction

        /// <summary>
        /// Constructor for the Mp helper
        /// </summary>
        /// <param name="variableDescription">The data description of the mp variable</param>
        /// <param name="deviceName">The device name the variable is bounded to within the environment</param>
        public MpHelper(IVDVariableDescription variableDescription, string deviceName)
        {
            // Both values are stored as given, with no null check. They are read-only afterwards,
            // so the pairing of a variable with its device cannot change.
            _variableDescription = variableDescription;
            // A null or empty device name is kept unchanged, so consumers must handle it
            // themselves.
            _deviceName = deviceName;
        }

        #endregion
    }
    #endregion
}
