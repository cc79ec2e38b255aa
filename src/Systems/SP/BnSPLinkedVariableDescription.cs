/*
 * Linked variable description for SyncAndPlay systems; it adds no logic and hands the wrapped
 * description straight to its base class.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.SP
{
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;

    internal class BnSPLinkedVariableDescription : BnLinkedVariableDescriptionBase
    {
        internal BnSPLinkedVariableDescription(IInternalVariableDescription internalVariableDescription)
            : base(internalVariableDescription)
        {
        }
    }
}
