namespace welvolor.dalnetix.Client.Win.App.Forms.Controls
{
    partial class SearchCityCTRL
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.grpCity = new Infragistics.Win.Misc.UltraGroupBox();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.lblCity = new Infragistics.Win.Misc.UltraLabel();
            this.teCity = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblStreet = new Infragistics.Win.Misc.UltraLabel();
            this.txtStreet = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblZip = new Infragistics.Win.Misc.UltraLabel();
            this.txtZip = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.grpCity)).BeginInit();
            this.grpCity.SuspendLayout();
            this.tlpMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teCity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStreet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtZip)).BeginInit();
            this.SuspendLayout();
            // 
            // grpCity
            // 
            this.grpCity.Controls.Add(this.tlpMain);
            this.grpCity.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpCity.Location = new System.Drawing.Point(0, 0);
            this.grpCity.Name = "grpCity";
            this.grpCity.Size = new System.Drawing.Size(458, 43);
            this.grpCity.TabIndex = 0;
            this.grpCity.Text = "Geographic location (City)";
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 6;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tlpMain.Controls.Add(this.lblCity, 0, 0);
            this.tlpMain.Controls.Add(this.teCity, 1, 0);
            this.tlpMain.Controls.Add(this.lblStreet, 2, 0);
            this.tlpMain.Controls.Add(this.txtStreet, 3, 0);
            this.tlpMain.Controls.Add(this.lblZip, 4, 0);
            this.tlpMain.Controls.Add(this.txtZip, 5, 0);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(3, 16);
            this.tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 1;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Size = new System.Drawing.Size(452, 24);
            this.tlpMain.TabIndex = 7;
            // 
            // lblCity
            // 
            this.lblCity.AutoSize = true;
            this.lblCity.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.lblCity.Location = new System.Drawing.Point(0, 0);
            this.lblCity.Margin = new System.Windows.Forms.Padding(0);
            this.lblCity.Name = "lblCity";
            this.lblCity.Padding = new System.Drawing.Size(10, 4);
            this.lblCity.Size = new System.Drawing.Size(47, 22);
            this.lblCity.TabIndex = 0;
            this.lblCity.Text = "City:";
            // 
            // teCity
            // 
            this.teCity.AutoSize = false;
            this.teCity.Dock = System.Windows.Forms.DockStyle.Top;
            this.teCity.Location = new System.Drawing.Point(47, 0);
            this.teCity.Margin = new System.Windows.Forms.Padding(0);
            this.teCity.Name = "teCity";
            this.teCity.Size = new System.Drawing.Size(100, 21);
            this.teCity.TabIndex = 1;
            this.teCity.TextChanged += new System.EventHandler(this.teCity_TextChanged);
            // 
            // lblStreet
            // 
            this.lblStreet.AutoSize = true;
            this.lblStreet.Location = new System.Drawing.Point(147, 0);
            this.lblStreet.Margin = new System.Windows.Forms.Padding(0);
            this.lblStreet.Name = "lblStreet";
            this.lblStreet.Padding = new System.Drawing.Size(10, 4);
            this.lblStreet.Size = new System.Drawing.Size(58, 22);
            this.lblStreet.TabIndex = 4;
            this.lblStreet.Text = "Street:";
            // 
            // txtStreet
            // 
            this.txtStreet.AutoSize = false;
            this.txtStreet.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtStreet.Location = new System.Drawing.Point(205, 0);
            this.txtStreet.Margin = new System.Windows.Forms.Padding(0);
            this.txtStreet.Name = "txtStreet";
            this.txtStreet.Size = new System.Drawing.Size(100, 21);
            this.txtStreet.TabIndex = 3;
            this.txtStreet.TextChanged += new System.EventHandler(this.txtStreet_TextChanged);
            // 
            // lblZip
            // 
            this.lblZip.AutoSize = true;
            this.lblZip.Location = new System.Drawing.Point(305, 0);
            this.lblZip.Margin = new System.Windows.Forms.Padding(0);
            this.lblZip.Name = "lblZip";
            this.lblZip.Padding = new System.Drawing.Size(10, 4);
            this.lblZip.Size = new System.Drawing.Size(45, 22);
            this.lblZip.TabIndex = 6;
            this.lblZip.Text = "ZIP:";
            // 
            // txtZip
            // 
            this.txtZip.Dock = System.Windows.Forms.DockStyle.Top;
            this.txtZip.Location = new System.Drawing.Point(350, 0);
            this.txtZip.Margin = new System.Windows.Forms.Padding(0);
            this.txtZip.Name = "txtZip";
            this.txtZip.Size = new System.Drawing.Size(102, 21);
            this.txtZip.TabIndex = 5;
            this.txtZip.TextChanged += new System.EventHandler(this.txtZip_TextChanged);
            // 
            // SearchCityCTRL
            // 
            this.Controls.Add(this.grpCity);
            this.Name = "SearchCityCTRL";
            this.Size = new System.Drawing.Size(458, 43);
            ((System.ComponentModel.ISupportInitialize)(this.grpCity)).EndInit();
            this.grpCity.ResumeLayout(false);
            this.tlpMain.ResumeLayout(false);
            this.tlpMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.teCity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtStreet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtZip)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox grpCity;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor teCity;
        private Infragistics.Win.Misc.UltraLabel lblCity;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtStreet;
        private Infragistics.Win.Misc.UltraLabel lblStreet;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtZip;
        private Infragistics.Win.Misc.UltraLabel lblZip;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
    }
}
