// Stand-in for the host application's library torneTec.BusNavigator.Internal: internal bus navigator interfaces.
namespace torneTec.BusNavigator.Internal
{
    using torneTec.BusNavigator.BusConfigurationManager.Helper;

    public partial interface IValueAccess
    {
        void AddVariableWatcher(IValueChangedReceiver valueChangedReceiver, string variablePath);

        void RemoveVariableWatcher(IValueChangedReceiver valueChangedReceiver, string variablePath);

        bool ReadValue(out object value, string variablePath);

        bool WriteValue(object value, string variablePath);
    }
}

namespace torneTec.BusNavigator.Internal.MonitoringViewSettings
{
    public enum VisualType
    {
        Decimal,
        Hex,
    }
}
