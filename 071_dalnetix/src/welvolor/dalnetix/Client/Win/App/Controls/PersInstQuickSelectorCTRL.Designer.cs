namespace welvolor.dalnetix.Client.Win.App.Controls
{
    partial class PersInstQuickSelectorCTRL
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.cmbPicker = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.btnSelectInstitution = new Infragistics.Win.Misc.UltraButton();
            this.btnSelectPerson = new Infragistics.Win.Misc.UltraButton();
            this.ttManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.cmbPicker)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbPicker
            // 
            appearance1.FontData.SizeInPoints = 10F;
            this.cmbPicker.Appearance = appearance1;
            this.cmbPicker.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Suggest;
            this.cmbPicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbPicker.Location = new System.Drawing.Point(0, 0);
            this.cmbPicker.Name = "cmbPicker";
            this.cmbPicker.Size = new System.Drawing.Size(233, 24);
            this.cmbPicker.TabIndex = 0;
            this.cmbPicker.SelectionChanged += new System.EventHandler(this.cmbPicker_SelectionChanged);
            this.cmbPicker.TextChanged += new System.EventHandler(this.cmbPicker_TextChanged);
            this.cmbPicker.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbPicker_KeyPress);
            // 
            // btnSelectInstitution
            // 
            this.btnSelectInstitution.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSelectInstitution.Location = new System.Drawing.Point(265, 0);
            this.btnSelectInstitution.Name = "btnSelectInstitution";
            this.btnSelectInstitution.Size = new System.Drawing.Size(22, 32);
            this.btnSelectInstitution.TabIndex = 1;
            this.btnSelectInstitution.Click += new System.EventHandler(this.btnSelectInstitution_Click);
            // 
            // btnSelectPerson
            // 
            this.btnSelectPerson.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSelectPerson.Location = new System.Drawing.Point(233, 0);
            this.btnSelectPerson.Name = "btnSelectPerson";
            this.btnSelectPerson.Size = new System.Drawing.Size(32, 32);
            this.btnSelectPerson.TabIndex = 2;
            this.btnSelectPerson.Click += new System.EventHandler(this.btnSelectPerson_Click);
            // 
            // ttManager
            // 
            this.ttManager.ContainingControl = this;
            // 
            // PersInstQuickSelectorCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbPicker);
            this.Controls.Add(this.btnSelectPerson);
            this.Controls.Add(this.btnSelectInstitution);
            this.Name = "PersInstQuickSelectorCTRL";
            this.Size = new System.Drawing.Size(287, 32);
            ((System.ComponentModel.ISupportInitialize)(this.cmbPicker)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbPicker;
        private Infragistics.Win.Misc.UltraButton btnSelectInstitution;
        private Infragistics.Win.Misc.UltraButton btnSelectPerson;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ttManager;
    }
}
