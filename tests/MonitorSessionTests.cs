using System;
using System.Collections.Generic;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.ErrorMessageService;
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
using torneTec.Common.Help;
using torneTec.Common.MessageHandler;
using BusNavigatorConfigurationAdapter.Tests;
using Xunit;

namespace Tests
{
    /// <summary>Time synchronisation, enable counters and user-object routing of monitor/logger/replay sessions (J15).</summary>
    [Collection("Host")]
    public class MonitorSessionTests : IDisposable
    {
        private readonly Values values = new Values();
        private readonly RecordingMessageHandler handler = (RecordingMessageHandler)MessageHandlerFactory.CreateMessageHandler(71, 510, "Bus Navigator");
        private readonly BusNavigatorServiceProvider provider = new BusNavigatorServiceProvider();

        public MonitorSessionTests()
        {
            provider.TryRemoveService(typeof(IValueAccess));
            provider.TryRemoveService(typeof(IErrorMessageService));
            provider.TryAddService(values, typeof(IValueAccess));
            // The adapter's own error service, created as Adapter.Init does.
            new ErrorMessageService(handler, new HelpDesk(), () => false);
        }

        public void Dispose()
        {
            provider.TryRemoveService(typeof(IValueAccess));
            provider.TryRemoveService(typeof(IErrorMessageService));
        }

        [Fact]
        public void TimeStampSwitchIsWrittenOnFirstAdviseAndResetOnLastUnadvise()
        {
            var sync = new TimeSynchronizationProvider { EnableTimeSyncMonitoring = true };
            var first = new Session("Dev()://Ts");
            var second = new Session("Dev()://Ts");

            sync.AdviseTimeSynchronization(first);
            sync.AdviseTimeSynchronization(second);
            sync.UnadviseTimeSynchronization(first);
            Assert.Equal(new[] { "Dev()://Ts=1" }, values.Writes);

            sync.UnadviseTimeSynchronization(second);
            sync.UnadviseTimeSynchronization(second);
            Assert.Equal(new[] { "Dev()://Ts=1", "Dev()://Ts=0" }, values.Writes);
        }

        [Fact]
        public void EnableCountersCountUpAndNeverBelowZero()
        {
            var session = new Session(null, ("Dev()://En1", true), ("Dev()://Off", false), ("Dev()://En2", true));
            values.Stored["Dev()://En1"] = 2;
            values.Stored["Dev()://En2"] = 0;

            Assert.True(MonitoringVariableHelper.IncrementEnableVariables(session));
            Assert.Equal(new[] { "Dev()://En1=3", "Dev()://En2=1" }, values.Writes);

            values.Writes.Clear();
            values.Stored["Dev()://En2"] = 0;
            MonitoringVariableHelper.DecrementEnableVariables(session);
            Assert.Equal(new[] { "Dev()://En1=2" }, values.Writes);
        }

        [Fact]
        public void UnreadableEnableCounterIsReportedAndTheOthersStillCount()
        {
            var session = new Session(null, ("Dev()://Missing", true), ("Dev()://En", true));
            values.Stored["Dev()://En"] = 0;

            Assert.False(MonitoringVariableHelper.IncrementEnableVariables(session));

            Assert.Equal(new[] { "Dev()://En=1" }, values.Writes);
            var message = Assert.Single(handler.Submitted);
            Assert.Equal((int)CommonError.FunctionFailed, message.MessageCode);
            Assert.Contains("Dev()://Missing", string.Join(" ", message.Parameters));
            Assert.Same(message, Assert.Single(handler.Displayed));
        }

        private class Values : IValueAccess
        {
            public Dictionary<string, object> Stored { get; } = new Dictionary<string, object>();
            public List<string> Writes { get; } = new List<string>();
            public bool ReadValue(out object value, string path) => Stored.TryGetValue(path, out value);
            public bool WriteValue(object value, string path) { Writes.Add($"{path}={value}"); Stored[path] = value; return true; }
            public void AddVariableWatcher(IValueChangedReceiver receiver, string path) => throw new NotSupportedException();
            public void RemoveVariableWatcher(IValueChangedReceiver receiver, string path) => throw new NotSupportedException();
        }

        private class ControllerInfo : IMonitoringControllerInfo
        {
            public bool EnableIt { get; set; }
            public string ControllerEnablePath { get; set; }
            public int ControllerId { get; set; }
        }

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
                MonitoringConfig = new Config { MonitoringConfigs = new[] { new Group { TimeStampEnablePath = timeStampPath, ControllerInfos = infos } } };
            }

            public IMonitoringConfiguration MonitoringConfig { get; }
            torneTec.BusNavigator.Data.Model.Bus.Enums.BusType IMonitoringConfigurationProvider.BusType => default;
            System.Func<(string, string)> IMonitoringConfigurationProvider.DataSourceInfo { get; set; }
        }
    }
}
