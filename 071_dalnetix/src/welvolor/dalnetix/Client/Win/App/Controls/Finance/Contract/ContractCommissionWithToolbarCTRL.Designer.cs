using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;

namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract
{
	partial class ContractCommissionWithToolbarCTRL
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		private ContractListCTRL contractListCTRL1;
		private UltraToolbarsManager tbmMain;
		private UltraToolbarsDockArea _ContractListWithToolbarCTRL_Toolbars_Dock_Area_Left;
		private UltraToolbarsDockArea _ContractListWithToolbarCTRL_Toolbars_Dock_Area_Right;
		private UltraToolbarsDockArea _ContractListWithToolbarCTRL_Toolbars_Dock_Area_Top;
		private UltraToolbarsDockArea _ContractListWithToolbarCTRL_Toolbars_Dock_Area_Bottom;
		private ContractCommissionDetailCTRL contractCommissionDetailCTRL1;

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

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(ContractCommissionWithToolbarCTRL));
			var uTbBase = new Infragistics.Win.UltraWinToolbars.UltraToolbar("tbBase");
			this.contractListCTRL1 = new ContractListCTRL();
			this.tbmMain = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.contractCommissionDetailCTRL1 = new ContractCommissionDetailCTRL();
			((System.ComponentModel.ISupportInitialize)(this.tbmMain)).BeginInit();
			this.SuspendLayout();
			// 
			// contractListCTRL1
			// 
			this.contractListCTRL1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
			this.contractListCTRL1.IGStyleSetName = "";
			this.contractListCTRL1.Location = new System.Drawing.Point(0, 23);
			this.contractListCTRL1.Name = "contractListCTRL1";
			this.contractListCTRL1.PriCur = null;
			this.contractListCTRL1.SecCur = null;
			this.contractListCTRL1.Size = new System.Drawing.Size(787, 200);
			this.contractListCTRL1.StateColorsDictionary = ((System.Collections.Generic.Dictionary<System.Guid, System.Drawing.Color>)(resources.GetObject("contractListCTRL1.StateColorsDictionary")));
			this.contractListCTRL1.TabIndex = 0;
			// 
			// tbmMain
			// 
			this.tbmMain.DesignerFlags = 1;
			this.tbmMain.DockWithinContainer = this;
			uTbBase.DockedColumn = 0;
			uTbBase.DockedRow = 0;
			uTbBase.Text = "tbBase";
			this.tbmMain.Toolbars.AddRange(new UltraToolbar[] {
            uTbBase});
			this.tbmMain.ToolbarModified += new ToolbarModifiedEventHandler(this.tbmMain_ToolbarModified);
			this.tbmMain.ToolClick += new ToolClickEventHandler(this.tbmMain_ToolClick);
			//
			// _ContractListWithToolbarCTRL_Toolbars_Dock_Area_Left
			//
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Left.Name = "_ContractListWithToolbarCTRL_Toolbars_Dock_Area_Left";
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 411);
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmMain;
			//
			// _ContractListWithToolbarCTRL_Toolbars_Dock_Area_Right
			//
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(787, 23);
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Right.Name = "_ContractListWithToolbarCTRL_Toolbars_Dock_Area_Right";
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 411);
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmMain;
			//
			// _ContractListWithToolbarCTRL_Toolbars_Dock_Area_Top
			//
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Top.Name = "_ContractListWithToolbarCTRL_Toolbars_Dock_Area_Top";
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(787, 23);
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmMain;
			//
			// _ContractListWithToolbarCTRL_Toolbars_Dock_Area_Bottom
			//
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 434);
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Bottom.Name = "_ContractListWithToolbarCTRL_Toolbars_Dock_Area_Bottom";
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(787, 0);
			this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmMain;
			// 
			// contractCommissionDetailCTRL1
			// 
			this.contractCommissionDetailCTRL1.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right)));
			this.contractCommissionDetailCTRL1.IGStyleSetName = "";
			this.contractCommissionDetailCTRL1.Location = new System.Drawing.Point(3, 235);
			this.contractCommissionDetailCTRL1.Name = "contractCommissionDetailCTRL1";
			this.contractCommissionDetailCTRL1.Size = new System.Drawing.Size(781, 196);
			this.contractCommissionDetailCTRL1.TabIndex = 5;
			// 
			// ContractCommissionWithToolbarCTRL
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.contractCommissionDetailCTRL1);
			this.Controls.Add(this.contractListCTRL1);
			this.Controls.Add(this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this._ContractListWithToolbarCTRL_Toolbars_Dock_Area_Top);
			this.Name = "ContractCommissionWithToolbarCTRL";
			this.Size = new System.Drawing.Size(787, 434);
			((System.ComponentModel.ISupportInitialize)(this.tbmMain)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
