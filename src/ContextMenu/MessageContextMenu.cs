using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.ContextMenu
{
    /// <summary>
    /// Context menu for a message node. Its only entry opens the locate dialog for the layouts
    /// generated from that message.
    /// </summary>
    public class MessageContextMenu : ContextMenuStrip, torneTec.BusNavigator.BusConfigurationDocument.IContextMenuStrip
    {
        /// <summary>
        /// Holds the currently selected message object
        /// </summary>
        private Automation.Internal.IBnMessage m_Message;

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ToolStripMenuItem LocateGeneratedLayouts;

        /// <summary>
        /// Initializes a new instance of the MessageContextMenu class
        /// </summary>
        /// <param name="container"></param>
        /// <param name="message"></param>
        public MessageContextMenu(System.ComponentModel.IContainer container, Automation.Internal.IBnMessage message)
        {
            if (container != null)
            {
                container.Add(this);
            }

            // The message must not be null, because InitMenu reads its MessageType right away.
            this.m_Message = message;

            InitializeComponent();

            // Must follow InitializeComponent, because it configures the menu item created there.
            InitMenu();
        }

        #region Events

        /// <summary>
        /// Event Handler for Locate Generated Layouts Menu Item Click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLocateGeneratedLayoutsClicked(object sender, EventArgs e)
        {
            // A menu whose Tag was set to a non-message has a null message, and the click does
            // nothing.
            if (this.m_Message != null)
            {
                torneTec.BusNavigator.BusNavigatorLayoutGenerator.BusNavigatorLayoutGenerator.ShowLocateDialog(this.m_Message);
            }
        }

        private void InitMenu()
        {
            EnableStripOnMessageType();
        }

        /// <summary>
        /// The item is always visible but enabled only when the Native flag is clear. Example: a
        /// message type with Native set keeps it greyed out.
        /// </summary>
        private void EnableStripOnMessageType()
        {
            // make strip visible
            this.LocateGeneratedLayouts.Visible = true;

            //make the strip to disable by default
            this.LocateGeneratedLayouts.Enabled = false;      
                        
            // enable strip for non-native mode
            if ((this.m_Message.MessageType & BusMessageType.Native) == 0)
                this.LocateGeneratedLayouts.Enabled = true;
        }

        #endregion

        #region IContextMenuStrip Members

        object torneTec.BusNavigator.BusConfigurationDocument.IContextMenuStrip.Tag
        {
            get
            {
                return this.m_Message;
            }
            set
            {
                // Only the message reference changes here; the enabled state stays as computed for
                // the constructor's message.
                this.m_Message = value as Automation.Internal.IBnMessage;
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
            this.LocateGeneratedLayouts = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // LocateGeneratedLayouts
            // 
            this.LocateGeneratedLayouts.Name = "LocateGeneratedLayouts";
            this.LocateGeneratedLayouts.Size = new System.Drawing.Size(201, 22);
            this.LocateGeneratedLayouts.Text = "Locate Generated Layouts";
            this.LocateGeneratedLayouts.Click += new System.EventHandler(this.OnLocateGeneratedLayoutsClicked);
            // 
            // MessageContextMenu
            // 
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.LocateGeneratedLayouts});
            this.Size = new System.Drawing.Size(202, 26);
            this.ResumeLayout(false);
        }
    }
}
