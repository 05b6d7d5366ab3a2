namespace welvolor.dalnetix.Client.Win.App.Controls
{
    partial class UltraTextEditorWithEditorCTRL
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtPicker = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.btnDetail = new Infragistics.Win.Misc.UltraButton();
            this.ttManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.txtPicker)).BeginInit();
            this.SuspendLayout();
            // 
            // txtPicker
            // 
            this.txtPicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtPicker.Location = new System.Drawing.Point(0, 0);
            this.txtPicker.Multiline = true;
            this.txtPicker.Name = "txtPicker";
            this.txtPicker.ShowOverflowIndicator = true;
            this.txtPicker.Size = new System.Drawing.Size(255, 32);
            this.txtPicker.TabIndex = 0;
            this.txtPicker.ValueChanged += new System.EventHandler(this.txtPicker_TextChanged);
            this.txtPicker.TextChanged += new System.EventHandler(this.txtPicker_TextChanged);
            this.txtPicker.Validated += new System.EventHandler(this.txtPicker_Validated);
            // 
            // btnDetail
            // 
            this.btnDetail.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnDetail.Location = new System.Drawing.Point(255, 0);
            this.btnDetail.Name = "btnDetail";
            this.btnDetail.Size = new System.Drawing.Size(32, 32);
            this.btnDetail.TabIndex = 3;
            this.btnDetail.Click += new System.EventHandler(this.btnDetail_Click);
            // 
            // ttManager
            // 
            this.ttManager.ContainingControl = this;
            // 
            // UltraTextEditorWithEditorCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtPicker);
            this.Controls.Add(this.btnDetail);
            this.Name = "UltraTextEditorWithEditorCTRL";
            this.Size = new System.Drawing.Size(287, 32);
            ((System.ComponentModel.ISupportInitialize)(this.txtPicker)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtPicker;
        private Infragistics.Win.Misc.UltraButton btnDetail;
        private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ttManager;
    }
}
