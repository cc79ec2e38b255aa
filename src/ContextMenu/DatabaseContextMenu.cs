/*
 * Builds a one-entry context menu for a communication matrix, whose only item opens the
 * generated-layout locate dialog for that matrix. The constructor stores the matrix before the
 * items are built. Setting the interface Tag replaces the stored matrix and rebuilds the items, so
 * the click handler always reads the current matrix from the shared field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using torneTec.Common.MessageHandler;
using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorLayoutGenerator;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.ContextMenu
{
    public class DatabaseContextMenu : ContextMenuStrip, IContextMenuStrip
    {
        #region Private Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripMenuItem LocateGeneratedLayouts;
        private IBnCommunicationMatrix database = null;

        #endregion

        #region Construction / Destruction

        /// <summary>
        /// Dispose context menu resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only when disposing from code and only if it was
            // set; the base call then disposes the strip itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize context menu items
        /// </summary>
        private void InitializeComponent()
        {
            this.LocateGeneratedLayouts = new ToolStripMenuItem();
            this.SuspendLayout();

            // 
            // LocateGeneratedLayouts
            // 
            this.LocateGeneratedLayouts.Name = "LocateGeneratedLayouts";
            this.LocateGeneratedLayouts.Size = new System.Drawing.Size(201, 22);
            this.LocateGeneratedLayouts.Text = "Locate Generated Layouts";
            this.LocateGeneratedLayouts.Click += new System.EventHandler(this.OnLocateGeneratedLayoutsClicked);
            // 
            // DatabaseContextMenu
            // 
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] 
                {
                    LocateGeneratedLayouts
                });

            this.Size = new System.Drawing.Size(202, 26);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// DatabaseContextMenu constructor requires database tag
        /// </summary>
        /// <param name="container"></param>
        /// <param name="Database"></param>
        public DatabaseContextMenu(System.ComponentModel.IContainer container, IBnCommunicationMatrix Database) :
            base()
        {
            if (container != null)
            {
                // Adding the menu to the container ties its disposal to the container's lifetime.
                container.Add(this);
            }
            database = Database;
            this.InitializeComponent();
        }

        #endregion

        #region Context Menu Events

        private void OnLocateGeneratedLayoutsClicked(object sender, EventArgs e)
        {
            // With no matrix stored, the click does nothing.
            if (database != null)
            {
                BusNavigatorLayoutGenerator.BusNavigatorLayoutGenerator.ShowLocateDialog(database);
            }
        }
        #endregion

        #region InterfaceMember
        object IContextMenuStrip.Tag
        {
            get
            {
                return database;
            }
            set
            {
                // A value that is not a communication matrix becomes null, which leaves the menu
                // item in place but makes its click do nothing.
                database = value as IBnCommunicationMatrix;
                // Clears the items before InitializeComponent builds them again, so the menu
                // holds exactly one entry bound to the new database.
                this.Items.Clear();
                this.InitializeComponent();
            }
        }
        #endregion
    }
}
