namespace TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary {

	public partial class TargetSelectorCTRL {
		private Infragistics.Win.Misc.UltraButton cmdRemoveDoctor;
		private Infragistics.Win.Misc.UltraButton cmdAddDoctor;
		private Infragistics.Win.UltraWinGrid.UltraGrid grdTargets;
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinGrid.UltraDropDown cePerson;
		private Infragistics.Win.Misc.UltraButton cmdAddLine;
		private Infragistics.Win.Misc.UltraButton cmdAddInst;

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (TargetSelectorCTRL));
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn cId = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cId", 0);
			Infragistics.Win.UltraWinGrid.UltraGridColumn cName = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cName", 1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn cExtId = new Infragistics.Win.UltraWinGrid.UltraGridColumn("cExtId", 2);
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			this.cmdRemoveDoctor = new Infragistics.Win.Misc.UltraButton();
			this.cmdAddDoctor = new Infragistics.Win.Misc.UltraButton();
			this.grdTargets = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.cmdAddLine = new Infragistics.Win.Misc.UltraButton();
			this.cmdAddInst = new Infragistics.Win.Misc.UltraButton();
			this.lblCounter = new Infragistics.Win.Misc.UltraLabel();
			this.panButt = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
			((System.ComponentModel.ISupportInitialize) (this.grdTargets)).BeginInit();
			this.panButt.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdRemoveDoctor
			// 
			this.cmdRemoveDoctor.AcceptsFocus = false;
			appearance1.Image = ((object) (resources.GetObject("appearance1.Image")));
			appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
			this.cmdRemoveDoctor.Appearance = appearance1;
			this.cmdRemoveDoctor.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
			this.cmdRemoveDoctor.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdRemoveDoctor.ImageSize = new System.Drawing.Size(24, 24);
			this.cmdRemoveDoctor.Location = new System.Drawing.Point(4, 91);
			this.cmdRemoveDoctor.Name = "cmdRemoveDoctor";
			this.cmdRemoveDoctor.Size = new System.Drawing.Size(24, 24);
			this.cmdRemoveDoctor.TabIndex = 22;
			this.cmdRemoveDoctor.TabStop = false;
			this.cmdRemoveDoctor.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			// 
			// cmdAddDoctor
			// 
			this.cmdAddDoctor.AcceptsFocus = false;
			appearance2.Image = ((object) (resources.GetObject("appearance2.Image")));
			appearance2.ImageHAlign = Infragistics.Win.HAlign.Center;
			this.cmdAddDoctor.Appearance = appearance2;
			this.cmdAddDoctor.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
			this.cmdAddDoctor.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdAddDoctor.ImageSize = new System.Drawing.Size(24, 24);
			this.cmdAddDoctor.Location = new System.Drawing.Point(4, 33);
			this.cmdAddDoctor.Name = "cmdAddDoctor";
			this.cmdAddDoctor.Size = new System.Drawing.Size(24, 24);
			this.cmdAddDoctor.TabIndex = 21;
			this.cmdAddDoctor.TabStop = false;
			this.cmdAddDoctor.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			// 
			// grdTargets
			// 
			this.grdTargets.Cursor = System.Windows.Forms.Cursors.Default;
			this.grdTargets.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			cId.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
			cId.Header.VisiblePosition = 0;
			cId.Hidden = true;
			cName.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
			cName.Header.Caption = "Name";
			cName.Header.VisiblePosition = 1;
			cName.Width = 164;
			cExtId.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
			cExtId.Header.Caption = "Tax. No.";
			cExtId.Header.VisiblePosition = 2;
			cExtId.Width = 199;
			ultraGridBand1.Columns.AddRange(new object[] { cId, cName, cExtId });
			this.grdTargets.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.grdTargets.DisplayLayout.InterBandSpacing = 10;
			this.grdTargets.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnTop;
			this.grdTargets.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
			this.grdTargets.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
			this.grdTargets.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grdTargets.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 238);
			this.grdTargets.Location = new System.Drawing.Point(0, 0);
			this.grdTargets.Name = "grdTargets";
			this.grdTargets.Size = new System.Drawing.Size(384, 116);
			this.grdTargets.TabIndex = 20;
			this.grdTargets.CellDataError += new Infragistics.Win.UltraWinGrid.CellDataErrorEventHandler(this.grdTargets_CellDataError);
			this.grdTargets.Validating += new System.ComponentModel.CancelEventHandler(this.grdTargets_Validating);
			// 
			// cmdAddLine
			// 
			this.cmdAddLine.AcceptsFocus = false;
			appearance3.Image = ((object) (resources.GetObject("appearance3.Image")));
			appearance3.ImageHAlign = Infragistics.Win.HAlign.Center;
			this.cmdAddLine.Appearance = appearance3;
			this.cmdAddLine.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
			this.cmdAddLine.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdAddLine.ImageSize = new System.Drawing.Size(24, 24);
			this.cmdAddLine.Location = new System.Drawing.Point(4, 3);
			this.cmdAddLine.Name = "cmdAddLine";
			this.cmdAddLine.Size = new System.Drawing.Size(24, 24);
			this.cmdAddLine.TabIndex = 23;
			this.cmdAddLine.TabStop = false;
			this.cmdAddLine.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			this.cmdAddLine.Click += new System.EventHandler(this.cmdAddLine_Click);
			// 
			// cmdAddInst
			// 
			this.cmdAddInst.AcceptsFocus = false;
			appearance4.Image = ((object) (resources.GetObject("appearance4.Image")));
			appearance4.ImageHAlign = Infragistics.Win.HAlign.Center;
			this.cmdAddInst.Appearance = appearance4;
			this.cmdAddInst.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
			this.cmdAddInst.Cursor = System.Windows.Forms.Cursors.Hand;
			this.cmdAddInst.ImageSize = new System.Drawing.Size(24, 24);
			this.cmdAddInst.Location = new System.Drawing.Point(4, 61);
			this.cmdAddInst.Name = "cmdAddInst";
			this.cmdAddInst.Size = new System.Drawing.Size(24, 24);
			this.cmdAddInst.TabIndex = 24;
			this.cmdAddInst.TabStop = false;
			this.cmdAddInst.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
			// 
			// lblCounter
			// 
			this.lblCounter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.lblCounter.Location = new System.Drawing.Point(0, 116);
			this.lblCounter.Name = "lblCounter";
			this.lblCounter.Size = new System.Drawing.Size(416, 15);
			this.lblCounter.TabIndex = 25;
			// 
			// panButt
			// 
			this.panButt.Controls.Add(this.cmdAddLine);
			this.panButt.Controls.Add(this.cmdAddDoctor);
			this.panButt.Controls.Add(this.cmdAddInst);
			this.panButt.Controls.Add(this.cmdRemoveDoctor);
			this.panButt.Dock = System.Windows.Forms.DockStyle.Right;
			this.panButt.Location = new System.Drawing.Point(384, 0);
			this.panButt.Name = "panButt";
			this.panButt.Size = new System.Drawing.Size(32, 116);
			this.panButt.TabIndex = 26;
			// 
			// TargetSelectorCTRL
			// 
			this.Controls.Add(this.grdTargets);
			this.Controls.Add(this.panButt);
			this.Controls.Add(this.lblCounter);
			this.Name = "TargetSelectorCTRL";
			this.Size = new System.Drawing.Size(416, 131);
			((System.ComponentModel.ISupportInitialize) (this.grdTargets)).EndInit();
			this.panButt.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

	}
}
