using System;
using torneTec.BusNavigator.BusNavigatorCommonTypes;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.Services.InternalConfigurationService;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Services.ConfigurationService;
using torneTec.BusNavigator.Services.UniqueObjectIdentifierService;
using Xunit;

namespace BusNavigatorConfigurationAdapter.Tests
{
    [Collection("Host")]
    public class ConfigurationRegistryTests : IDisposable
    {
        public void Dispose()
        {
            new BusNavigatorServiceProvider().TryRemoveService(typeof(IConfigurationService));
            new BusNavigatorServiceProvider().TryRemoveService(typeof(IUniqueObjectIdentifierService));
        }

        [Fact]
        public void AddedConfigurationIsFoundAndAnnouncedUntilRemoved()
        {
            new BusNavigatorServiceProvider().TryRemoveService(typeof(IConfigurationService));
            new ConfigurationService();
            IConfigurationService registry = BusNavigatorServiceProvider.GetService<IConfigurationService>();
            IBusConfiguration added = null, removed = null;
            registry.Root.Configurations.ConfigurationAdded += (s, e) => added = e.Configuration;
            registry.Root.Configurations.ConfigurationRemoved += (s, e) => removed = e.Configuration;
            var configuration = HostObject.Of<IBusConfiguration>();

            Assert.True(registry.AddBusConfiguration(configuration));

            Assert.Same(configuration, added);
            Assert.Same(configuration, registry.GetBusConfigWrapperByBusConfiguration(configuration));
            Assert.Null(registry.GetBusConfigWrapperByBusConfiguration(HostObject.Of<IBusConfiguration>()));
            Assert.Equal(1, registry.Root.Configurations.Count);
            Assert.Same(configuration, registry.Root.Configurations.Item(0));

            Assert.True(registry.RemoveBusConfiguration(configuration));

            Assert.Same(configuration, removed);
            Assert.Null(registry.GetBusConfigWrapperByBusConfiguration(configuration));
            Assert.Equal(0, registry.Root.Configurations.Count);
        }

        [Fact]
        public void UniqueIdentifiersDifferPerObjectStayForOneAndAreClearedOnlyByTheirOwnId()
        {
            new BusNavigatorServiceProvider().TryRemoveService(typeof(IUniqueObjectIdentifierService));
            new UniqueObjectIdentifierService();
            var service = BusNavigatorServiceProvider.GetService<IUniqueObjectIdentifierService>();
            var unadvised = new System.Collections.Generic.List<IBnUniqueIdentifier>();
            service.UniqueObjectIdentifierUnadvised += (s, e) => unadvised.Add(e.AffectedObject);
            var first = HostObject.Of<IBnUniqueIdentifier>();

            Guid a = service.AdviseUniqueObjectIdentifier(first);

            Assert.NotEqual(a, service.AdviseUniqueObjectIdentifier(HostObject.Of<IBnUniqueIdentifier>()));
            Assert.Equal(a, service.AdviseUniqueObjectIdentifier(first));
            Assert.Equal(a.ToString(), first.UniqueObjectIdentifier);
            service.UnadviseUniqueObjectIdentifier(first, Guid.NewGuid());
            Assert.Empty(unadvised);
            Assert.Equal(a.ToString(), first.UniqueObjectIdentifier);
            service.UnadviseUniqueObjectIdentifier(first, a);
            Assert.Same(first, Assert.Single(unadvised));
            Assert.Null(first.UniqueObjectIdentifier);
        }
    }
}
