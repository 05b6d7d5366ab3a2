namespace welvolor.dalnetix.Client.Win.App.Controls
{
    partial class PersInstSelectorGridCTRL
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo1 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Delete", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersInstSelectorGridCTRL));
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo2 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Add Institutions", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo ultraToolTipInfo3 = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo("Add Persons", Infragistics.Win.ToolTipImage.Default, null, Infragistics.Win.DefaultableBoolean.Default);
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("TargetInfo", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Id");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("TargetType");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("DisplayName");
            this.tlpCommands = new System.Windows.Forms.TableLayoutPanel();
            this.btnDelete = new Infragistics.Win.Misc.UltraButton();
            this.btnAddInst = new Infragistics.Win.Misc.UltraButton();
            this.btnAddPers = new Infragistics.Win.Misc.UltraButton();
            this.grdTargets = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ttManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            this.lblCounter = new Infragistics.Win.Misc.UltraLabel();
            this.bsTarget = new System.Windows.Forms.BindingSource(this.components);
            this.tlpCommands.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdTargets)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsTarget)).BeginInit();
            this.SuspendLayout();
            // 
            // tlpCommands
            // 
            this.tlpCommands.ColumnCount = 1;
            this.tlpCommands.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpCommands.Controls.Add(this.btnDelete, 0, 2);
            this.tlpCommands.Controls.Add(this.btnAddInst, 0, 1);
            this.tlpCommands.Controls.Add(this.btnAddPers, 0, 0);
            this.tlpCommands.Dock = System.Windows.Forms.DockStyle.Right;
            this.tlpCommands.Location = new System.Drawing.Point(329, 0);
            this.tlpCommands.Name = "tlpCommands";
            this.tlpCommands.RowCount = 4;
            this.tlpCommands.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpCommands.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpCommands.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpCommands.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpCommands.Size = new System.Drawing.Size(49, 214);
            this.tlpCommands.TabIndex = 0;
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.ImageSize = new System.Drawing.Size(32, 32);
            this.btnDelete.Location = new System.Drawing.Point(4, 99);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(42, 42);
            this.btnDelete.TabIndex = 3;
            ultraToolTipInfo1.ToolTipText = "Delete";
            this.ttManager.SetUltraToolTip(this.btnDelete, ultraToolTipInfo1);
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAddInst
            // 
            this.btnAddInst.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddInst.Appearance = appearance1;
            this.btnAddInst.ImageSize = new System.Drawing.Size(32, 32);
            this.btnAddInst.Location = new System.Drawing.Point(4, 51);
            this.btnAddInst.Name = "btnAddInst";
            this.btnAddInst.Size = new System.Drawing.Size(42, 42);
            this.btnAddInst.TabIndex = 2;
            ultraToolTipInfo2.ToolTipText = "Add Institutions";
            this.ttManager.SetUltraToolTip(this.btnAddInst, ultraToolTipInfo2);
            this.btnAddInst.Click += new System.EventHandler(this.btnAddInst_Click);
            // 
            // btnAddPers
            // 
            this.btnAddPers.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddPers.ImageSize = new System.Drawing.Size(32, 32);
            this.btnAddPers.Location = new System.Drawing.Point(4, 3);
            this.btnAddPers.Name = "btnAddPers";
            this.btnAddPers.Size = new System.Drawing.Size(42, 42);
            this.btnAddPers.TabIndex = 1;
            ultraToolTipInfo3.ToolTipText = "Add Persons";
            this.ttManager.SetUltraToolTip(this.btnAddPers, ultraToolTipInfo3);
            this.btnAddPers.Click += new System.EventHandler(this.btnAddPers_Click);
            // 
            // grdTargets
            // 
            this.grdTargets.Cursor = System.Windows.Forms.Cursors.Default;
            this.grdTargets.DataSource = this.bsTarget;
            this.grdTargets.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn1.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Hidden = true;
            ultraGridColumn1.Width = 30;
            ultraGridColumn2.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Hidden = true;
            ultraGridColumn2.Width = 100;
            ultraGridColumn3.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn3.Header.VisiblePosition = 3;
            ultraGridColumn3.Width = 133;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3});
            this.grdTargets.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.grdTargets.DisplayLayout.InterBandSpacing = 10;
            this.grdTargets.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdTargets.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdTargets.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdTargets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdTargets.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.grdTargets.Location = new System.Drawing.Point(0, 0);
            this.grdTargets.Name = "grdTargets";
            this.grdTargets.Size = new System.Drawing.Size(329, 199);
            this.grdTargets.TabIndex = 21;
            this.grdTargets.DoubleClickCell += new Infragistics.Win.UltraWinGrid.DoubleClickCellEventHandler(this.GrdTargetsOnDoubleClickCell);
            this.grdTargets.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.GrdTargetsOnInitializeLayout);
            this.grdTargets.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.GrdTargetsOnInitializeRow);
            this.grdTargets.Validating += new System.ComponentModel.CancelEventHandler(this.GrdTargetsOnValidating);
            // 
            // ttManager
            // 
            this.ttManager.ContainingControl = this;
            // 
            // lblCounter
            // 
            this.lblCounter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblCounter.Location = new System.Drawing.Point(0, 199);
            this.lblCounter.Name = "lblCounter";
            this.lblCounter.Size = new System.Drawing.Size(329, 15);
            this.lblCounter.TabIndex = 4;
            // 
            // bsTarget
            // 
            this.bsTarget.DataSource = typeof(TelsaVio.Core.Objects.Finance.Contract.ContractBO.TargetFromDatabaseInfo);
            // 
            // PersInstSelectorGridCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grdTargets);
            this.Controls.Add(this.lblCounter);
            this.Controls.Add(this.tlpCommands);
            this.Name = "PersInstSelectorGridCTRL";
            this.Size = new System.Drawing.Size(378, 214);
            this.tlpCommands.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdTargets)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bsTarget)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TableLayoutPanel tlpCommands;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdTargets;
        private Infragistics.Win.Misc.UltraButton btnDelete;
        private Infragistics.Win.Misc.UltraButton btnAddInst;
        private Infragistics.Win.Misc.UltraButton btnAddPers;
        private System.Windows.Forms.BindingSource bsTarget;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ttManager;
        private Infragistics.Win.Misc.UltraLabel lblCounter;
    }
}
