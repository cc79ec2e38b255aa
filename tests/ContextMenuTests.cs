/*
 * Defines minimal automation objects for each kind of navigator node and tests the context menus
 * that ContextMenuProvider builds for them. Each stub exposes only the properties the menu logic
 * reads, such as Parent, SystemType, BusType, DataBaseType and MessageType, and returns defaults
 * for everything else. Tests find a menu item by its exact text, click it and check the effect.
 * The effect is checked either on the layout generator's recorded locate requests or on the
 * monitor's highlight counter. A final test checks that retargeting a menu's Tag rebuilds it
 * without duplicating items.
 */
using System.Linq;
using System.Windows.Forms;
using torneTec.BusNavigator;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorConfigurationAdapter.ContextMenu;
using torneTec.BusNavigator.Data.Model.Base.Interfaces;
using Xunit;
using AutomationBusType = torneTec.BusNavigator.Automation.BusType;
using DataBaseType = torneTec.BusNavigator.Automation.DataBaseType;
using LayoutGenerator = torneTec.BusNavigator.BusNavigatorLayoutGenerator.BusNavigatorLayoutGenerator;
using SystemType = torneTec.BusNavigator.Internal.SystemType;

namespace Tests
{
    // Automation objects of the navigator tree as the host hands them to the context menu provider.
    public class AutoObject : IBnObject
    {
        /// <summary>
        /// Parent is settable so tests can hang a message or matrix under a configuration or
        /// hardware node; the menus below change with that parent's SystemType or BusType.
        /// </summary>
        public object Parent { get; set; }
    }

    public class AutoConfiguration : AutoObject, IBnBusConfiguration
    {
        /// <summary>
        /// Explicit interface members that the tests never set return default, keeping each stub to
        /// the properties that steer the menu.
        /// </summary>
        string IBnBusConfiguration.PlatformName => default;
        public SystemType SystemType { get; set; }
    }

    public class AutoHardware : AutoObject, IBnHardware
    {
        public AutomationBusType BusType { get; set; }
    }

    public class AutoMatrix : AutoObject, IBnCommunicationMatrix
    {
        string IBnCommunicationMatrix.Name => default;
        public DataBaseType DataBaseType { get; set; }
    }

    public class AutoMessage : AutoObject, IBnMessage
    {
        IBnPhysicalSignalCollection IBnMessage.PhysicalSignals => default;
        int IBnMessage.ID { get => default; set { } }
        int IBnMessage.Length { get => default; set { } }
        string IBnMessage.Name => default;
        public BusMessageType MessageType { get; set; }
    }

    public class AutoGateway : AutoObject, IBnGateway
    {
    }

    public class AutoMonitor : AutoObject, IBnMonitor, IMonitorInternal
    {
        /// <summary>
        /// Counts calls to HighlightMonitoringView, so a test can assert that a menu click reached
        /// it exactly once.
        /// </summary>
        public int Highlighted;
        public void HighlightMonitoringView() => Highlighted++;
        /// <summary>
        /// The internal monitor events have empty accessors, so subscribing or unsubscribing does
        /// nothing on this stub.
        /// </summary>
        event System.EventHandler IMonitorInternal.MonitorNameChanged { add { } remove { } }
        event System.EventHandler IMonitorInternal.HostMonitoringOptionsChanged { add { } remove { } }
    }

    public class ContextMenuTests
    {
        /// <summary>
        /// Returns the one top-level item whose text matches exactly, or null when there is none;
        /// SingleOrDefault throws if two items share the text.
        /// </summary>
        private static ToolStripItem Item(ContextMenuStrip menu, string text) =>
            menu.Items.Cast<ToolStripItem>().SingleOrDefault(i => i.Text == text);

        [Fact]
        public void CanMessageMenuLocatesGeneratedLayouts()
        {
            // A message with the default MessageType under an Unknown configuration is expected to
            // get an enabled locate item.
            var message = new AutoMessage { Parent = new AutoConfiguration { SystemType = SystemType.Unknown } };

            ToolStripItem locate = Item(new ContextMenuProvider().GetContextMenu(message, null), "Locate Generated Layouts");
            locate.PerformClick();

            Assert.True(locate.Enabled);
            // LocateRequests is read through the type, so it is static and may hold entries from
            // earlier tests; Last picks this click's request, which must be this exact message
            // object.
            Assert.Same(message, LayoutGenerator.LocateRequests.Last());
        }

        [Fact]
        public void NativeMessageItemIsDisabledAndProductionConfigurationHasNone()
        {
            var configuration = new AutoConfiguration { SystemType = SystemType.Unknown };
            // A Native message under an Unknown configuration still gets the item, but it is
            // disabled.
            var native = new AutoMessage { Parent = configuration, MessageType = BusMessageType.Native };
            Assert.False(Item(new ContextMenuProvider().GetContextMenu(native, null), "Locate Generated Layouts").Enabled);

            // Switching the same configuration to PRODDSK removes the item entirely rather than
            // disabling it.
            configuration.SystemType = SystemType.PRODDSK;
            Assert.Null(Item(new ContextMenuProvider().GetContextMenu(native, null), "Locate Generated Layouts"));
        }

        [Fact]
        public void MonitorMenuHighlightsTheMonitor()
        {
            var monitor = new AutoMonitor();

            Item(new ContextMenuProvider().GetContextMenu(monitor, null), "Highlight Monitor").PerformClick();

            Assert.Equal(1, monitor.Highlighted);
        }

        [Fact]
        public void DatabaseMenuOnlyForCanMainDatabase()
        {
            var hardware = new AutoHardware { BusType = AutomationBusType.CAN };
            // Under CAN hardware, a matrix with DataBaseType.none gets the locate item, while an
            // AdditionalDataBase matrix gets none.
            var main = new AutoMatrix { Parent = hardware, DataBaseType = DataBaseType.none };
            var additional = new AutoMatrix { Parent = hardware, DataBaseType = DataBaseType.AdditionalDataBase };

            Assert.NotNull(Item(new ContextMenuProvider().GetContextMenu(main, null), "Locate Generated Layouts"));
            Assert.Null(Item(new ContextMenuProvider().GetContextMenu(additional, null), "Locate Generated Layouts"));
        }

        // Assigning the Tag rebuilds the items; twice must still leave one item.
        [Fact]
        public void AssigningTheTagTwiceLeavesOneItem()
        {
            // Each menu is constructed with a null first argument and its own automation object,
            // then all three are retargeted to one shared gateway below.
            ContextMenuStrip[] menus =
            {
                new DatabaseContextMenu(null, new AutoMatrix()),
                new GatewayContextMenu(null, new AutoGateway()),
                new MonitorContextMenu(null, new AutoMonitor()),
            };
            var gateway = new AutoGateway();
            foreach (ContextMenuStrip menu in menus)
            {
                ((IContextMenuStrip)menu).Tag = gateway;
                ((IContextMenuStrip)menu).Tag = gateway;

                Assert.Single(menu.Items.Cast<ToolStripItem>());
            }
        }
    }
}
