namespace TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement
{
    partial class TMReportLegacyHeader
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TelsaVio.Client.Win.App.Forms.Search.TerritoryManagement.TMReportLegacyHeader));
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            this.panHeader = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.cboReport = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.Report_lblCaption = new Infragistics.Win.Misc.UltraLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panCommands = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.cmdPrint = new dalnetix.Client.Win.Base.UIControls.UltraButton4U();
            this.cmdExport = new dalnetix.Client.Win.Base.UIControls.UltraButton4U();
            this.cmdCancel = new dalnetix.Client.Win.Base.UIControls.UltraButton4U();
            this.panArea = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.cmdRunSearch = new dalnetix.Client.Win.Base.UIControls.UltraButton4U();
            this.cboArea = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblArea = new Infragistics.Win.Misc.UltraLabel();
            this.panBack = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL(this.components);
            this.panHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboReport)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panCommands.SuspendLayout();
            this.panArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboArea)).BeginInit();
            this.panBack.SuspendLayout();
            this.SuspendLayout();
            // 
            // panHeader
            // 
            this.panHeader.BackColor = System.Drawing.Color.Transparent;
            this.panHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panHeader.Controls.Add(this.cboReport);
            this.panHeader.Controls.Add(this.Report_lblCaption);
            this.panHeader.Controls.Add(this.pictureBox1);
            this.panHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panHeader.Location = new System.Drawing.Point(0, 0);
            this.panHeader.Name = "panHeader";
            this.panHeader.Size = new System.Drawing.Size(686, 60);
            this.panHeader.TabIndex = 51;
            // 
            // cboReport
            // 
            this.cboReport.AlwaysInEditMode = true;
            this.cboReport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.FontData.BoldAsString = "True";
            appearance1.FontData.SizeInPoints = 12F;
            appearance1.ForeColor = System.Drawing.Color.Crimson;
            this.cboReport.Appearance = appearance1;
            this.cboReport.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cboReport.HideSelection = false;
            appearance2.FontData.SizeInPoints = 8F;
            this.cboReport.ItemAppearance = appearance2;
            this.cboReport.Location = new System.Drawing.Point(265, 17);
            this.cboReport.Name = "cboReport";
            this.cboReport.Size = new System.Drawing.Size(409, 29);
            this.cboReport.TabIndex = 2;
            this.cboReport.ValueChanged += new System.EventHandler(this.cboReport_ValueChanged);
            // 
            // Report_lblCaption
            // 
            this.Report_lblCaption.AutoSize = true;
            this.Report_lblCaption.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Report_lblCaption.Location = new System.Drawing.Point(83, 17);
            this.Report_lblCaption.Name = "Report_lblCaption";
            this.Report_lblCaption.Size = new System.Drawing.Size(169, 28);
            this.Report_lblCaption.TabIndex = 1;
            this.Report_lblCaption.Text = "Display report:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(11, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(56, 51);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // panCommands
            // 
            this.panCommands.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panCommands.Controls.Add(this.cmdPrint);
            this.panCommands.Controls.Add(this.cmdExport);
            this.panCommands.Controls.Add(this.cmdCancel);
            this.panCommands.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panCommands.Location = new System.Drawing.Point(0, 441);
            this.panCommands.Name = "panCommands";
            this.panCommands.Size = new System.Drawing.Size(686, 40);
            this.panCommands.TabIndex = 52;
            // 
            // cmdPrint
            // 
            this.cmdPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdPrint.Location = new System.Drawing.Point(359, 8);
            this.cmdPrint.Name = "cmdPrint";
            this.cmdPrint.Size = new System.Drawing.Size(100, 25);
            this.cmdPrint.TabIndex = 55;
            this.cmdPrint.Text = "&Print";
            this.cmdPrint.Click += new System.EventHandler(this.cmdPrint_Click);
            // 
            // cmdExport
            // 
            this.cmdExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdExport.Location = new System.Drawing.Point(467, 8);
            this.cmdExport.Name = "cmdExport";
            this.cmdExport.Size = new System.Drawing.Size(100, 25);
            this.cmdExport.TabIndex = 55;
            this.cmdExport.Text = "&Export";
            this.cmdExport.Click += new System.EventHandler(this.cmdExport_Click);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.Location = new System.Drawing.Point(574, 8);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(100, 25);
            this.cmdCancel.TabIndex = 47;
            this.cmdCancel.Text = "&Close";
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // panArea
            // 
            this.panArea.BackColor = System.Drawing.Color.Transparent;
            this.panArea.Controls.Add(this.cmdRunSearch);
            this.panArea.Controls.Add(this.cboArea);
            this.panArea.Controls.Add(this.lblArea);
            this.panArea.Dock = System.Windows.Forms.DockStyle.Top;
            this.panArea.Location = new System.Drawing.Point(0, 60);
            this.panArea.Name = "panArea";
            this.panArea.Size = new System.Drawing.Size(686, 40);
            this.panArea.TabIndex = 53;
            // 
            // cmdRunSearch
            // 
            this.cmdRunSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdRunSearch.Location = new System.Drawing.Point(509, 6);
            this.cmdRunSearch.Name = "cmdRunSearch";
            this.cmdRunSearch.Size = new System.Drawing.Size(170, 29);
            this.cmdRunSearch.TabIndex = 8;
            this.cmdRunSearch.Text = "Zobraz report";
            this.cmdRunSearch.Click += new System.EventHandler(this.cmdSearch_Click);
            // 
            // cboArea
            // 
            this.cboArea.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance3.FontData.BoldAsString = "True";
            appearance3.FontData.SizeInPoints = 12F;
            appearance3.ForeColor = System.Drawing.Color.Crimson;
            this.cboArea.Appearance = appearance3;
            this.cboArea.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            this.cboArea.HideSelection = false;
            appearance4.FontData.SizeInPoints = 8F;
            this.cboArea.ItemAppearance = appearance4;
            this.cboArea.Location = new System.Drawing.Point(166, 6);
            this.cboArea.Name = "cboArea";
            this.cboArea.Size = new System.Drawing.Size(337, 29);
            this.cboArea.TabIndex = 3;
            this.cboArea.ValueChanged += new System.EventHandler(this.cboArea_ValueChanged);
            // 
            // lblArea
            // 
            this.lblArea.AutoSize = true;
            this.lblArea.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblArea.Location = new System.Drawing.Point(92, 6);
            this.lblArea.Name = "lblArea";
            this.lblArea.Size = new System.Drawing.Size(65, 28);
            this.lblArea.TabIndex = 2;
            this.lblArea.Text = "Area:";
            // 
            // panBack
            // 
            this.panBack.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panBack.Controls.Add(this.panArea);
            this.panBack.Controls.Add(this.panHeader);
            this.panBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBack.Location = new System.Drawing.Point(0, 0);
            this.panBack.Name = "panBack";
            this.panBack.Size = new System.Drawing.Size(686, 100);
            this.panBack.TabIndex = 54;
            // 
            // TMReportLegacyHeader
            // 
            this.Controls.Add(this.panBack);
            this.Name = "TMReportLegacyHeader";
            this.Size = new System.Drawing.Size(686, 60);
            this.panHeader.ResumeLayout(false);
            this.panHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboReport)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panCommands.ResumeLayout(false);
            this.panArea.ResumeLayout(false);
            this.panArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboArea)).EndInit();
            this.panBack.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panHeader;
        private Infragistics.Win.Misc.UltraLabel Report_lblCaption;
        private System.Windows.Forms.PictureBox pictureBox1;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panCommands;
        private dalnetix.Client.Win.Base.UIControls.UltraButton4U cmdCancel;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboReport;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panArea;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cboArea;
        private Infragistics.Win.Misc.UltraLabel lblArea;
        private dalnetix.Client.Win.Base.UIControls.UltraButton4U cmdRunSearch;
        private dalnetix.Client.Win.Base.UIControls.UltraButton4U cmdPrint;
        private dalnetix.Client.Win.Base.UIControls.UltraButton4U cmdExport;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panBack;

    }
}
