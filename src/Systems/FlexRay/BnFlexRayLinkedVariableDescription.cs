/*
 * Wraps another internal variable description and forwards each property and the Save and Delete
 * calls to it unchanged, adding no state of its own. The wrapped instance is held for the object's
 * whole life, so any change it sees shows through here at once.
 */
using torneTec.Common.BasicVarDesc;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.FlexRay
{
    public class BnFlexRayLinkedVariableDescription : IInternalVariableDescription
    {
        private IInternalVariableDescription _bnInternalVariableDescription;

        /// <summary>
        /// The wrapped description must be non-null: it is not checked here, and every member
        /// dereferences it, so a null would surface as a NullReferenceException on first use.
        /// </summary>
        public BnFlexRayLinkedVariableDescription(IInternalVariableDescription bnInternalVariableDescription)
        {
            _bnInternalVariableDescription = bnInternalVariableDescription;
        }

        public string Configuration
        {
            get { return _bnInternalVariableDescription.Configuration; }
        }

        public string DisplayName
        {
            get { return _bnInternalVariableDescription.DisplayName; }
        }

        public IVDVariableDescription VariableDescription
        {
            get { return _bnInternalVariableDescription.VariableDescription; }
        }

        public void Save()
        {
            _bnInternalVariableDescription.Save();
        }

        public bool IsGeneric
        {
            get { return _bnInternalVariableDescription.IsGeneric; }
        }

        public string PlatformName
        {
            get { return _bnInternalVariableDescription.PlatformName; }
        }

        public string PlatformDisplayName
        {
            get { return _bnInternalVariableDescription.PlatformDisplayName; }
        }

        public int ServiceId
        {
            get { return _bnInternalVariableDescription.ServiceId; }
        }

        public void Delete()
        {
            _bnInternalVariableDescription.Delete();
        }

        #region IInternalVariableDescription Members
        /// <summary>
        /// Name returns the wrapped object's DisplayName rather than a separate name, so Name and
        /// DisplayName always give the same value.
        /// </summary>
        public string Name
        {
            get { return _bnInternalVariableDescription.DisplayName; } 
        }
        #endregion
    }
}
