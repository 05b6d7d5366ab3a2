namespace TelsaVio.Client.Win.App.Forms.Controls
{
    partial class SearchLocationCTRL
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
            this.lstDistricts = new System.Windows.Forms.CheckedListBox();
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).BeginInit();
            this.grpBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBox
            // 
            this.grpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBox.Controls.Add(this.lstDistricts);
            this.grpBox.Location = new System.Drawing.Point(0, 0);
            this.grpBox.Name = "grpBox";
            this.grpBox.Size = new System.Drawing.Size(261, 107);
            this.grpBox.TabIndex = 0;
            this.grpBox.Text = "Geographic Location";
            // 
            // lstDistricts
            // 
            this.lstDistricts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lstDistricts.CheckOnClick = true;
            this.lstDistricts.DisplayMember = "GeoUnitName";
            this.lstDistricts.IntegralHeight = false;
            this.lstDistricts.Location = new System.Drawing.Point(7, 17);
            this.lstDistricts.Name = "lstDistricts";
            this.lstDistricts.Size = new System.Drawing.Size(247, 83);
            this.lstDistricts.TabIndex = 1;
            this.lstDistricts.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstDistricts_ItemCheck);
            // 
            // SearchLocationCTRL
            // 
            this.Controls.Add(this.grpBox);
            this.Name = "SearchLocationCTRL";
            this.Size = new System.Drawing.Size(261, 107);
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).EndInit();
            this.grpBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox grpBox;
        private System.Windows.Forms.CheckedListBox lstDistricts;
    }
}
