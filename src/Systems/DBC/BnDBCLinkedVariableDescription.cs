/*
 * Wraps DBC linked variables by passing the internal variable description straight to
 * BnLinkedVariableDescriptionBase, adding no behaviour of its own.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.DBC
{
    internal class BnDBCLinkedVariableDescription : BnLinkedVariableDescriptionBase
    {
        #region Constructor

        internal BnDBCLinkedVariableDescription(BusNavigatorConfigurationAdapter.Interfaces.IInternalVariableDescription internalVariableDescription)
            : base(internalVariableDescription)
        {
        }

        #endregion
    }

}
