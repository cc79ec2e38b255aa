/*
 * Checks how monitoring sessions drive variables on device "Dev" through the adapter: time-stamp
 * switch writes by the time synchronization provider, and enable-counter increments and decrements
 * by MonitoringVariableHelper. Each test declares variables in its own AdapterHost and watches
 * them, so every value written lands in the shared writes list as a "path=value" string in write
 * order. Sessions are built from small local IMonitoringConfigurationProvider implementations that
 * carry one monitoring group with a time-stamp path and controller entries. Assertions compare
 * that list and the host's message handler with the expected effects.
 */
using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Access;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.MonitorService.Validators;
using torneTec.BusNavigator.Business.Enums;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.BusConfigurationManager.Helper;
using torneTec.BusNavigator.Data.Model.Bus.Enums;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.Internal;
using torneTec.BusNavigator.Services.ErrorService;
using torneTec.Common.MessageHandler;
using BusNavigatorConfigurationAdapter.Tests;
using Xunit;

namespace Tests
{
    /// <summary>Time synchronisation, enable counters and user-object routing of monitor/logger/replay sessions.</summary>
    [Collection("Host")]
    public class MonitorSessionTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance per test, so each test gets its own host, which
        /// Dispose releases afterwards.
        /// </summary>
        private readonly AdapterHost host = new AdapterHost();
        /// <summary>
        /// Filled only by the watchers added in Declare, in the order the value changes arrive.
        /// </summary>
        private readonly List<string> writes = new List<string>();

        private RecordingMessageHandler handler => host.Messages;

        /// <summary>
        /// Resolved from the global service provider on every use rather than stored.
        /// </summary>
        private IValueAccess values => BusNavigatorServiceProvider.GetService<IValueAccess>();

        public void Dispose() => host.Dispose();

        /// <summary>The host's variables of device "Dev", each watched through the adapter's value access.</summary>
        private void Declare(params (string Name, int Value)[] variables)
        {
            foreach (var (name, value) in variables)
            {
                host.Variables.AddVariable("Dev", name, value);
                // The watcher's path is "Dev()://" plus the name, the same form the sessions use,
                // so writing 1 to "Ts" is recorded as "Dev()://Ts=1"; the tests' expectations show
                // that the declared initial values themselves are not recorded.
                values.AddVariableWatcher(HostObject.Of<IValueChangedReceiver>(new { OnValueChanged = (Action<object, string>)((v, path) => writes.Add($"{path}={v}")) }), "Dev()://" + name);
            }
        }

        [Fact]
        public void TimeStampSwitchIsWrittenOnFirstAdviseAndResetOnLastUnadvise()
        {
            var sync = Adapter.Instance.TimeSynchronizationProvider;
            // Set before any advise, because the first test expects the switch to be written under
            // this setting.
            host.Manager.EnableTimeSyncMonitoring = true;
            Declare(("Ts", 0));
            // Both sessions name the same time-stamp path, so the provider has to track how many
            // sessions still use it.
            var first = new Session("Dev()://Ts");
            var second = new Session("Dev()://Ts");

            sync.AdviseTimeSynchronization(first);
            sync.AdviseTimeSynchronization(second);
            sync.UnadviseTimeSynchronization(first);
            // Only the first advise writes 1; the second advise and the first unadvise write
            // nothing while one session is still advised.
            Assert.Equal(new[] { "Dev()://Ts=1" }, writes);

            sync.UnadviseTimeSynchronization(second);
            // Unadvising a session that is no longer advised must not write again, so the list
            // ends with exactly one "=0".
            sync.UnadviseTimeSynchronization(second);
            Assert.Equal(new[] { "Dev()://Ts=1", "Dev()://Ts=0" }, writes);
        }

