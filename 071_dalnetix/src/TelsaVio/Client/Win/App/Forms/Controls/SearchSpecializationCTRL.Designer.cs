namespace TelsaVio.Client.Win.App.Forms.Controls
{
    partial class SearchSpecializationCTRL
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.grpBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.lstSpecializations = new System.Windows.Forms.CheckedListBox();
            this.chkSpecialization2 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkSpecialization3 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmdClear = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).BeginInit();
            this.grpBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBox
            // 
            this.grpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBox.Controls.Add(this.lstSpecializations);
            this.grpBox.Controls.Add(this.chkSpecialization2);
            this.grpBox.Controls.Add(this.chkSpecialization3);
            this.grpBox.Controls.Add(this.cmdClear);
            this.grpBox.Location = new System.Drawing.Point(0, 0);
            this.grpBox.Name = "grpBox";
            this.grpBox.Size = new System.Drawing.Size(288, 107);
            this.grpBox.TabIndex = 0;
            this.grpBox.Text = "Specialization";
            // 
            // lstSpecializations
            // 
            this.lstSpecializations.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lstSpecializations.CheckOnClick = true;
            this.lstSpecializations.DisplayMember = "SpecializationName";
            this.lstSpecializations.IntegralHeight = false;
            this.lstSpecializations.Location = new System.Drawing.Point(7, 17);
            this.lstSpecializations.Name = "lstSpecializations";
            this.lstSpecializations.Size = new System.Drawing.Size(246, 48);
            this.lstSpecializations.TabIndex = 1;
            this.lstSpecializations.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstSpecializations_ItemCheck);
            // 
            // chkSpecialization2
            // 
            this.chkSpecialization2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkSpecialization2.Checked = true;
            this.chkSpecialization2.Location = new System.Drawing.Point(7, 69);
            this.chkSpecialization2.Name = "chkSpecialization2";
            this.chkSpecialization2.Size = new System.Drawing.Size(246, 16);
            this.chkSpecialization2.TabIndex = 2;
            this.chkSpecialization2.Text = "Search also in 2nd specialization";
            // 
            // chkSpecialization3
            // 
            this.chkSpecialization3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkSpecialization3.Checked = true;
            this.chkSpecialization3.Location = new System.Drawing.Point(7, 87);
            this.chkSpecialization3.Name = "chkSpecialization3";
            this.chkSpecialization3.Size = new System.Drawing.Size(246, 16);
            this.chkSpecialization3.TabIndex = 3;
            this.chkSpecialization3.Text = "Search also in 3rd specialization";
            // 
            // cmdClear
            // 
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdClear.Appearance = appearance1;
            this.cmdClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClear.ForeColor = System.Drawing.Color.Firebrick;
            this.cmdClear.Location = new System.Drawing.Point(259, 17);
            this.cmdClear.Name = "cmdClear";
            this.cmdClear.Size = new System.Drawing.Size(22, 22);
            this.cmdClear.TabIndex = 4;
            this.cmdClear.Click += new System.EventHandler(this.cmdClear_Click);
            // 
            // SearchSpecializationCTRL
            // 
            this.Controls.Add(this.grpBox);
            this.Name = "SearchSpecializationCTRL";
            this.Size = new System.Drawing.Size(288, 107);
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).EndInit();
            this.grpBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox grpBox;
        private System.Windows.Forms.CheckedListBox lstSpecializations;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkSpecialization2;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkSpecialization3;
        private Infragistics.Win.Misc.UltraButton cmdClear;
    }
}
