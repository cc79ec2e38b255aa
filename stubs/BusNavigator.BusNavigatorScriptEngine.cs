// Stand-in for the host application's library torneTec.BusNavigator.BusNavigatorScriptEngine: the replay script engine.

namespace torneTec.BusNavigator.BusNavigatorScriptEngine.Interfaces
{
    using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
    using torneTec.BusNavigatorBusNavigatorCommonTypes.Services.MonitorService.Validators;

    public partial interface IBusNavigatorScriptEngineSettings
    {
        string BoardName { get; }

        double SamplingRate { get; }
    }

    public partial interface IBusNavigatorScriptEngine
    {
        bool AddReplayClient(IReplay replayInfo, ICanFdFeatureValidator canFdFeatureValidator);

        bool RemoveReplayClient(IReplay replayInfo);

        bool StartReplayForClient(IReplay replayInfo);

        bool StopReplayForClient(IReplay replayInfo);

        void ReplayConfigurationChanged(IReplay item);

        void ReplayConfigurationChanging(IReplay item);
    }

    /// <summary>Records the replay calls it was given, so a test can read them.</summary>
    public abstract partial class RecordingScriptEngine : IBusNavigatorScriptEngine
    {
        public System.Collections.Generic.List<string> Calls { get; } = new System.Collections.Generic.List<string>();

        public bool AddReplayClient(IReplay replayInfo, ICanFdFeatureValidator canFdFeatureValidator) { Calls.Add("Add:" + replayInfo.Name); return true; }

        public bool RemoveReplayClient(IReplay replayInfo) { Calls.Add("Remove:" + replayInfo.Name); return true; }

        public bool StartReplayForClient(IReplay replayInfo) { Calls.Add("Start:" + replayInfo.Name); return true; }

        public bool StopReplayForClient(IReplay replayInfo) { Calls.Add("Stop:" + replayInfo.Name); return true; }

        public void ReplayConfigurationChanged(IReplay item) { Calls.Add("Changed:" + item.Name); }

        public void ReplayConfigurationChanging(IReplay item) { Calls.Add("Changing:" + item.Name); }
    }
}

namespace torneTec.BusNavigator.BusNavigatorScriptEngine.PcInterfaceReplay.Replay
{
    using torneTec.BusNavigator.BusNavigatorScriptEngine.Interfaces;
    using torneTec.BusNavigator.BusNavigatorScriptEngine.PcInterfaceReplay.Util;
    using torneTec.Common.MessageHandler;

    public partial class PcInterfaceReplayManager : RecordingScriptEngine, System.IDisposable
    {
        public PcInterfaceReplayManager(ReplayDeviceInfoProvider deviceInfoProvider, IMessageHandler messageHandler)
        {
            this.MessageHandler = messageHandler;
        }

        public IMessageHandler MessageHandler { get; }

        public string PlatformName { get; set; }

        public string PlatformDisplayName { get; set; }

        public bool Disposed { get; private set; }

        public void Dispose() { this.Disposed = true; }
    }
}

namespace torneTec.BusNavigator.BusNavigatorScriptEngine.PcInterfaceReplay.Util
{
    public partial class ReplayDeviceInfoProvider
    {
        public ReplayDeviceInfoProvider(torneTec.InterfaceDefinitions.PlatformManagement.IExperimentPlatformAccess platformAccess, DiagnosticWriter diagnosticWriter)
        {
            this.DiagnosticWriter = diagnosticWriter;
        }

        public DiagnosticWriter DiagnosticWriter { get; }
    }

    public partial class DiagnosticWriter
    {
        public DiagnosticWriter(ErrorLogger errorLogger) { this.ErrorLogger = errorLogger; }

        public ErrorLogger ErrorLogger { get; }
    }

    public partial class ErrorLogger
    {
        public ErrorLogger(System.Threading.SynchronizationContext context) { this.Context = context; }

        public System.Threading.SynchronizationContext Context { get; }
    }
}

namespace torneTec.BusNavigator.BusNavigatorScriptEngine.ReplayScriptEngine
{
    using torneTec.BusNavigator.BusNavigatorScriptEngine.Interfaces;
    using torneTec.BusNavigator.Internal;

    public partial class DsBusNavigatorScriptEngine : RecordingScriptEngine
    {
        public IBusNavigatorScriptEngineSettings Settings { get; private set; }

        public void InitScriptEngine(IBusNavigatorScriptEngineSettings settings, IMultiPlatformHelper platformHelper)
        {
            this.Settings = settings;
        }
    }
}
