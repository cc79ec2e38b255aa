/*
 * Tests the two automation-side views of bus configurations. BnBusNavigatorControl keeps an
 * indexed list of the configurations added to it and passes them on to a host control held in a
 * private field. AutomationBridgeBusNavigator exposes a Configurations collection that reads the
 * internal configuration registry. Both classes are in the Host collection, so xUnit never runs
 * them in parallel with the other tests that use the static service provider.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Interfaces;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.InternalConfigurationService;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Systems;
using torneTec.BusNavigator.Internal;
using Xunit;
using BusModel = Tests.BusModel;
using HostControl = torneTec.BusNavigator.BusNavigatorControl.BusNavigatorControl;

namespace BusNavigatorConfigurationAdapter.Tests
{
    [Collection("Host")]
    public class AutomationBridgeTests
    {
        /// <summary>
        /// Reads the control's private busNavigatorControl field by reflection, so the test can see
        /// what reached the host control.
        /// </summary>
        private static HostControl Inner(object control) =>
            (HostControl)control.GetType().GetField("busNavigatorControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);

        [Fact]
        public void ControlCountsAddedConfigurationsInOrderAndHandsThemToTheHostControl()
        {
            var control = new BnBusNavigatorControl();
            HostControl host = Inner(control);
            var callback = HostObject.Of<IBnBusNavigatorControlEvents>();
            var first = HostObject.Of<IBnBusConfiguration>();
            var second = HostObject.Of<IBnBusConfiguration>();

            // Both configurations are added with the same callback object.
            control.AddBusConfiguration(callback, first);
            control.AddBusConfiguration(callback, second);
            // Indices start at 0 and follow the order of adding.
            Assert.Equal(2, control.AutomationGetNumberOfConfigurations());
            Assert.Same(first, control.AutomationGetConfiguration(0));
            Assert.Same(second, control.AutomationGetConfiguration(1));

            // Removing the first configuration moves the second to index 0.
            control.RemoveBusConfiguration(first);
            Assert.Equal(1, control.AutomationGetNumberOfConfigurations());
            Assert.Same(second, control.AutomationGetConfiguration(0));
            // The host control holds callback-to-configuration pairs; after the removal only the
            // pair for the second one remains.
            var shown = Assert.Single(host.Configurations);
            Assert.Same(callback, shown.Key);
            Assert.Same(second, shown.Value);
        }

        [Fact]
        public void AutomationRootSeesTheConfigurationsOfTheInternalRegistry()
        {
            // Model starts the host and registers its own Cfg1 with IConfigurationService. The
            // root's count of 2 shows it reads only IInternalConfigurationService, where the two
            // wrappers go.
            using (new BusModel.Model())
            {
                var registry = BusNavigatorServiceProvider.GetService<IInternalConfigurationService>();
                var first = new UltimateBusManagerWrapper(HostObject.Of<IInternalPlatform>());
                var second = new UltimateBusManagerWrapper(HostObject.Of<IInternalPlatform>());
                registry.AddBusConfiguration(first);
                registry.AddBusConfiguration(second);

                var root = new AutomationBridgeBusNavigator();
                // The collection is fetched once and read again after the removal, so it follows
                // the registry rather than holding a copy.
                var configurations = root.Configurations;
                Assert.Equal(2, configurations.Count);
                Assert.Same(second.BusConfiguration, configurations.Item(1));
                var seen = new List<object>();
                // Walks the non-generic enumerator by hand; items come in the order they were
                // added.
                for (IEnumerator e = configurations.GetEnumerator(); e.MoveNext();)
                {
                    seen.Add(e.Current);
                }

                Assert.Equal(new object[] { first.BusConfiguration, second.BusConfiguration }, seen);

                registry.RemoveBusConfiguration(first);
                Assert.Equal(1, configurations.Count);
                Assert.Same(second.BusConfiguration, configurations.Item(0));
            }
        }
    }
}
