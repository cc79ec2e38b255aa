using System;
using System.Windows.Forms;

using torneTec.BusNavigator.Automation.Internal;
using torneTec.BusNavigator.BusConfigurationDocument;
using torneTec.BusNavigator.BusNavigatorLayoutGenerator;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.ContextMenu
{
	/// <summary>
	/// This class is the context menu for a gateway and offers the view to show the locate dialog
	/// </summary>
	public class GatewayContextMenu : System.Windows.Forms.ContextMenuStrip, IContextMenuStrip
	{
		//members
		private IBnGateway gateway;

		//controls
		#region controls

		private System.Windows.Forms.ToolStripMenuItem LocateGeneratedLayouts;

		#endregion controls

		//other
		private System.ComponentModel.IContainer components;

		#region constructor/dispose

		/// <summary>
		/// The container takes ownership when given, so it disposes this menu together with its
		/// other components.
		/// </summary>
		public GatewayContextMenu(System.ComponentModel.IContainer container, IBnGateway Gateway)
		{
			if (container != null)
			{
				container.Add(this);
			}

			this.gateway = Gateway;
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion constructor/dispose

		#region eventhandler

		/// <summary>
		/// eventhandler for LocateGeneratedLayouts
		/// </summary>
		private void OnLocateGeneratedLayoutsClicked(object sender, EventArgs e)
		{
			// Clicking with no gateway set is ignored.
			if (gateway != null)
			{
				BusNavigatorLayoutGenerator.BusNavigatorLayoutGenerator.ShowLocateDialog(gateway);
			}
		}

		#endregion eventhandler

		#region IContextMenuStrip.Members
		/// <summary>
		/// Setting Tag swaps the gateway and builds the menu items again; a value that is not an
		/// IBnGateway sets the gateway to null, and the menu entry then does nothing.
		/// </summary>
		object IContextMenuStrip.Tag
		{
			get
			{
				return gateway;
			}
			set
			{
				gateway = value as IBnGateway;
				// Clears the items before a new menu item is created, so the menu holds exactly
				// one entry bound to the new gateway.
				this.Items.Clear();
				InitializeComponent();
			}
		}	
		#endregion


		#region INIT
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.LocateGeneratedLayouts = new System.Windows.Forms.ToolStripMenuItem();
			this.SuspendLayout();

            this.LocateGeneratedLayouts.Name = "LocateGeneratedLayouts";
            this.LocateGeneratedLayouts.Size = new System.Drawing.Size(201, 22);
            this.LocateGeneratedLayouts.Text = "Locate Generated Layouts";
            this.LocateGeneratedLayouts.Click += new System.EventHandler(this.OnLocateGeneratedLayoutsClicked);

            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.LocateGeneratedLayouts});
            this.Size = new System.Drawing.Size(202, 26);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
