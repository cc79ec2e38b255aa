/*
 * Linked variable description for Scalexio systems; it has no members of its own and only passes
 * the wrapped description to its base.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.Scalexio;

using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;

internal class BnScalexioLinkedVariableDescription : BnLinkedVariableDescriptionBase
{
    internal BnScalexioLinkedVariableDescription(IInternalVariableDescription internalVariableDescription)
        : base(internalVariableDescription)
    {
    }
}
