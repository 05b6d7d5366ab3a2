namespace TelsaVio.Client.Win.App.Forms.Controls
{
    partial class SearchBothNamesStreetCityZipCTRL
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblFirstName = new Infragistics.Win.Misc.UltraLabel();
            this.txtFirstName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblLastName = new Infragistics.Win.Misc.UltraLabel();
            this.txtLastName = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblStreet = new Infragistics.Win.Misc.UltraLabel();
            this.txtStreet = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblCity = new Infragistics.Win.Misc.UltraLabel();
            this.txtCity = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.lblZip = new Infragistics.Win.Misc.UltraLabel();
            this.txtZip = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).BeginInit();
            this.grpBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBox
            // 
            this.grpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBox.Controls.Add(this.lblFirstName);
            this.grpBox.Controls.Add(this.txtFirstName);
            this.grpBox.Controls.Add(this.lblLastName);
            this.grpBox.Controls.Add(this.txtLastName);
            this.grpBox.Controls.Add(this.lblStreet);
            this.grpBox.Controls.Add(this.txtStreet);
            this.grpBox.Controls.Add(this.lblCity);
            this.grpBox.Controls.Add(this.txtCity);
            this.grpBox.Controls.Add(this.lblZip);
            this.grpBox.Controls.Add(this.txtZip);
            this.grpBox.Location = new System.Drawing.Point(0, 0);
            this.grpBox.Name = "grpBox";
            this.grpBox.Size = new System.Drawing.Size(291, 145);
            this.grpBox.TabIndex = 0;
            this.grpBox.Text = "Name and Location";
            // 
            // lblFirstName
            // 
            this.lblFirstName.Location = new System.Drawing.Point(9, 18);
            this.lblFirstName.Name = "lblFirstName";
            this.lblFirstName.Size = new System.Drawing.Size(99, 15);
            this.lblFirstName.TabIndex = 0;
            this.lblFirstName.Text = "First name:";
            // 
            // txtFirstName
            // 
            this.txtFirstName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFirstName.Location = new System.Drawing.Point(108, 14);
            this.txtFirstName.Name = "txtFirstName";
            this.txtFirstName.Size = new System.Drawing.Size(175, 24);
            this.txtFirstName.TabIndex = 1;
            this.txtFirstName.ValueChanged += new System.EventHandler(this.txt_ValueChanged);
            // 
            // lblLastName
            // 
            this.lblLastName.Location = new System.Drawing.Point(9, 43);
            this.lblLastName.Name = "lblLastName";
            this.lblLastName.Size = new System.Drawing.Size(99, 15);
            this.lblLastName.TabIndex = 2;
            this.lblLastName.Text = "Last name:";
            // 
            // txtLastName
            // 
            this.txtLastName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLastName.Location = new System.Drawing.Point(108, 39);
            this.txtLastName.Name = "txtLastName";
            this.txtLastName.Size = new System.Drawing.Size(175, 24);
            this.txtLastName.TabIndex = 3;
            this.txtLastName.ValueChanged += new System.EventHandler(this.txt_ValueChanged);
            // 
            // lblStreet
            // 
            this.lblStreet.Location = new System.Drawing.Point(9, 68);
            this.lblStreet.Name = "lblStreet";
            this.lblStreet.Size = new System.Drawing.Size(99, 15);
            this.lblStreet.TabIndex = 4;
            this.lblStreet.Text = "Street:";
            // 
            // txtStreet
            // 
            this.txtStreet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStreet.Location = new System.Drawing.Point(108, 64);
            this.txtStreet.Name = "txtStreet";
            this.txtStreet.Size = new System.Drawing.Size(175, 24);
            this.txtStreet.TabIndex = 5;
            this.txtStreet.ValueChanged += new System.EventHandler(this.txt_ValueChanged);
            // 
            // lblCity
            // 
            this.lblCity.Location = new System.Drawing.Point(9, 93);
            this.lblCity.Name = "lblCity";
            this.lblCity.Size = new System.Drawing.Size(99, 15);
            this.lblCity.TabIndex = 6;
            this.lblCity.Text = "City:";
            // 
            // txtCity
            // 
            this.txtCity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCity.Location = new System.Drawing.Point(108, 89);
            this.txtCity.Name = "txtCity";
            this.txtCity.Size = new System.Drawing.Size(175, 24);
            this.txtCity.TabIndex = 7;
            this.txtCity.ValueChanged += new System.EventHandler(this.txt_ValueChanged);
            // 
            // lblZip
            // 
            this.lblZip.Location = new System.Drawing.Point(9, 118);
            this.lblZip.Name = "lblZip";
            this.lblZip.Size = new System.Drawing.Size(99, 15);
            this.lblZip.TabIndex = 8;
            this.lblZip.Text = "ZIP:";
            // 
            // txtZip
            // 
            this.txtZip.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtZip.Location = new System.Drawing.Point(108, 114);
            this.txtZip.Name = "txtZip";
            this.txtZip.Size = new System.Drawing.Size(175, 24);
            this.txtZip.TabIndex = 9;
            this.txtZip.ValueChanged += new System.EventHandler(this.txt_ValueChanged);
            // 
            // SearchBothNamesStreetCityZipCTRL
            // 
            this.Controls.Add(this.grpBox);
            this.Name = "SearchBothNamesStreetCityZipCTRL";
            this.Size = new System.Drawing.Size(291, 145);
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).EndInit();
            this.grpBox.ResumeLayout(false);
            this.grpBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox grpBox;
        private Infragistics.Win.Misc.UltraLabel lblFirstName;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtFirstName;
        private Infragistics.Win.Misc.UltraLabel lblLastName;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtLastName;
        private Infragistics.Win.Misc.UltraLabel lblStreet;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtStreet;
        private Infragistics.Win.Misc.UltraLabel lblCity;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtCity;
        private Infragistics.Win.Misc.UltraLabel lblZip;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtZip;
    }
}
