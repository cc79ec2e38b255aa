// Stand-in for the host application's library torneTec.BusNavigator.BusNavigatorScriptEngine: the replay script engine.
namespace torneTec.BusNavigator.BusNavigatorScriptEngine.Interfaces
{
    public partial interface IBusNavigatorScriptEngineSettings
    {
        string BoardName { get; }

        double SamplingRate { get; }
    }
}
