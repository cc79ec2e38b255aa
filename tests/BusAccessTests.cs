using System;
using System.Linq;
using BusNavigatorConfigurationAdapter.Tests;
using Tests.BusModel;
using torneTec.BusNavigator.Data.Model.Features.Interfaces;
using torneTec.BusNavigator.Data.Model.UserObjects.Interfaces;
using torneTec.BusNavigator.Accessor;
using Xunit;

namespace Tests
{
    [Collection("Host")]
    public class BusAccessTests
    {
        // A reference to a signal (under message, matrix and configuration) is written as a
        // path from the root and resolves back to the same object.
        [Fact]
        public void SerialisedSignalReferenceResolvesToTheSameSignal()
        {
            using (var m = new Model())
            {
                string reference = m.Manager.GetSerializationInfo(m.Signal);

                Assert.StartsWith("<Accessor Version=\"5\"", reference);
                Assert.Contains("Type=\"Path\"", reference);
                Assert.Same(m.Signal, m.Manager.GetItem(reference));
                Assert.Same(m.Message, m.Manager.GetItem(m.Manager.GetSerializationInfo(m.Message)));
            }
        }

        [Theory]
        [InlineData("not xml")]
        [InlineData("<Accessor Version=\"5\" Identifier=\"a/b\" Type=\"Nonsense\" />")]
        [InlineData("<Accessor Version=\"5\" Identifier=\"BusNavigator/NoSuchChild\" Type=\"Path\" />")]
        public void MalformedOrUnknownReferenceResolvesToNull(string reference)
        {
            using (var m = new Model())
            {
                Assert.Null(m.Manager.GetItem(reference));
            }
        }

        // Below an object with a unique identifier the reference is that identifier plus a nested
        // path; the Type the writer puts in the string must be the one the reader parses.
        [Fact]
        public void ReferenceBelowAUniquelyIdentifiedObjectResolves()
        {
            using (var m = new Model())
            {
                Guid identifier = m.Identifiers.AdviseUniqueObjectIdentifier(m.Matrix);

                string reference = m.Manager.GetSerializationInfo(m.Signal);

                Assert.StartsWith($"<Accessor Version=\"5\" Identifier=\"{identifier}\" Type=\"Global\"><Accessor", reference);
                Assert.Same(m.Signal, m.Manager.GetItem(reference));
                Assert.Same(m.Matrix, m.Manager.GetItem($"<Accessor Version=\"3\" Identifier=\"{identifier}\" Type=\"Global\" />"));
                Assert.Null(m.Manager.GetAccessor("not xml"));
            }
        }

        [Fact]
        public void NodeParentChildrenAndKeyFollowTheGenerators()
        {
            using (var m = new Model())
            {
                IBnNode signal = m.Manager.GetNode(m.Signal);
                IBnNode signals = signal.Parent;

                Assert.Equal("Sig1", signal.Key);
                Assert.Same(m.Message.PhysicalSignals, signals.Object);
                Assert.Same(m.Message, signals.Parent.Object);
                Assert.Equal(new object[] { m.Message.SubPDUs, m.Message.PhysicalSignals }, m.Manager.GetNode(m.Message).Children.Select(n => n.Object));
                Assert.Equal("(291, Msg1, None)", m.Manager.GetNode(m.Message).Key);
                Assert.Equal("7", m.Manager.GetNode(m.Matrix).Key);
                Assert.Same(m.Registry.Root.Configurations, m.Manager.GetNode(m.Config).Parent.Object);
            }
        }

        // A filter's parent is looked up among the owner's children by the filters collection's
        // type; a logging's by the loggings collection's type.
        [Fact]
        public void FilterAndLoggingFindTheirCollections()
        {
            using (var m = new Model())
            {
                var filter = new Filter { Name = "F1", Parent = m.Controller };
                ((Filters)m.Controller.Filters).Items.Add(filter);
                var logging = new Logging { Name = "L1", Parent = filter };
                ((Loggings)filter.Loggings).Items.Add(logging);

                Assert.Same(m.Controller.Filters, m.Manager.GetNode(filter).Parent.Object);
                Assert.Same(filter.Loggings, m.Manager.GetNode(logging).Parent.Object);
                Assert.Same(logging, m.Manager.GetItem(m.Manager.GetSerializationInfo(logging)));
            }
        }

        [Fact]
        public void ColumnsGiveShortNameIdentifierAndCanFormatOfACanMessage()
        {
            using (var m = new Model())
            {
                Assert.Equal("Msg1", m.Manager.GetPropertyGetter(Property.ShortName)(m.Message));
                Assert.Equal(0x123, m.Manager.GetPropertyGetter(Property.Identifier)(m.Message));
                Assert.Equal("0x{0:X3}", m.Manager.GetPropertyGetter(Property.CanMessageFormat)(m.Message));
                m.Message.MessageFormat = torneTec.BusNavigator.Data.Model.Bus.Enums.MessageFormat.CAN29;
                Assert.Equal("0x{0:X8}", m.Manager.GetPropertyGetter(Property.CanMessageFormat)(m.Message));
                Assert.Equal("Body [body.dbc]", m.Manager.GetPropertyGetter(Property.ShortName)(m.Matrix));
                // The host's monitoring and logging options have no name of their own: empty, so a sorted column still works.
                Assert.Equal(string.Empty, m.Manager.GetPropertyGetter(Property.ShortName)(HostObject.Of<IHostMonitoringOptions>()));
                Assert.Equal(string.Empty, m.Manager.GetPropertyGetter(Property.ShortName)(HostObject.Of<IHostLoggingOptions>()));
            }
        }

        // An accessor searches again on every read, so it follows a replacement under the same key.
        [Fact]
        public void AccessorReadsTheReplacementUnderTheSameKey()
        {
            using (var m = new Model())
            {
                IItemAccessor accessor = m.Manager.GetAccessor(m.Signal);
                Assert.Same(m.Signal, accessor.Item);
                Assert.Same(accessor, m.Manager.GetAccessor(m.Signal));

                ((Signals)m.Message.PhysicalSignals).Items.Remove(m.Signal);
                Assert.Null(accessor.Item);
                Signal replacement = m.AddSignal(new Signal { Name = "Sig1" });

                Assert.Same(replacement, accessor.Item);
            }
        }
    }
}
