namespace welvolor.dalnetix.Client.Win.App.Controls
{
    partial class AddressEditCTRL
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.grpAddress = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblZIPIcon = new Infragistics.Win.Misc.UltraLabel();
            this.lblStreetIcon = new Infragistics.Win.Misc.UltraLabel();
            this.lblCityIcon = new Infragistics.Win.Misc.UltraLabel();
            this.lblDistrictIcon = new Infragistics.Win.Misc.UltraLabel();
            this.lblBuildingNumber = new Infragistics.Win.Misc.UltraLabel();
            this.txtBuldingNumber = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.txtCity = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lstDistrict = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblDistrict = new Infragistics.Win.Misc.UltraLabel();
            this.lblCity = new Infragistics.Win.Misc.UltraLabel();
            this.lblZip = new Infragistics.Win.Misc.UltraLabel();
            this.lblLine1 = new Infragistics.Win.Misc.UltraLabel();
            this.txtLine1 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.txtZip = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            ((System.ComponentModel.ISupportInitialize)(this.grpAddress)).BeginInit();
            this.grpAddress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtBuldingNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstDistrict)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLine1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtZip)).BeginInit();
            this.SuspendLayout();
            // 
            // grpAddress
            // 
            this.grpAddress.Controls.Add(this.lblZIPIcon);
            this.grpAddress.Controls.Add(this.lblStreetIcon);
            this.grpAddress.Controls.Add(this.lblCityIcon);
            this.grpAddress.Controls.Add(this.lblDistrictIcon);
            this.grpAddress.Controls.Add(this.lblBuildingNumber);
            this.grpAddress.Controls.Add(this.txtBuldingNumber);
            this.grpAddress.Controls.Add(this.txtCity);
            this.grpAddress.Controls.Add(this.lstDistrict);
            this.grpAddress.Controls.Add(this.lblDistrict);
            this.grpAddress.Controls.Add(this.lblCity);
            this.grpAddress.Controls.Add(this.lblZip);
            this.grpAddress.Controls.Add(this.lblLine1);
            this.grpAddress.Controls.Add(this.txtLine1);
            this.grpAddress.Controls.Add(this.txtZip);
            this.grpAddress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpAddress.Location = new System.Drawing.Point(0, 0);
            this.grpAddress.Name = "grpAddress";
            this.grpAddress.Size = new System.Drawing.Size(301, 140);
            this.grpAddress.TabIndex = 7;
            this.grpAddress.Text = "Address";
            // 
            // lblZIPIcon
            // 
            this.lblZIPIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblZIPIcon.Location = new System.Drawing.Point(198, 102);
            this.lblZIPIcon.Margin = new System.Windows.Forms.Padding(1);
            this.lblZIPIcon.Name = "lblZIPIcon";
            this.lblZIPIcon.Size = new System.Drawing.Size(21, 21);
            this.lblZIPIcon.TabIndex = 27;
            // 
            // lblStreetIcon
            // 
            this.lblStreetIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStreetIcon.Location = new System.Drawing.Point(277, 58);
            this.lblStreetIcon.Margin = new System.Windows.Forms.Padding(1);
            this.lblStreetIcon.Name = "lblStreetIcon";
            this.lblStreetIcon.Size = new System.Drawing.Size(21, 21);
            this.lblStreetIcon.TabIndex = 26;
            // 
            // lblCityIcon
            // 
            this.lblCityIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCityIcon.Location = new System.Drawing.Point(277, 36);
            this.lblCityIcon.Margin = new System.Windows.Forms.Padding(1);
            this.lblCityIcon.Name = "lblCityIcon";
            this.lblCityIcon.Size = new System.Drawing.Size(21, 21);
            this.lblCityIcon.TabIndex = 25;
            // 
            // lblDistrictIcon
            // 
            this.lblDistrictIcon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDistrictIcon.Location = new System.Drawing.Point(277, 14);
            this.lblDistrictIcon.Margin = new System.Windows.Forms.Padding(1);
            this.lblDistrictIcon.Name = "lblDistrictIcon";
            this.lblDistrictIcon.Size = new System.Drawing.Size(21, 21);
            this.lblDistrictIcon.TabIndex = 24;
            // 
            // lblBuildingNumber
            // 
            this.lblBuildingNumber.Location = new System.Drawing.Point(10, 84);
            this.lblBuildingNumber.Name = "lblBuildingNumber";
            this.lblBuildingNumber.Size = new System.Drawing.Size(83, 13);
            this.lblBuildingNumber.TabIndex = 23;
            this.lblBuildingNumber.Text = "Building no.:";
            // 
            // txtBuldingNumber
            // 
            this.txtBuldingNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBuldingNumber.Location = new System.Drawing.Point(95, 80);
            this.txtBuldingNumber.Margin = new System.Windows.Forms.Padding(2);
            this.txtBuldingNumber.Name = "txtBuldingNumber";
            this.txtBuldingNumber.Size = new System.Drawing.Size(100, 21);
            this.txtBuldingNumber.TabIndex = 4;
            this.txtBuldingNumber.Validated += new System.EventHandler(this.OnAddressChangeRequested);
            // 
            // txtCity
            // 
            this.txtCity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCity.Location = new System.Drawing.Point(95, 36);
            this.txtCity.Margin = new System.Windows.Forms.Padding(2);
            this.txtCity.Name = "txtCity";
            this.txtCity.Size = new System.Drawing.Size(179, 21);
            this.txtCity.TabIndex = 2;
            this.txtCity.SelectionChangeCommitted += new System.EventHandler(this.txtCity_SelectionChanged);
            this.txtCity.ValueChanged += new System.EventHandler(this.txtCity_ValueChanged);
            this.txtCity.Validated += new System.EventHandler(this.txtCity_Validated);
            // 
            // lstDistrict
            // 
            this.lstDistrict.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lstDistrict.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            this.lstDistrict.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.lstDistrict.Location = new System.Drawing.Point(95, 14);
            this.lstDistrict.Margin = new System.Windows.Forms.Padding(2);
            this.lstDistrict.Name = "lstDistrict";
            this.lstDistrict.Size = new System.Drawing.Size(179, 21);
            this.lstDistrict.TabIndex = 1;
            this.lstDistrict.SelectionChangeCommitted += new System.EventHandler(this.lstDistrict_SelectionChanged);
            this.lstDistrict.ValueChanged += new System.EventHandler(this.lstDistrict_ValueChanged);
            this.lstDistrict.Validated += new System.EventHandler(this.lstDistrict_Validated);
            // 
            // lblDistrict
            // 
            this.lblDistrict.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDistrict.Location = new System.Drawing.Point(10, 19);
            this.lblDistrict.Name = "lblDistrict";
            this.lblDistrict.Size = new System.Drawing.Size(66, 13);
            this.lblDistrict.TabIndex = 20;
            this.lblDistrict.Text = "District:";
            // 
            // lblCity
            // 
            this.lblCity.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCity.Location = new System.Drawing.Point(10, 40);
            this.lblCity.Name = "lblCity";
            this.lblCity.Size = new System.Drawing.Size(83, 13);
            this.lblCity.TabIndex = 18;
            this.lblCity.Text = "City:";
            // 
            // lblZip
            // 
            this.lblZip.Location = new System.Drawing.Point(10, 106);
            this.lblZip.Name = "lblZip";
            this.lblZip.Size = new System.Drawing.Size(83, 13);
            this.lblZip.TabIndex = 16;
            this.lblZip.Text = "Zip:";
            // 
            // lblLine1
            // 
            this.lblLine1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLine1.Location = new System.Drawing.Point(10, 62);
            this.lblLine1.Name = "lblLine1";
            this.lblLine1.Size = new System.Drawing.Size(83, 13);
            this.lblLine1.TabIndex = 10;
            this.lblLine1.Text = "Street:";
            // 
            // txtLine1
            // 
            this.txtLine1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLine1.Location = new System.Drawing.Point(95, 58);
            this.txtLine1.Margin = new System.Windows.Forms.Padding(2);
            this.txtLine1.Name = "txtLine1";
            this.txtLine1.Size = new System.Drawing.Size(179, 21);
            this.txtLine1.TabIndex = 3;
            this.txtLine1.SelectionChangeCommitted += new System.EventHandler(this.txtLine1_SelectionChanged);
            this.txtLine1.ValueChanged += new System.EventHandler(this.txtLine1_ValueChanged);
            this.txtLine1.Validated += new System.EventHandler(this.txtLine1_Validated);
            // 
            // txtZip
            // 
            this.txtZip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtZip.Location = new System.Drawing.Point(95, 102);
            this.txtZip.Margin = new System.Windows.Forms.Padding(2);
            this.txtZip.Name = "txtZip";
            this.txtZip.Size = new System.Drawing.Size(100, 21);
            this.txtZip.TabIndex = 5;
            this.txtZip.ValueChanged += new System.EventHandler(this.txtZip_ValueChanged);
            this.txtZip.Validated += new System.EventHandler(this.OnAddressChangeRequested);
            // 
            // AddressEditCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpAddress);
            this.Name = "AddressEditCTRL";
            this.Size = new System.Drawing.Size(301, 140);
            ((System.ComponentModel.ISupportInitialize)(this.grpAddress)).EndInit();
            this.grpAddress.ResumeLayout(false);
            this.grpAddress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtBuldingNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstDistrict)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLine1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtZip)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox grpAddress;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor lstDistrict;
        private Infragistics.Win.Misc.UltraLabel lblDistrict;
        private Infragistics.Win.Misc.UltraLabel lblCity;
        private Infragistics.Win.Misc.UltraLabel lblZip;
        private Infragistics.Win.Misc.UltraLabel lblLine1;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor txtLine1;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor txtZip;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor txtCity;
        private Infragistics.Win.Misc.UltraLabel lblBuildingNumber;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor txtBuldingNumber;
        private Infragistics.Win.Misc.UltraLabel lblStreetIcon;
        private Infragistics.Win.Misc.UltraLabel lblCityIcon;
        private Infragistics.Win.Misc.UltraLabel lblDistrictIcon;
        private Infragistics.Win.Misc.UltraLabel lblZIPIcon;
    }
}
