namespace welvolor.dalnetix.Client.Win.App.Forms {
    partial class ChangeMultiStatesFRM {
        private System.ComponentModel.IContainer components;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panRight;
        private welvolor.dalnetix.Client.Win.App.Controls.MultiSortGrid grdData;
        private Infragistics.Win.Misc.UltraButton btnClose;
        private Infragistics.Win.Misc.UltraButton btnRefreshMultiStates;
        private Infragistics.Win.Misc.UltraButton btnChangeStates;
        private Infragistics.Win.Misc.UltraLabel lblInfo;
        private Infragistics.Win.Misc.UltraExpandableGroupBox grpLegend;
        private Infragistics.Win.Misc.UltraExpandableGroupBoxPanel ultraExpandableGroupBoxPanel1;
        private Infragistics.Win.Misc.UltraLabel lblWarningCCHMS;
        private Infragistics.Win.Misc.UltraLabel lblWarnIco;
        private Infragistics.Win.Misc.UltraLabel lblErrorIco;
        private Infragistics.Win.Misc.UltraLabel lblErrorCCHMS;
        private Infragistics.Win.Misc.UltraLabel lblReadyCCHMS;
        private Infragistics.Win.Misc.UltraLabel lblOkIco;
        private Infragistics.Win.Misc.UltraLabel lblOkCCHMS;
        private Infragistics.Win.Misc.UltraLabel lblReadyIco;
        private Infragistics.Win.Misc.UltraLabel lblMultiStates;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbSetState;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("DisplayContractChangeStateObject", -1);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Icon");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ContrNum");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Supplier");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Amount");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn5 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("StateFrom");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn6 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("StateTo");
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn7 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Status", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
            Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Contract");
            this.panRight = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.lblMultiStates = new Infragistics.Win.Misc.UltraLabel();
            this.cmbSetState = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.grpLegend = new Infragistics.Win.Misc.UltraExpandableGroupBox();
            this.ultraExpandableGroupBoxPanel1 = new Infragistics.Win.Misc.UltraExpandableGroupBoxPanel();
            this.lblReadyIco = new Infragistics.Win.Misc.UltraLabel();
            this.lblReadyCCHMS = new Infragistics.Win.Misc.UltraLabel();
            this.lblOkIco = new Infragistics.Win.Misc.UltraLabel();
            this.lblOkCCHMS = new Infragistics.Win.Misc.UltraLabel();
            this.lblErrorIco = new Infragistics.Win.Misc.UltraLabel();
            this.lblErrorCCHMS = new Infragistics.Win.Misc.UltraLabel();
            this.lblWarnIco = new Infragistics.Win.Misc.UltraLabel();
            this.lblWarningCCHMS = new Infragistics.Win.Misc.UltraLabel();
            this.lblInfo = new Infragistics.Win.Misc.UltraLabel();
            this.btnClose = new Infragistics.Win.Misc.UltraButton();
            this.btnRefreshMultiStates = new Infragistics.Win.Misc.UltraButton();
            this.btnChangeStates = new Infragistics.Win.Misc.UltraButton();
            this.grdData = new welvolor.dalnetix.Client.Win.App.Controls.MultiSortGrid();
            this.panRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSetState)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpLegend)).BeginInit();
            this.grpLegend.SuspendLayout();
            this.ultraExpandableGroupBoxPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).BeginInit();
            this.SuspendLayout();
            // 
            // panRight
            // 
            this.panRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panRight.Controls.Add(this.lblMultiStates);
            this.panRight.Controls.Add(this.cmbSetState);
            this.panRight.Controls.Add(this.grpLegend);
            this.panRight.Controls.Add(this.lblInfo);
            this.panRight.Controls.Add(this.btnClose);
            this.panRight.Controls.Add(this.btnRefreshMultiStates);
            this.panRight.Controls.Add(this.btnChangeStates);
            this.panRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panRight.Location = new System.Drawing.Point(763, 0);
            this.panRight.Name = "panRight";
            this.panRight.Size = new System.Drawing.Size(225, 480);
            this.panRight.TabIndex = 0;
            // 
            // lblMultiStates
            // 
            this.lblMultiStates.Location = new System.Drawing.Point(15, 243);
            this.lblMultiStates.Name = "lblMultiStates";
            this.lblMultiStates.Size = new System.Drawing.Size(195, 16);
            this.lblMultiStates.TabIndex = 43;
            this.lblMultiStates.Text = "Set states:";
            // 
            // cmbSetState
            // 
            this.cmbSetState.Location = new System.Drawing.Point(13, 265);
            this.cmbSetState.Name = "cmbSetState";
            this.cmbSetState.Size = new System.Drawing.Size(200, 22);
            this.cmbSetState.TabIndex = 42;
            this.cmbSetState.ValueChanged += new System.EventHandler(this.cmbSetState_ValueChanged);
            // 
            // grpLegend
            // 
            this.grpLegend.Controls.Add(this.ultraExpandableGroupBoxPanel1);
            this.grpLegend.ExpandedSize = new System.Drawing.Size(200, 108);
            this.grpLegend.Location = new System.Drawing.Point(13, 129);
            this.grpLegend.Name = "grpLegend";
            this.grpLegend.Size = new System.Drawing.Size(200, 108);
            this.grpLegend.TabIndex = 41;
            this.grpLegend.Text = "Legend";
            // 
            // ultraExpandableGroupBoxPanel1
            // 
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.lblReadyIco);
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.lblReadyCCHMS);
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.lblOkIco);
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.lblOkCCHMS);
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.lblErrorIco);
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.lblErrorCCHMS);
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.lblWarnIco);
            this.ultraExpandableGroupBoxPanel1.Controls.Add(this.lblWarningCCHMS);
            this.ultraExpandableGroupBoxPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraExpandableGroupBoxPanel1.Location = new System.Drawing.Point(3, 19);
            this.ultraExpandableGroupBoxPanel1.Name = "ultraExpandableGroupBoxPanel1";
            this.ultraExpandableGroupBoxPanel1.Size = new System.Drawing.Size(194, 86);
            this.ultraExpandableGroupBoxPanel1.TabIndex = 0;
            // 
            // lblReadyIco
            // 
            this.lblReadyIco.Location = new System.Drawing.Point(7, 0);
            this.lblReadyIco.Name = "lblReadyIco";
            this.lblReadyIco.Size = new System.Drawing.Size(16, 16);
            this.lblReadyIco.TabIndex = 7;
            // 
            // lblReadyCCHMS
            // 
            appearance1.BackColor = System.Drawing.Color.FromArgb(170, 240, 170);
            this.lblReadyCCHMS.Appearance = appearance1;
            this.lblReadyCCHMS.Location = new System.Drawing.Point(29, 0);
            this.lblReadyCCHMS.Name = "lblReadyCCHMS";
            this.lblReadyCCHMS.Size = new System.Drawing.Size(137, 16);
            this.lblReadyCCHMS.TabIndex = 6;
            this.lblReadyCCHMS.Text = "Ready";
            this.lblReadyCCHMS.UseAppStyling = false;
            // 
            // lblOkIco
            // 
            this.lblOkIco.Location = new System.Drawing.Point(7, 66);
            this.lblOkIco.Name = "lblOkIco";
            this.lblOkIco.Size = new System.Drawing.Size(16, 16);
            this.lblOkIco.TabIndex = 5;
            // 
            // lblOkCCHMS
            // 
            appearance2.BackColor = System.Drawing.Color.FromArgb(170, 240, 170);
            this.lblOkCCHMS.Appearance = appearance2;
            this.lblOkCCHMS.Location = new System.Drawing.Point(29, 66);
            this.lblOkCCHMS.Name = "lblOkCCHMS";
            this.lblOkCCHMS.Size = new System.Drawing.Size(137, 16);
            this.lblOkCCHMS.TabIndex = 4;
            this.lblOkCCHMS.Text = "Ok";
            this.lblOkCCHMS.UseAppStyling = false;
            // 
            // lblErrorIco
            // 
            this.lblErrorIco.Location = new System.Drawing.Point(7, 44);
            this.lblErrorIco.Name = "lblErrorIco";
            this.lblErrorIco.Size = new System.Drawing.Size(16, 16);
            this.lblErrorIco.TabIndex = 3;
            // 
            // lblErrorCCHMS
            // 
            appearance3.BackColor = System.Drawing.Color.FromArgb(240, 170, 170);
            this.lblErrorCCHMS.Appearance = appearance3;
            this.lblErrorCCHMS.Location = new System.Drawing.Point(29, 44);
            this.lblErrorCCHMS.Name = "lblErrorCCHMS";
            this.lblErrorCCHMS.Size = new System.Drawing.Size(137, 16);
            this.lblErrorCCHMS.TabIndex = 2;
            this.lblErrorCCHMS.Text = "Error";
            this.lblErrorCCHMS.UseAppStyling = false;
            // 
            // lblWarnIco
            // 
            this.lblWarnIco.Location = new System.Drawing.Point(7, 22);
            this.lblWarnIco.Name = "lblWarnIco";
            this.lblWarnIco.Size = new System.Drawing.Size(16, 16);
            this.lblWarnIco.TabIndex = 1;
            // 
            // lblWarningCCHMS
            // 
            appearance4.BackColor = System.Drawing.Color.FromArgb(240, 240, 170);
            this.lblWarningCCHMS.Appearance = appearance4;
            this.lblWarningCCHMS.Location = new System.Drawing.Point(29, 22);
            this.lblWarningCCHMS.Name = "lblWarningCCHMS";
            this.lblWarningCCHMS.Size = new System.Drawing.Size(137, 16);
            this.lblWarningCCHMS.TabIndex = 0;
            this.lblWarningCCHMS.Text = "Warning";
            this.lblWarningCCHMS.UseAppStyling = false;
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(13, 302);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(200, 81);
            this.lblInfo.TabIndex = 40;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClose.Location = new System.Drawing.Point(13, 411);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(200, 50);
            this.btnClose.TabIndex = 39;
            this.btnClose.Text = "Close";
            this.btnClose.WrapText = false;
            this.btnClose.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnRefreshMultiStates
            // 
            this.btnRefreshMultiStates.Location = new System.Drawing.Point(13, 68);
            this.btnRefreshMultiStates.Name = "btnRefreshMultiStates";
            this.btnRefreshMultiStates.Size = new System.Drawing.Size(200, 50);
            this.btnRefreshMultiStates.TabIndex = 38;
            this.btnRefreshMultiStates.Text = "Refresh data";
            this.btnRefreshMultiStates.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnChangeStates
            // 
            this.btnChangeStates.Location = new System.Drawing.Point(13, 12);
            this.btnChangeStates.Name = "btnChangeStates";
            this.btnChangeStates.Size = new System.Drawing.Size(200, 50);
            this.btnChangeStates.TabIndex = 37;
            this.btnChangeStates.Text = "Change states";
            this.btnChangeStates.WrapText = false;
            this.btnChangeStates.Click += new System.EventHandler(this.btnChangeStates_Click);
            // 
            // grdData
            // 
            this.grdData.Cursor = System.Windows.Forms.Cursors.Hand;
            this.grdData.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            ultraGridColumn1.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn1.Header.VisiblePosition = 0;
            ultraGridColumn1.Tag = Infragistics.Win.UltraWinGrid.SortIndicator.None;
            ultraGridColumn1.Width = 8;
            ultraGridColumn2.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn2.Header.VisiblePosition = 1;
            ultraGridColumn2.Tag = Infragistics.Win.UltraWinGrid.SortIndicator.None;
            ultraGridColumn2.Width = 168;
            ultraGridColumn3.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn3.Header.VisiblePosition = 2;
            ultraGridColumn3.Tag = Infragistics.Win.UltraWinGrid.SortIndicator.None;
            ultraGridColumn3.Width = 127;
            ultraGridColumn4.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn4.Header.VisiblePosition = 3;
            ultraGridColumn4.Tag = Infragistics.Win.UltraWinGrid.SortIndicator.None;
            ultraGridColumn4.Width = 88;
            ultraGridColumn5.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn5.Header.VisiblePosition = 4;
            ultraGridColumn5.Tag = Infragistics.Win.UltraWinGrid.SortIndicator.None;
            ultraGridColumn5.Width = 131;
            ultraGridColumn6.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn6.Header.VisiblePosition = 5;
            ultraGridColumn6.Tag = Infragistics.Win.UltraWinGrid.SortIndicator.None;
            ultraGridColumn6.Width = 117;
            ultraGridColumn7.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn7.Header.VisiblePosition = 6;
            ultraGridColumn7.Tag = Infragistics.Win.UltraWinGrid.SortIndicator.Ascending;
            ultraGridColumn7.Width = 122;
            ultraGridColumn8.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ultraGridColumn8.Header.VisiblePosition = 7;
            ultraGridColumn8.Hidden = true;
            ultraGridColumn8.Tag = Infragistics.Win.UltraWinGrid.SortIndicator.None;
            ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn5,
            ultraGridColumn6,
            ultraGridColumn7,
            ultraGridColumn8});
            this.grdData.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
            this.grdData.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdData.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdData.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            this.grdData.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.grdData.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.grdData.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdData.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grdData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdData.HeaderTooltipMessage = null;
            this.grdData.Location = new System.Drawing.Point(0, 0);
            this.grdData.Name = "grdData";
            this.grdData.Size = new System.Drawing.Size(763, 480);
            this.grdData.TabIndex = 74;
            this.grdData.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grdData_InitializeRow);
            this.grdData.CellListSelect += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.grdData_CellListSelect);
            this.grdData.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.grdData_AfterSelectChange);
            // 
            // ChangeMultiStatesFRM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(988, 480);
            this.Controls.Add(this.grdData);
            this.Controls.Add(this.panRight);
            this.Name = "ChangeMultiStatesFRM";
            this.Text = "ContractChangeMultiStatesFRM";
            this.panRight.ResumeLayout(false);
            this.panRight.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSetState)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpLegend)).EndInit();
            this.grpLegend.ResumeLayout(false);
            this.ultraExpandableGroupBoxPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdData)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
