namespace welvolor.dalnetix.Client.Win.App.Controls
{
    partial class PersInstSelectorCTRL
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtPicker = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.btnDelete = new Infragistics.Win.Misc.UltraButton();
            this.btnDetail = new Infragistics.Win.Misc.UltraButton();
            this.btnSelectInstitution = new Infragistics.Win.Misc.UltraButton();
            this.btnSelectPerson = new Infragistics.Win.Misc.UltraButton();
            this.ttManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.txtPicker)).BeginInit();
            this.SuspendLayout();
            // 
            // txtPicker
            // 
            this.txtPicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPicker.Location = new System.Drawing.Point(0, 0);
            this.txtPicker.Name = "cmbPicker";
            this.txtPicker.ReadOnly = true;
            this.txtPicker.Size = new System.Drawing.Size(169, 24);
            this.txtPicker.TabIndex = 0;
            // 
            // btnDelete
            // 
            this.btnDelete.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnDelete.Location = new System.Drawing.Point(255, 0);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(32, 32);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnDetail
            // 
            this.btnDetail.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnDetail.Location = new System.Drawing.Point(223, 0);
            this.btnDetail.Name = "btnDetail";
            this.btnDetail.Size = new System.Drawing.Size(32, 32);
            this.btnDetail.TabIndex = 3;
            this.btnDetail.Click += new System.EventHandler(this.btnDetail_Click);
            // 
            // btnSelectInstitution
            // 
            this.btnSelectInstitution.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSelectInstitution.Location = new System.Drawing.Point(201, 0);
            this.btnSelectInstitution.Name = "btnSelectInstitution";
            this.btnSelectInstitution.Size = new System.Drawing.Size(22, 32);
            this.btnSelectInstitution.TabIndex = 1;
            this.btnSelectInstitution.Click += new System.EventHandler(this.btnSelectInstitution_Click);
            // 
            // btnSelectPerson
            // 
            this.btnSelectPerson.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnSelectPerson.Location = new System.Drawing.Point(169, 0);
            this.btnSelectPerson.Name = "btnSelectPerson";
            this.btnSelectPerson.Size = new System.Drawing.Size(32, 32);
            this.btnSelectPerson.TabIndex = 2;
            this.btnSelectPerson.Click += new System.EventHandler(this.btnSelectPerson_Click);
            // 
            // ttManager
            // 
            this.ttManager.ContainingControl = this;
            // 
            // PersInstSelectorCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtPicker);
            this.Controls.Add(this.btnSelectPerson);
            this.Controls.Add(this.btnSelectInstitution);
            this.Controls.Add(this.btnDetail);
            this.Controls.Add(this.btnDelete);
            this.Name = "PersInstSelectorCTRL";
            this.Size = new System.Drawing.Size(287, 32);
            ((System.ComponentModel.ISupportInitialize)(this.txtPicker)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPicker;
        private Infragistics.Win.Misc.UltraButton btnSelectInstitution;
        private Infragistics.Win.Misc.UltraButton btnSelectPerson;
        private Infragistics.Win.Misc.UltraButton btnDetail;
        private Infragistics.Win.Misc.UltraButton btnDelete;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ttManager;
    }
}
