/*
 * Immutable pair of a variable name and its new value as a double, passed to ValueChanged
 * handlers.
 */
namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ExperimentalMessagesService
{
    public class ValueChangedArgs
    {
        public ValueChangedArgs(string name, double value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public double Value { get; private set; }
    }
}
