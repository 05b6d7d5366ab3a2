/*
 * Shows a groups DataSet in a grid that fills the control, with each group's item rows nested
 * under it. Assigning GroupsDataSet binds the grid and expands every row. The grid's
 * InitializeLayout handler then sets up the child band: it hides the id columns, makes itemName
 * read-only and installs localized texts for cell-update errors. ReadOnly works by switching the
 * grid's Enabled flag. RunBeforeSave pushes pending grid edits into the DataSet.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using welvolor.Common.Utils;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using TelsaVio.Client.Win.Base.Services;

namespace TelsaVio.Client.Win.App.Controls.ActRep
{
	public class GroupsViewCTRL : AppBaseUserControl
	{
		private UltraGrid grdMain;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public GroupsViewCTRL()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Add any constructor code after InitializeComponent call
			InitializeComponents();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing ) 
			{
				if ( components != null ) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code

		private System.Data.DataSet _groups;
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Data.DataSet GroupsDataSet
		{
			get { return this._groups; }
			set 
			{ 
				this._groups = value; 
				// The DataSource must be set before expanding, because ExpandAll works on the rows
				// the grid builds from it.
				this.grdMain.DataSource = this._groups;
				expandValues();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ReadOnly
		{
			// No separate flag is kept. A disabled grid blocks editing and also selection and
			// scrolling.
			get { return (! this.grdMain.Enabled); }
			set 
			{ 
				this.grdMain.Enabled = (! value);
			}
		}

		public void RunBeforeSave()
		{
			// UpdateData commits the value being edited in the active cell or row into the bound
			// DataSet. Without it, the last edit can be missing when the DataSet is saved.
			this.grdMain.UpdateData();
		}

		private void expandValues()
		{
			// The true argument makes the expansion recursive, so the child item rows show under
			// every group.
			this.grdMain.Rows.ExpandAll(true);
		}

		#endregion
		  
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("grpId", 0);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("grpName", 1);
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			this.grdMain = new Infragistics.Win.UltraWinGrid.UltraGrid();
			((System.ComponentModel.ISupportInitialize)(this.grdMain)).BeginInit();
			this.SuspendLayout();
			// 
			// grdMain
			// 
			this.grdMain.Cursor = System.Windows.Forms.Cursors.Default;
			this.grdMain.DisplayLayout.AddNewBox.Prompt = "Add ...";
			appearance1.BackColor = System.Drawing.Color.AntiqueWhite;
			this.grdMain.DisplayLayout.Appearance = appearance1;
			ultraGridBand1.ColHeadersVisible = false;
			ultraGridColumn1.Header.VisiblePosition = 1;
			ultraGridColumn1.Hidden = true;
			ultraGridColumn2.AutoEdit = false;
			ultraGridColumn2.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			appearance2.BackColor = System.Drawing.Color.OrangeRed;
			appearance2.ForeColor = System.Drawing.Color.White;
			ultraGridColumn2.CellAppearance = appearance2;
			ultraGridColumn2.Header.VisiblePosition = 0;
			ultraGridBand1.Columns.Add(ultraGridColumn1);
			ultraGridBand1.Columns.Add(ultraGridColumn2);
			this.grdMain.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.grdMain.DisplayLayout.GroupByBox.Prompt = "Drag a column header here to group by that column.";
			this.grdMain.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
			this.grdMain.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
			this.grdMain.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
			this.grdMain.DisplayLayout.Override.NullText = "";
			this.grdMain.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.grdMain.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.Single;
			this.grdMain.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.grdMain.DisplayLayout.Override.SelectTypeGroupByRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
			this.grdMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdMain.Location = new System.Drawing.Point(0, 0);
			this.grdMain.Name = "grdMain";
			this.grdMain.Size = new System.Drawing.Size(366, 210);
			this.grdMain.TabIndex = 4;
			this.grdMain.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grdMain_InitializeLayout);
			// 
			// GroupsViewCTRL
			// 
			this.Controls.Add(this.grdMain);
			this.Name = "GroupsViewCTRL";
			this.Size = new System.Drawing.Size(366, 210);
			((System.ComponentModel.ISupportInitialize)(this.grdMain)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void InitializeComponents()
		{
			// In the designer no localization runs, so the control can be shown without runtime
			// services.
			if (this.IsDesignMode) 
			{
				return;
			}

			// localize all controls
			this.localizeUserControlControls(this);
		}

		private void grdMain_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			// Band 1 is the child band. It is expected to have itemId, grpId and itemName columns,
			// and a missing name makes the indexer fail.
			e.Layout.Bands[1].Columns["itemId"].Hidden = true;
			e.Layout.Bands[1].Columns["grpId"].Hidden = true;
			e.Layout.Bands[1].ColHeadersVisible = false;
			e.Layout.Bands[1].Columns["itemName"].AutoEdit = false;
			e.Layout.Bands[1].Columns["itemName"].CellActivation = Activation.NoEdit;
			e.Layout.Bands[1].Columns["itemName"].CellAppearance.BackColor = System.Drawing.Color.AliceBlue;
			e.Layout.Bands[1].Columns["itemName"].CellAppearance.ForeColor = System.Drawing.Color.DarkBlue;

			e.Layout.Bands[1].Columns["itemName"].Width = 200;

			// set custom messages
			Infragistics.Shared.ResourceCustomizer customizer = Infragistics.Win.UltraWinGrid.Resources.Customizer;
			// These strings replace the grid's built-in data-error messages. They are set again
			// each time a layout is initialized. The default texts refer to the Int32 maximum, 2
			// 147 483 647.
			customizer.SetCustomizedString("DataErrorCellUpdateUnableToUpdateValue", base.LocalizeKey("grdMain_UpdValErrA", "Unable to update the value: The value have to be a integer and max. 2 147 483 647"));
			customizer.SetCustomizedString("DataErrorCellUpdateUnableToConvert", base.LocalizeKey("grdMain_UpdValErrB", "Unable to convert: The value have to be a integer and max. 2 147 483 647"));
			
		}
	}
}
