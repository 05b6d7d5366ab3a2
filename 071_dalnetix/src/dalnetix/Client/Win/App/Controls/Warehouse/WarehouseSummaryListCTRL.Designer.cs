namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    partial class WarehouseSummaryListCTRL
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.panFilter = new System.Windows.Forms.FlowLayoutPanel();
            this.lblSummaryType = new Infragistics.Win.Misc.UltraLabel();
            this.cboSummaryType = new System.Windows.Forms.ComboBox();
            this.lblYear = new Infragistics.Win.Misc.UltraLabel();
            this.numYear = new System.Windows.Forms.NumericUpDown();
            this.chkShowDestination = new System.Windows.Forms.CheckBox();
            this.chkShowBatch = new System.Windows.Forms.CheckBox();
            this.cmdRefresh = new Infragistics.Win.Misc.UltraButton();
            this.grdSummary = new welvolor.dalnetix.Client.Win.App.Controls.SfMultiSortGrid();
            this.panFilter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numYear)).BeginInit();
            this.SuspendLayout();
            // 
            // panFilter
            // 
            this.panFilter.Controls.Add(this.lblSummaryType);
            this.panFilter.Controls.Add(this.cboSummaryType);
            this.panFilter.Controls.Add(this.lblYear);
            this.panFilter.Controls.Add(this.numYear);
            this.panFilter.Controls.Add(this.chkShowDestination);
            this.panFilter.Controls.Add(this.chkShowBatch);
            this.panFilter.Controls.Add(this.cmdRefresh);
            this.panFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.panFilter.Location = new System.Drawing.Point(0, 0);
            this.panFilter.Name = "panFilter";
            this.panFilter.Size = new System.Drawing.Size(1066, 30);
            this.panFilter.TabIndex = 0;
            // 
            // lblSummaryType
            // 
            this.lblSummaryType.Name = "whSummaryType";
            this.lblSummaryType.Size = new System.Drawing.Size(80, 23);
            this.lblSummaryType.Text = "Summary";
            // 
            // cboSummaryType
            // 
            this.cboSummaryType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSummaryType.Name = "cboSummaryType";
            this.cboSummaryType.Size = new System.Drawing.Size(140, 21);
            this.cboSummaryType.TabIndex = 1;
            this.cboSummaryType.SelectionChangeCommitted += new System.EventHandler(this.Filter_Changed);
            // 
            // lblYear
            // 
            this.lblYear.Name = "lblYear";
            this.lblYear.Size = new System.Drawing.Size(50, 23);
            this.lblYear.Text = "Year";
            // 
            // numYear
            // 
            this.numYear.Minimum = new decimal(new int[] { 2000, 0, 0, 0 });
            this.numYear.Maximum = new decimal(new int[] { 2100, 0, 0, 0 });
            this.numYear.Value = new decimal(new int[] { 2000, 0, 0, 0 });
            this.numYear.Name = "numYear";
            this.numYear.Size = new System.Drawing.Size(70, 21);
            this.numYear.TabIndex = 2;
            this.numYear.ValueChanged += new System.EventHandler(this.Filter_Changed);
            // 
            // chkShowDestination
            // 
            this.chkShowDestination.AutoSize = true;
            this.chkShowDestination.Name = "whShowDestination";
            this.chkShowDestination.TabIndex = 3;
            this.chkShowDestination.Text = "Show destination";
            this.chkShowDestination.CheckedChanged += new System.EventHandler(this.Filter_Changed);
            // 
            // chkShowBatch
            // 
            this.chkShowBatch.AutoSize = true;
            this.chkShowBatch.Name = "whShowBatch";
            this.chkShowBatch.TabIndex = 4;
            this.chkShowBatch.Text = "Show batch";
            this.chkShowBatch.CheckedChanged += new System.EventHandler(this.Filter_Changed);
            // 
            // cmdRefresh
            // 
            this.cmdRefresh.Name = "cmdRefresh";
            this.cmdRefresh.Size = new System.Drawing.Size(75, 23);
            this.cmdRefresh.TabIndex = 5;
            this.cmdRefresh.Text = "Refresh";
            this.cmdRefresh.Click += new System.EventHandler(this.cmdRefresh_Click);
            // 
            // grdSummary
            // 
            this.grdSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdSummary.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.grdSummary.Location = new System.Drawing.Point(0, 30);
            this.grdSummary.Name = "grdSummary";
            this.grdSummary.Size = new System.Drawing.Size(1066, 526);
            this.grdSummary.TabIndex = 6;
            // 
            // WarehouseSummaryListCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grdSummary);
            this.Controls.Add(this.panFilter);
            this.Name = "WarehouseSummaryListCTRL";
            this.Size = new System.Drawing.Size(1066, 556);
            this.panFilter.ResumeLayout(false);
            this.panFilter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numYear)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel panFilter;
        private Infragistics.Win.Misc.UltraLabel lblSummaryType;
        private System.Windows.Forms.ComboBox cboSummaryType;
        private Infragistics.Win.Misc.UltraLabel lblYear;
        private System.Windows.Forms.NumericUpDown numYear;
        private System.Windows.Forms.CheckBox chkShowDestination;
        private System.Windows.Forms.CheckBox chkShowBatch;
        private Infragistics.Win.Misc.UltraButton cmdRefresh;
        private welvolor.dalnetix.Client.Win.App.Controls.SfMultiSortGrid grdSummary;
    }
}
