namespace welvolor.dalnetix.Client.Win.App.Forms.Requests
{
    partial class UpdateRequestTypeSelectorFRM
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.panBody = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.panHeader = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.lblURTypeHeader = new Infragistics.Win.Misc.UltraLabel();
            this.panBottom = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.cmdCancel = new Infragistics.Win.Misc.UltraButton();
            this.cmdOk = new Infragistics.Win.Misc.UltraButton();
            this.btnBack = new Infragistics.Win.Misc.UltraButton();
            this.panBody.SuspendLayout();
            this.panHeader.SuspendLayout();
            this.panBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panBody
            // 
            this.panBody.Controls.Add(this.tlpMain);
            this.panBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBody.Location = new System.Drawing.Point(0, 50);
            this.panBody.Name = "panBody";
            this.panBody.Size = new System.Drawing.Size(1015, 418);
            this.panBody.TabIndex = 0;
            // 
            // tlpMain
            // 
            this.tlpMain.AutoSize = true;
            this.tlpMain.ColumnCount = 2;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 50F));
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 1;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpMain.Size = new System.Drawing.Size(1015, 0);
            this.tlpMain.TabIndex = 0;
            // 
            // panHeader
            // 
            this.panHeader.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panHeader.Controls.Add(this.lblURTypeHeader);
            this.panHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panHeader.Location = new System.Drawing.Point(0, 0);
            this.panHeader.Name = "panHeader";
            this.panHeader.Size = new System.Drawing.Size(1015, 50);
            this.panHeader.TabIndex = 1;
            // 
            // lblURTypeHeader
            // 
            appearance1.FontData.BoldAsString = "True";
            appearance1.FontData.SizeInPoints = 14F;
            appearance1.TextHAlignAsString = "Center";
            appearance1.TextVAlignAsString = "Middle";
            this.lblURTypeHeader.Appearance = appearance1;
            this.lblURTypeHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblURTypeHeader.Location = new System.Drawing.Point(0, 0);
            this.lblURTypeHeader.Name = "lblURTypeHeader";
            this.lblURTypeHeader.Size = new System.Drawing.Size(1015, 50);
            this.lblURTypeHeader.TabIndex = 0;
            this.lblURTypeHeader.Text = "Select Update Request Type";
            // 
            // panBottom
            // 
            this.panBottom.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panBottom.Controls.Add(this.cmdCancel);
            this.panBottom.Controls.Add(this.cmdOk);
            this.panBottom.Controls.Add(this.btnBack);
            this.panBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panBottom.Location = new System.Drawing.Point(0, 468);
            this.panBottom.Name = "panBottom";
            this.panBottom.Size = new System.Drawing.Size(1015, 50);
            this.panBottom.TabIndex = 1;
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(853, 10);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(150, 30);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "&Cancel";
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOk.Location = new System.Drawing.Point(697, 10);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(150, 30);
            this.cmdOk.TabIndex = 1;
            this.cmdOk.Text = "&Ok";
            // 
            // btnBack
            // 
            this.btnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBack.Location = new System.Drawing.Point(443, 10);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(150, 30);
            this.btnBack.TabIndex = 0;
            this.btnBack.Text = "<- Back";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // UpdateRequestTypeSelectorFRM
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1015, 518);
            this.Controls.Add(this.panBody);
            this.Controls.Add(this.panBottom);
            this.Controls.Add(this.panHeader);
            this.Name = "UpdateRequestTypeSelectorFRM";
            this.Text = "UpdateRequestTypeSelectorFRM";
            this.panBody.ResumeLayout(false);
            this.panBody.PerformLayout();
            this.panHeader.ResumeLayout(false);
            this.panBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panBody;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panHeader;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panBottom;
        private Infragistics.Win.Misc.UltraLabel lblURTypeHeader;
        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private Infragistics.Win.Misc.UltraButton cmdCancel;
        private Infragistics.Win.Misc.UltraButton cmdOk;
        private Infragistics.Win.Misc.UltraButton btnBack;
    }
}
