/*
 * Holds the data gathered for one physical signal while a transmit layout is built: its virtual
 * parameter, the CAN signal it came from, and whether it is the mode manager. It also holds the
 * 64-bit calculated variable, which is attached later through the only settable property.
 */
using torneTec.Common.BasicVarDesc;
using torneTec.BusNavigator.Automation.Internal;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
    /// <summary>
    /// Class containing some info about a physical signal.
    /// </summary>
    public class PhysicalSignalInfo
    {
        private IVDVariable _vpPhysicalSignal;
        private IVDVariable _cv64BitSignal;
        private IBnCANPhysicalSignal _physicalSignal;
        private bool _isModeManager;

        public PhysicalSignalInfo(IVDVariable vpPhysicalSignal, IBnCANPhysicalSignal physicalSignal, bool isModeManager)
        {
            _vpPhysicalSignal = vpPhysicalSignal;
            _physicalSignal = physicalSignal;
            _isModeManager = isModeManager;
        }

        /// <summary>
        /// Used when only the virtual parameter is known; the CAN signal is null and the info is
        /// not marked as a mode manager.
        /// </summary>
        public PhysicalSignalInfo(IVDVariable vpPhysicalSignal) : this(vpPhysicalSignal, null, false)
        {
        }

        public bool IsModeManager
        {
            get
            {
                return _isModeManager;
            }
        }

        public IBnCANPhysicalSignal PhysicalSignal
        {
            get
            {
                return _physicalSignal;
            }
        }

        public IVDVariable VpPhysicalSignal
        {
            get
            {
                return _vpPhysicalSignal;
            }
        }

        /// <summary>
        /// Null until a caller assigns it after construction.
        /// </summary>
        public IVDVariable Cv64BitSignal
        {
            get
            {
                return _cv64BitSignal;
            }
            set
            {
                _cv64BitSignal = value;
            }
        }

    }
}
