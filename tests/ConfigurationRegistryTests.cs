/*
 * Exercises a Model fixture's configuration registry and its unique identifier service. Each test
 * builds its own Model and disposes it at the end, so each test starts from the fixture's single
 * configuration. The first test adds a second configuration, then checks events, lookup, position
 * and removal. The second test advises and unadvises identifiers on two matrices under the same
 * controller.
 */
using System;
using System.Collections.Generic;
using Tests.BusModel;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using Xunit;

namespace BusNavigatorConfigurationAdapter.Tests
{
    /// <summary>The configuration registry and the unique object identifiers that Adapter.Init creates.</summary>
    [Collection("Host")]
    public class ConfigurationRegistryTests
    {
        [Fact]
        public void AddedConfigurationIsFoundAndAnnouncedUntilRemoved()
        {
            using (var m = new Model())
            {
                // The handlers keep the configuration each event carried, so Assert.Same can prove
                // the exact instance was announced.
                IBusConfiguration added = null, removed = null;
                m.Registry.Root.Configurations.ConfigurationAdded += (s, e) => added = e.Configuration;
                m.Registry.Root.Configurations.ConfigurationRemoved += (s, e) => removed = e.Configuration;
                var configuration = new Configuration { ID = "Cfg2" };

                Assert.True(m.Registry.AddBusConfiguration(configuration));

                Assert.Same(configuration, added);
                Assert.Same(configuration, m.Registry.GetBusConfigWrapperByBusConfiguration(configuration));
                // A Configuration that was never added yields null from the lookup.
                Assert.Null(m.Registry.GetBusConfigWrapperByBusConfiguration(new Configuration()));
                // Count 2 is the fixture's own configuration at index 0 plus the added one, which
                // Item(1) returns.
                Assert.Equal(2, m.Registry.Root.Configurations.Count);
                Assert.Same(configuration, m.Registry.Root.Configurations.Item(1));

                Assert.True(m.Registry.RemoveBusConfiguration(configuration));

                Assert.Same(configuration, removed);
                // After removal the lookup no longer finds the configuration, and only the
                // fixture's m.Config remains in the collection.
                Assert.Null(m.Registry.GetBusConfigWrapperByBusConfiguration(configuration));
                Assert.Same(m.Config, Assert.Single(m.Registry.Root.Configurations));
            }
        }

        [Fact]
        public void UniqueIdentifiersDifferPerObjectStayForOneAndAreClearedOnlyByTheirOwnId()
        {
            using (var m = new Model())
            {
                // Collects every object the unadvise event reports, so the test can prove that a
                // wrong id raises nothing.
                var unadvised = new List<IBnUniqueIdentifier>();
                m.Identifiers.UniqueObjectIdentifierUnadvised += (s, e) => unadvised.Add(e.AffectedObject);
                // A second matrix added to the controller's matrix collection gives a distinct
                // object to compare identifiers against.
                var other = new Matrix { Name = "Chassis", Parent = m.Controller };
                ((Matrices)m.Controller.CommunicationMatrices).Items.Add(other);

                Guid a = m.Identifiers.AdviseUniqueObjectIdentifier(m.Matrix);

                // Different objects get different Guids, while advising the same matrix again
                // returns the same Guid a and stores its string form on the matrix.
                Assert.NotEqual(a, m.Identifiers.AdviseUniqueObjectIdentifier(other));
                Assert.Equal(a, m.Identifiers.AdviseUniqueObjectIdentifier(m.Matrix));
                Assert.Equal(a.ToString(), m.Matrix.UniqueObjectIdentifier);
                // Unadvising with a random Guid that is not the matrix's own id leaves the
                // identifier in place and raises no event.
                m.Identifiers.UnadviseUniqueObjectIdentifier(m.Matrix, Guid.NewGuid());
                Assert.Empty(unadvised);
                Assert.Equal(a.ToString(), m.Matrix.UniqueObjectIdentifier);
                // Only the matching id a clears the identifier to null, and it raises the event
                // exactly once for that matrix.
                m.Identifiers.UnadviseUniqueObjectIdentifier(m.Matrix, a);
                Assert.Same(m.Matrix, Assert.Single(unadvised));
                Assert.Null(m.Matrix.UniqueObjectIdentifier);
            }
        }
    }
}
