/*
 * Platform contract for connecting, disconnecting and relinking its variable description;
 * SystemType resolves through the Business.Enums using directive, not the SdfHandler enum of that
 * name.
 */
using torneTec.BusNavigator.Business.Enums;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces
{
    public interface IInternalPlatform : INameable
    {
        SystemType SystemType { get; }

        IInternalVariableDescription BnLinkedVariableDescription { get; }

        void Connect();
        void Disconnect();
        void UpdateVariableDescriptionLink(IInternalVariableDescription vd);
        void PrepareCleanUp();
    }
}
