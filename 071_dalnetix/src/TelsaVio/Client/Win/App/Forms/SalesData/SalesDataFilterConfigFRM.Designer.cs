namespace TelsaVio.Client.Win.App.Forms.SalesData
{
    partial class SalesDataFilterConfigFRM
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SalesDataFilterConfigFRM));
            this.pnlTop = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.grpFilter = new Infragistics.Win.Misc.UltraGroupBox();
            this.chkPivoted = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.optProdPrice = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.salesDataCompactCTRL1 = new TelsaVio.Client.Win.App.Controls.SalesData.SalesDataCompactCTRL();
            this.cmdDefault = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
            this.cmdConfig = new Infragistics.Win.Misc.UltraButton();
            this.chkGroupByWarehouse = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ((System.Windows.Forms.Control)(this.pnlTop)).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpFilter)).BeginInit();
            ((System.Windows.Forms.Control)(this.grpFilter)).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.optProdPrice)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            ((System.Windows.Forms.Control)(this.pnlTop)).Controls.Add((System.Windows.Forms.Control)(this.grpFilter));
            ((System.Windows.Forms.Control)(this.pnlTop)).Dock = System.Windows.Forms.DockStyle.Fill;
            ((System.Windows.Forms.Control)(this.pnlTop)).Location = new System.Drawing.Point(0, 0);
            ((System.Windows.Forms.Control)(this.pnlTop)).Name = "pnlTop";
            ((System.Windows.Forms.Control)(this.pnlTop)).Size = new System.Drawing.Size(685, 128);
            ((System.Windows.Forms.Control)(this.pnlTop)).TabIndex = 61;
            // 
            // grpFilter
            // 
            ((System.Windows.Forms.Control)(this.grpFilter)).Controls.Add((System.Windows.Forms.Control)(this.chkGroupByWarehouse));
            ((System.Windows.Forms.Control)(this.grpFilter)).Controls.Add((System.Windows.Forms.Control)(this.chkPivoted));
            ((System.Windows.Forms.Control)(this.grpFilter)).Controls.Add((System.Windows.Forms.Control)(this.optProdPrice));
            ((System.Windows.Forms.Control)(this.grpFilter)).Controls.Add((System.Windows.Forms.Control)(this.salesDataCompactCTRL1));
            ((System.Windows.Forms.Control)(this.grpFilter)).Controls.Add((System.Windows.Forms.Control)(this.cmdDefault));
            ((System.Windows.Forms.Control)(this.grpFilter)).Controls.Add((System.Windows.Forms.Control)(this.cmdConfig));
            ((System.Windows.Forms.Control)(this.grpFilter)).Dock = System.Windows.Forms.DockStyle.Fill;
            ((System.Windows.Forms.Control)(this.grpFilter)).Location = new System.Drawing.Point(0, 0);
            ((System.Windows.Forms.Control)(this.grpFilter)).Name = "grpFilter";
            ((System.Windows.Forms.Control)(this.grpFilter)).Size = new System.Drawing.Size(685, 128);
            ((System.Windows.Forms.Control)(this.grpFilter)).TabIndex = 0;
            ((System.Windows.Forms.Control)(this.grpFilter)).Text = "Filter Configuration:";
            // 
            // chkPivoted
            // 
            ((System.Windows.Forms.Control)(this.chkPivoted)).Location = new System.Drawing.Point(502, 16);
            ((System.Windows.Forms.Control)(this.chkPivoted)).Name = "chkPivoted";
            ((System.Windows.Forms.Control)(this.chkPivoted)).Size = new System.Drawing.Size(191, 20);
            ((System.Windows.Forms.Control)(this.chkPivoted)).TabIndex = 8;
            ((System.Windows.Forms.Control)(this.chkPivoted)).Text = "Show timeline development";
            this.chkPivoted.CheckedChanged += new System.EventHandler(this.chkPivoted_CheckedChanged);
            // 
            // optProdPrice
            // 
            ((System.Windows.Forms.Control)(this.optProdPrice)).Enabled = false;
            this.optProdPrice.ItemOrigin = new System.Drawing.Point(5, 3);
            valueListItem1.DataValue = "Count";
            valueListItem1.DisplayText = "Count";
            valueListItem2.DataValue = "Price";
            valueListItem2.DisplayText = "Price";
            this.optProdPrice.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2});
            this.optProdPrice.ItemSpacingHorizontal = 10;
            ((System.Windows.Forms.Control)(this.optProdPrice)).Location = new System.Drawing.Point(502, 39);
            ((System.Windows.Forms.Control)(this.optProdPrice)).Name = "optProdPrice";
            ((System.Windows.Forms.Control)(this.optProdPrice)).Size = new System.Drawing.Size(155, 37);
            ((System.Windows.Forms.Control)(this.optProdPrice)).TabIndex = 7;
            // 
            // salesDataCompactCTRL1
            // 
            ((System.Windows.Forms.Control)(this.salesDataCompactCTRL1)).Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Bottom)));
            this.salesDataCompactCTRL1.BrandsGrouping = false;
            this.salesDataCompactCTRL1.IGStyleSetName = "";
            ((System.Windows.Forms.Control)(this.salesDataCompactCTRL1)).Location = new System.Drawing.Point(8, 16);
            ((System.Windows.Forms.Control)(this.salesDataCompactCTRL1)).Name = "salesDataCompactCTRL1";
            ((System.Windows.Forms.Control)(this.salesDataCompactCTRL1)).Size = new System.Drawing.Size(488, 84);
            ((System.Windows.Forms.Control)(this.salesDataCompactCTRL1)).TabIndex = 1;
            // 
            // cmdDefault
            // 
            ((System.Windows.Forms.Control)(this.cmdDefault)).Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdDefault.BorderShadowColor = System.Drawing.Color.Empty;
            this.cmdDefault.Image = ((object)(resources.GetObject("cmdDefault.Image")));
            ((System.Windows.Forms.Control)(this.cmdDefault)).Location = new System.Drawing.Point(663, 60);
            ((System.Windows.Forms.Control)(this.cmdDefault)).Name = "cmdDefault";
            ((System.Windows.Forms.Control)(this.cmdDefault)).Size = new System.Drawing.Size(16, 16);
            ((System.Windows.Forms.Control)(this.cmdDefault)).TabIndex = 5;
            ((System.Windows.Forms.Control)(this.cmdDefault)).Click += new System.EventHandler(this.cmdDefault_Click);
            // 
            // cmdConfig
            // 
            ((System.Windows.Forms.Control)(this.cmdConfig)).Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            ((System.Windows.Forms.Control)(this.cmdConfig)).Location = new System.Drawing.Point(599, 98);
            ((System.Windows.Forms.Control)(this.cmdConfig)).Name = "cmdConfig";
            ((System.Windows.Forms.Control)(this.cmdConfig)).Size = new System.Drawing.Size(80, 24);
            ((System.Windows.Forms.Control)(this.cmdConfig)).TabIndex = 0;
            ((System.Windows.Forms.Control)(this.cmdConfig)).Text = "Configure";
            ((System.Windows.Forms.Control)(this.cmdConfig)).Click += new System.EventHandler(this.cmdConfig_Click);
            // 
            // chkGroupByWarehouse
            // 
            ((System.Windows.Forms.Control)(this.chkGroupByWarehouse)).Location = new System.Drawing.Point(502, 77);
            ((System.Windows.Forms.Control)(this.chkGroupByWarehouse)).Name = "chkGroupByWarehouse";
            ((System.Windows.Forms.Control)(this.chkGroupByWarehouse)).Size = new System.Drawing.Size(155, 20);
            ((System.Windows.Forms.Control)(this.chkGroupByWarehouse)).TabIndex = 9;
            ((System.Windows.Forms.Control)(this.chkGroupByWarehouse)).Text = "Show distributor";
            // 
            // SalesDataFilterConfigFRM
            // 
            this.Controls.Add((System.Windows.Forms.Control)(this.pnlTop));
            this.Name = "SalesDataFilterConfigFRM";
            this.Size = new System.Drawing.Size(685, 128);
            ((System.Windows.Forms.Control)(this.pnlTop)).ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpFilter)).EndInit();
            ((System.Windows.Forms.Control)(this.grpFilter)).ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.optProdPrice)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL pnlTop;
        private Infragistics.Win.Misc.UltraGroupBox grpFilter;
        private Infragistics.Win.Misc.UltraButton cmdConfig;
        private Infragistics.Win.UltraWinEditors.UltraPictureBox cmdDefault;
        private TelsaVio.Client.Win.App.Controls.SalesData.SalesDataCompactCTRL salesDataCompactCTRL1;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkPivoted;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet optProdPrice;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkGroupByWarehouse;
    }
}
