/*
 * Describes one variable description by name, configuration and owning platform, wraps the
 * underlying IVDVariableDescription, and lets callers save or delete it.
 */
using torneTec.Common.BasicVarDesc;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces
{
    public interface IInternalVariableDescription
    {
        string Name { get; }
        string Configuration { get; }
        string DisplayName { get; }

        IVDVariableDescription VariableDescription { get; }

        bool IsGeneric { get; }

        void Delete();
        void Save();

        string PlatformName { get; }
        string PlatformDisplayName { get; }
        int ServiceId { get; }
    }
}
