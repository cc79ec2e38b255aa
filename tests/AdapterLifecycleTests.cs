using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using torneTec.BusNavigator.BusConfigurationManager.Interfaces.FlexRayVariableDescriptionInfoService;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorCommonTypes.Services.MonitorService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.InternalConfigurationService;
using torneTec.BusNavigator.Internal.Options;
using torneTec.BusNavigator.Services.ConfigurationService;
using torneTec.BusNavigator.Services.ErrorService;
using torneTec.BusNavigator.Services.GlobalSettingsService;
using torneTec.Common.FrameComponent;
using torneTec.Common.Help;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
using torneTec.ControlDesk.VariablesManagementInterfaces;
using torneTec.ControlDeskSequenceController;
using torneTec.ControlDeskSequenceController.Enums;
using Xunit;
using HostServices = torneTec.Common.ServiceProvider.ServiceProvider;

namespace BusNavigatorConfigurationAdapter.Tests
{
    /// <summary>
    /// J1: the host starts the adapter through AdaptersManager and shuts it down again.
    /// </summary>
    [Collection("Host")]
    public class AdapterLifecycleTests
    {
        [Fact]
        public void InitializeRegistersTheServicesAndDeInitializeAfterCompletionReturnsCleanly()
        {
            var registered = Registry();
            var before = new HashSet<Type>(registered.Keys);
            var manager = new AdaptersManager();
            var host = new HostServices();
            host.AddService(typeof(IHelpDesk), new HostFake<IHelpDesk>().Instance);
            host.AddService(typeof(IApplication), HostObject.Of<IApplication>(new { Name = "Tool", Version = "2.1" }));
            host.AddService(typeof(IVariablesManagement), new HostFake<IVariablesManagement>().Instance);
            var controller = new SequenceController();
            host.AddService(typeof(ISequenceController), controller);
            try
            {
                manager.Initialize(new HostFake<IBusNavigatorOptionsUpdater>().Instance);

                Assert.NotNull(BusNavigatorServiceProvider.GetService<IErrorMessageService>());
                Assert.NotNull(BusNavigatorServiceProvider.GetService<IConfigurationService>());
                Assert.NotNull(BusNavigatorServiceProvider.GetService<IInternalConfigurationService>());
                Assert.NotNull(BusNavigatorServiceProvider.GetService<ILoggerMonitorReplayService>());
                Assert.NotNull(BusNavigatorServiceProvider.GetService<IFlexRayVariableDescriptionInfoService>());
                Assert.NotNull(BusNavigatorServiceProvider.GetService<IGlobalSettingsService>());

                // null stands for the navigator root: the facade is the automation root itself.
                Assert.NotNull(manager.BusNavigator);
                Assert.Same(manager.BusNavigator, manager.CreateAutomationFacade(null));

                controller.RaiseStep(SequenceTypes.LoadProject, "PreLoadProject", new CSCContext());
                Assert.NotNull(Adapter.Instance.Project);

                manager.InitializationCompleted();
                manager.DeInitialize();

                Assert.Null(Adapter.Instance.Project);
            }
            finally
            {
                host.RemoveService(typeof(IHelpDesk));
                host.RemoveService(typeof(IApplication));
                host.RemoveService(typeof(IVariablesManagement));
                host.RemoveService(typeof(ISequenceController));
                lock (registered)
                {
                    foreach (var type in registered.Keys.Where(t => !before.Contains(t)).ToList())
                    {
                        registered.Remove(type);
                    }
                }
            }
        }

        private static Dictionary<Type, object> Registry()
        {
            var field = typeof(BusNavigatorServiceProvider).GetField("services", BindingFlags.NonPublic | BindingFlags.Static);
            return (Dictionary<Type, object>)field.GetValue(null);
        }
    }
}
