/*
 * Linked variable description for Ethernet systems; it adds nothing to its base and only forwards
 * the wrapped description to it.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems.Ethernet
{
    using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;

    internal class BnEthernetLinkedVariableDescription : BnLinkedVariableDescriptionBase
    {
        internal BnEthernetLinkedVariableDescription(IInternalVariableDescription internalVariableDescription)
            : base(internalVariableDescription)
        {
        }
    }
}
