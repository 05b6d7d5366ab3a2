namespace dalnetix.Client.Win.Base.Controls.Report
{
    partial class RSReportWinDropDownCTRL
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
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
            Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
            this.cmbReportList = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblReport = new Infragistics.Win.Misc.UltraLabel();
            this.panelCombo = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.chkShowFullScreen = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmdShowReport = new Infragistics.Win.Misc.UltraButton();
            this.panelDescription = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.grpDescription = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblDescription = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.cmbReportList)).BeginInit();
            this.panelCombo.SuspendLayout();
            this.panelDescription.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpDescription)).BeginInit();
            this.grpDescription.SuspendLayout();
            this.SuspendLayout();
            // cmbReportList
            this.cmbReportList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); 
            this.cmbReportList.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            this.cmbReportList.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cmbReportList.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238))); 
            appearance45.FontData.SizeInPoints = 9F;
            this.cmbReportList.ItemAppearance = appearance45;
            this.cmbReportList.Location = new System.Drawing.Point(93, 6);
            this.cmbReportList.Name = "cmbReportList";
            this.cmbReportList.Size = new System.Drawing.Size(199, 24);
            this.cmbReportList.TabIndex = 0;
            this.cmbReportList.MaxDropDownItems = 16;
            this.cmbReportList.ValueChanged += new System.EventHandler(this.cmbReportList_ValueChanged);
            // lblReport
            this.lblReport.AutoSize = true;
            this.lblReport.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblReport.Location = new System.Drawing.Point(15, 6);
            this.lblReport.Name = "lblReport";
            this.lblReport.Size = new System.Drawing.Size(72, 24);
            this.lblReport.TabIndex = 1;
            this.lblReport.Text = "Report:"; 
            // panelCombo
            this.panelCombo.BackColor = System.Drawing.Color.Transparent;
            this.panelCombo.Controls.Add(this.chkShowFullScreen);
            this.panelCombo.Controls.Add(this.cmdShowReport);
            this.panelCombo.Controls.Add(this.lblReport);
            this.panelCombo.Controls.Add(this.cmbReportList);
            this.panelCombo.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCombo.Location = new System.Drawing.Point(0, 0);
            this.panelCombo.Name = "panelCombo";
            this.panelCombo.Size = new System.Drawing.Size(467, 50);
            this.panelCombo.TabIndex = 2;
            // chkShowFullScreen
            this.chkShowFullScreen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkShowFullScreen.Location = new System.Drawing.Point(308, 30);
            this.chkShowFullScreen.Name = "chkShowFullScreen";
            this.chkShowFullScreen.Size = new System.Drawing.Size(159, 20);
            this.chkShowFullScreen.TabIndex = 3;
            this.chkShowFullScreen.Text = "Open in new window";
            // cmdShowReport
            this.cmdShowReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdShowReport.Location = new System.Drawing.Point(308, 5);
            this.cmdShowReport.Name = "cmdShowReport";
            this.cmdShowReport.Size = new System.Drawing.Size(150, 25);
            this.cmdShowReport.TabIndex = 2;
            this.cmdShowReport.Text = "Show Report"; 
            this.cmdShowReport.Click += new System.EventHandler(this.cmdShowReport_Click);
            // panelDescription
            this.panelDescription.BackColor = System.Drawing.Color.Transparent;
            this.panelDescription.Controls.Add(this.grpDescription);
            this.panelDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDescription.Location = new System.Drawing.Point(0, 50);
            this.panelDescription.Name = "panelDescription";
            this.panelDescription.Size = new System.Drawing.Size(467, 54);
            this.panelDescription.TabIndex = 3;
            // grpDescription
            this.grpDescription.Controls.Add(this.lblDescription);
            this.grpDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpDescription.Location = new System.Drawing.Point(0, 0);
            this.grpDescription.Name = "grpDescription";
            this.grpDescription.Size = new System.Drawing.Size(467, 54);
            this.grpDescription.TabIndex = 0;
            this.grpDescription.Text = "Description";  
            // lblDescription
            this.lblDescription.AutoSize = true;
            this.lblDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblDescription.Location = new System.Drawing.Point(3, 16);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(461, 35);
            this.lblDescription.TabIndex = 0;
            this.lblDescription.Text = "Description";
            // RSReportWinDropDownCTRL
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelDescription);
            this.Controls.Add(this.panelCombo);
            this.Name = "RSReportWinDropDownCTRL";
            this.Size = new System.Drawing.Size(467, 104);
            ((System.ComponentModel.ISupportInitialize)(this.cmbReportList)).EndInit();
            this.panelCombo.ResumeLayout(false);
            this.panelCombo.PerformLayout();
            this.panelDescription.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpDescription)).EndInit();
            this.grpDescription.ResumeLayout(false);
            this.grpDescription.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbReportList;
        private Infragistics.Win.Misc.UltraLabel lblReport;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panelCombo;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panelDescription;
        private Infragistics.Win.Misc.UltraGroupBox grpDescription;
        private Infragistics.Win.Misc.UltraLabel lblDescription;
        private Infragistics.Win.Misc.UltraButton cmdShowReport;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowFullScreen;

    }
}