        [Fact]
        public void EnableCountersCountUpAndNeverBelowZero()
        {
            // No time-stamp path; only the two controllers with Enable true are counted, and "Off"
            // must stay untouched.
            var session = new Session(null, ("Dev()://En1", true), ("Dev()://Off", false), ("Dev()://En2", true));
            Declare(("En1", 2), ("Off", 0), ("En2", 0));

            // Each enabled counter goes up by one from its current value (En1 2→3, En2 0→1), and
            // true is returned because every counter could be read.
            Assert.True(MonitoringVariableHelper.IncrementEnableVariables(session));
            Assert.Equal(new[] { "Dev()://En1=3", "Dev()://En2=1" }, writes);

            // En2 is written back to 0 directly, and the list is cleared so that only the
            // decrement's writes are checked.
            values.WriteValue(0, "Dev()://En2");
            writes.Clear();
            // En1 drops from 3 to 2, while En2 is already 0 and gets no write at all, so a counter
            // is never pushed below zero.
            MonitoringVariableHelper.DecrementEnableVariables(session);
            Assert.Equal(new[] { "Dev()://En1=2" }, writes);
        }

        [Fact]
        public void UnreadableEnableCounterIsReportedAndTheOthersStillCount()
        {
            // "Missing" is never declared, so reading this counter fails while "En" exists.
            var session = new Session(null, ("Dev()://Missing", true), ("Dev()://En", true));
            Declare(("En", 0));

            // The failed read makes the result false, but the remaining counter is still
            // incremented (0→1).
            Assert.False(MonitoringVariableHelper.IncrementEnableVariables(session));

            Assert.Equal(new[] { "Dev()://En=1" }, writes);
            // Exactly one FunctionFailed message is submitted, its parameters name the missing
            // path, and that same instance is the one message displayed.
            var message = Assert.Single(handler.Submitted);
            Assert.Equal((int)CommonError.FunctionFailed, message.MessageCode);
            Assert.Contains("Dev()://Missing", string.Join(" ", message.Parameters));
            Assert.Same(message, Assert.Single(handler.Displayed));
        }

        /// <summary>
        /// Session sets only EnableIt and ControllerEnablePath, so ControllerId stays 0.
        /// </summary>
        private class ControllerInfo : IMonitoringControllerInfo
        {
            public bool EnableIt { get; set; }
            public string ControllerEnablePath { get; set; }
            public int ControllerId { get; set; }
        }

        /// <summary>
        /// Session fills only TimeStampEnablePath and ControllerInfos, and the other members keep
        /// their defaults.
        /// </summary>
        private class Group : IMonitoringConfig
        {
            public string TimeStampEnablePath { get; set; }
            public IEnumerable<IMonitoringControllerInfo> ControllerInfos { get; set; }
            public string IdDescriptor { get; set; }
            public string ServiceDescriptor { get; set; }
            public IEnumerable<string> PayloadDescriptors { get; set; }
            public string TimeStampDescriptor { get; set; }
            public int TaskId { get; set; }
        }

        private class Config : IMonitoringConfiguration
        {
            public IList<IBnMonitoringInfo> MonitoringBlockInfos { get; } = new List<IBnMonitoringInfo>();
            public IList<IBnMonitoringInfo> MonitoringPassInfos { get; } = new List<IBnMonitoringInfo>();
            public IEnumerable<IMonitoringConfig> MonitoringConfigs { get; set; }
            public int UpdateRate { get; set; }
        }

        /// <summary>
        /// Wraps one Config holding one Group; GetBusObject throws NotSupportedException, so any
        /// call to it during these tests would fail the test.
        /// </summary>
        private class Session : IMonitoringConfigurationProvider
        {
            torneTec.BusNavigator.Data.Model.Base.Interfaces.IBnObject IMonitoringConfigurationProvider.GetBusObject() { throw new System.NotSupportedException(); }
            public Session(string timeStampPath, params (string Path, bool Enable)[] controllers)
            {
                var infos = new List<IMonitoringControllerInfo>();
                foreach (var c in controllers)
                {
                    infos.Add(new ControllerInfo { ControllerEnablePath = c.Path, EnableIt = c.Enable });
                }
                // The controller list is shared by the single group, and a null time-stamp path is
                // passed through unchanged.
                MonitoringConfig = new Config { MonitoringConfigs = new[] { new Group { TimeStampEnablePath = timeStampPath, ControllerInfos = infos } } };
            }

            public IMonitoringConfiguration MonitoringConfig { get; }
            torneTec.BusNavigator.Data.Model.Bus.Enums.BusType IMonitoringConfigurationProvider.BusType => default;
            System.Func<(string, string)> IMonitoringConfigurationProvider.DataSourceInfo { get; set; }
        }
    }
}
