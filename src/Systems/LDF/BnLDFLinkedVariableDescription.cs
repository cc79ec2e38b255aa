/*
 * Linked variable description for LDF systems; it holds no logic of its own and forwards the
 * wrapped description to its base class.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.LDF
{
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;

    internal class BnLDFLinkedVariableDescription : BnLinkedVariableDescriptionBase
    {
        internal BnLDFLinkedVariableDescription(IInternalVariableDescription internalVariableDescription)
            : base(internalVariableDescription)
        {
        }
    }
}
