namespace welvolor.dalnetix.Client.Win.Base.Controls
{
    using System.Windows.Forms;

    partial class DigisignWebView2CTRL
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
            components = new System.ComponentModel.Container();
            webBrowser = new Microsoft.Web.WebView2.WinForms.WebView2();
            ((System.ComponentModel.ISupportInitialize)webBrowser).BeginInit();
            SuspendLayout();
            // 
            // webBrowser
            // 
            webBrowser.AllowExternalDrop = true;
            webBrowser.CreationProperties = null;
            webBrowser.DefaultBackgroundColor = System.Drawing.Color.White;
            webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            webBrowser.Location = new System.Drawing.Point(0, 0);
            webBrowser.Name = "webBrowser";
            webBrowser.Size = new System.Drawing.Size(817, 477);
            webBrowser.TabIndex = 0;
            webBrowser.ZoomFactor = 1D;
            // 
            // DigisignWebView2CTRL
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(webBrowser);
            Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            Name = "DigisignWebView2CTRL";
            Size = new System.Drawing.Size(817, 500);
            ((System.ComponentModel.ISupportInitialize)webBrowser).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private Microsoft.Web.WebView2.WinForms.WebView2 webBrowser;
    }
}
