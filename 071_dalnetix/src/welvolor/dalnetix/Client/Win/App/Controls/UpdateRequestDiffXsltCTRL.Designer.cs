namespace welvolor.dalnetix.Client.Win.App.Controls
{
    partial class UpdateRequestDiffXsltCTRL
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
            this.grpReqChanges = new Infragistics.Win.Misc.UltraGroupBox();
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            ((System.ComponentModel.ISupportInitialize)(this.grpReqChanges)).BeginInit();
            this.grpReqChanges.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpReqChanges
            // 
            this.grpReqChanges.Controls.Add(this.webBrowser1);
            this.grpReqChanges.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpReqChanges.Location = new System.Drawing.Point(0, 0);
            this.grpReqChanges.Name = "grpReqChanges";
            this.grpReqChanges.Size = new System.Drawing.Size(504, 264);
            this.grpReqChanges.TabIndex = 0;
            this.grpReqChanges.Text = "Update Request Diff";
            // 
            // webBrowser1
            // 
            this.webBrowser1.AllowNavigation = false;
            this.webBrowser1.AllowWebBrowserDrop = false;
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser1.Location = new System.Drawing.Point(3, 16);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(498, 245);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.WebBrowserShortcutsEnabled = false;
            // 
            // UpdateRequestDiffXsltCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpReqChanges);
            this.Name = "UpdateRequestDiffXsltCTRL";
            this.Size = new System.Drawing.Size(504, 264);
            ((System.ComponentModel.ISupportInitialize)(this.grpReqChanges)).EndInit();
            this.grpReqChanges.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private Infragistics.Win.Misc.UltraGroupBox grpReqChanges;
        private System.Windows.Forms.WebBrowser webBrowser1;
    }
}
