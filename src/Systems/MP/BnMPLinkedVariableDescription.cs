/*
 * Wraps another IInternalVariableDescription and forwards every property and both methods to it
 * unchanged. An MP linked description therefore reports the same names, platform, service ID and
 * variable description as the one it wraps, and saving or deleting acts on the wrapped instance.
 */
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.Common.BasicVarDesc;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.MP
{
    public class BnMPLinkedVariableDescription : IInternalVariableDescription
    {
        /// <summary>
        /// Set once in the constructor and not null-checked, so a null argument only fails when a
        /// member is first used.
        /// </summary>
        IInternalVariableDescription _bnInternalVariableDescription;

        public BnMPLinkedVariableDescription(IInternalVariableDescription bnInternalVariableDescription)
        {
            _bnInternalVariableDescription = bnInternalVariableDescription;
        }

        #region IInternalVariableDescription Members

        public string Configuration
        {
            get
            {
                return _bnInternalVariableDescription.Configuration;
            }
        }

        public string DisplayName
        {
            get
            {
                return _bnInternalVariableDescription.DisplayName;
            }
        }

        public string Name
        {
            get
            {
                return _bnInternalVariableDescription.Name;
            }
        }

        public bool IsGeneric
        {
            get
            {
                return _bnInternalVariableDescription.IsGeneric;
            }
        }

        /// <summary>
        /// Hands back whatever the wrapped description returns; no new object is created here.
        /// </summary>
        public IVDVariableDescription VariableDescription
        {
            get
            {
                return _bnInternalVariableDescription.VariableDescription;
            }
        }

        public void Save()
        {
            // Save and Delete add no behavior of their own. Whatever the wrapped object does,
            // including throwing, passes straight through.
            _bnInternalVariableDescription.Save();
        }

        public string PlatformName
        {
            get
            {
                return _bnInternalVariableDescription.PlatformName;
            }
        }

        public string PlatformDisplayName
        {
            get
            {
                return _bnInternalVariableDescription.PlatformDisplayName;
            }
        }

        public int ServiceId
        {
            get
            {
                return _bnInternalVariableDescription.ServiceId;
            }
        }

        public void Delete()
        {
            _bnInternalVariableDescription.Delete();
        }
        #endregion
    }
}
