using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.ContextMenu
{
    /// <summary>
    /// Context menu for a monitor node. The document sets the monitor through
    /// IContextMenuStrip.Tag, which rebuilds the menu item.
    /// </summary>
    public class MonitorContextMenu : ContextMenuStrip, torneTec.BusNavigator.BusConfigurationDocument.IContextMenuStrip
    {
        /// <summary>
        /// Holds the currently selected monitor object
        /// </summary>
        private Automation.Internal.IBnMonitor monitor;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolStripMenuItem HighlightMonitor;

        /// <summary>
        /// Initializes a new instance of the MonitorContextMenu class
        /// </summary>
        /// <param name="container"></param>
        /// <param name="Monitor"></param>
        public MonitorContextMenu(System.ComponentModel.IContainer container, Automation.Internal.IBnMonitor Monitor)
        {
            // A null container is allowed; the menu is then not disposed together with a
            // container.
            if (container != null)
            {
                container.Add(this);
            }

            this.monitor = Monitor;

            InitializeComponent();
        }

        #region Events

        /// <summary>
        /// Event Handler for Highlight Monitor Menu Item Click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHighlightMonitorClicked(object sender, EventArgs e)
        {
            // A menu without a monitor ignores the click. The monitor must also implement
            // IMonitorInternal, otherwise the call fails on the cast result.
            if (this.monitor != null)
            {
                torneTec.BusNavigator.BusConfigurationDocument.IMonitorInternal monitorInternal = monitor as torneTec.BusNavigator.BusConfigurationDocument.IMonitorInternal;
                monitorInternal.HighlightMonitoringView();
            }
        }

        #endregion

        #region IContextMenuStrip Members

        object torneTec.BusNavigator.BusConfigurationDocument.IContextMenuStrip.Tag
        {
            get
            {
                return this.monitor;
            }
            set
            {
                this.monitor = value as Automation.Internal.IBnMonitor;

                // init/refresh context menu items really having the information
                this.Items.Clear();
                // Creates a fresh menu item after clearing, so the menu holds exactly one entry
                // bound to the new monitor.
                InitializeComponent();
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.HighlightMonitor = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // HighlightMonitor
            // 
            this.HighlightMonitor.Name = "LocateGeneratedLayouts";
            this.HighlightMonitor.Size = new System.Drawing.Size(201, 22);
            this.HighlightMonitor.Text = "Highlight Monitor";
            this.HighlightMonitor.Click += new System.EventHandler(this.OnHighlightMonitorClicked);
            // 
            // MonitorContextMenu
            // 
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HighlightMonitor});
            this.Size = new System.Drawing.Size(202, 26);
            this.ResumeLayout(false);
        }
    }
}
