namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract
{
    partial class SearchCustomFieldCTRL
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
            this.cmbField = new System.Windows.Forms.ComboBox();
            this.cmbRelation = new System.Windows.Forms.ComboBox();
            this.txtValue = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.cmdAdd = new Infragistics.Win.Misc.UltraButton();
            this.lstConditions = new System.Windows.Forms.ListBox();
            this.cmdRemove = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).BeginInit();
            this.grpBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBox
            // 
            this.grpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBox.Controls.Add(this.cmbField);
            this.grpBox.Controls.Add(this.cmbRelation);
            this.grpBox.Controls.Add(this.txtValue);
            this.grpBox.Controls.Add(this.cmdAdd);
            this.grpBox.Controls.Add(this.lstConditions);
            this.grpBox.Controls.Add(this.cmdRemove);
            this.grpBox.Location = new System.Drawing.Point(0, 0);
            this.grpBox.Name = "grpBox";
            this.grpBox.Size = new System.Drawing.Size(292, 183);
            this.grpBox.TabIndex = 0;
            this.grpBox.Text = "Custom fields";
            // 
            // cmbField
            // 
            this.cmbField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbField.DisplayMember = "DisplayName";
            this.cmbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbField.Location = new System.Drawing.Point(7, 17);
            this.cmbField.Name = "cmbField";
            this.cmbField.Size = new System.Drawing.Size(278, 24);
            this.cmbField.TabIndex = 1;
            // 
            // cmbRelation
            // 
            this.cmbRelation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRelation.Location = new System.Drawing.Point(7, 45);
            this.cmbRelation.Name = "cmbRelation";
            this.cmbRelation.Size = new System.Drawing.Size(50, 24);
            this.cmbRelation.TabIndex = 2;
            // 
            // txtValue
            // 
            this.txtValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtValue.Location = new System.Drawing.Point(61, 45);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(160, 24);
            this.txtValue.TabIndex = 3;
            // 
            // cmdAdd
            // 
            this.cmdAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAdd.Location = new System.Drawing.Point(225, 45);
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Size = new System.Drawing.Size(60, 24);
            this.cmdAdd.TabIndex = 4;
            this.cmdAdd.Text = "Add";
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // lstConditions
            // 
            this.lstConditions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lstConditions.IntegralHeight = false;
            this.lstConditions.Location = new System.Drawing.Point(7, 74);
            this.lstConditions.Name = "lstConditions";
            this.lstConditions.Size = new System.Drawing.Size(250, 102);
            this.lstConditions.TabIndex = 5;
            this.lstConditions.SelectedIndexChanged += new System.EventHandler(this.lstConditions_SelectedIndexChanged);
            // 
            // cmdRemove
            // 
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdRemove.Appearance = appearance1;
            this.cmdRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdRemove.Enabled = false;
            this.cmdRemove.ForeColor = System.Drawing.Color.Firebrick;
            this.cmdRemove.Location = new System.Drawing.Point(263, 74);
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Size = new System.Drawing.Size(22, 22);
            this.cmdRemove.TabIndex = 6;
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // SearchCustomFieldCTRL
            // 
            this.Controls.Add(this.grpBox);
            this.Name = "SearchCustomFieldCTRL";
            this.Size = new System.Drawing.Size(292, 183);
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).EndInit();
            this.grpBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox grpBox;
        private System.Windows.Forms.ComboBox cmbField;
        private System.Windows.Forms.ComboBox cmbRelation;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtValue;
        private Infragistics.Win.Misc.UltraButton cmdAdd;
        private System.Windows.Forms.ListBox lstConditions;
        private Infragistics.Win.Misc.UltraButton cmdRemove;
    }
}
