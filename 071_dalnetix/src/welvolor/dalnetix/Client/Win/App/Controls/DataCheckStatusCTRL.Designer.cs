namespace welvolor.dalnetix.Client.Win.App.Controls
{
    partial class DataCheckStatusCTRL
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblStatus = new Infragistics.Win.Misc.UltraLabel();
            this.cmdRun = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).BeginInit();
            this.grpBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpBox
            // 
            this.grpBox.Controls.Add(this.lblStatus);
            this.grpBox.Controls.Add(this.cmdRun);
            this.grpBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpBox.Name = "grpBox";
            this.grpBox.TabIndex = 0;
            this.grpBox.Text = "Data check";
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStatus.Location = new System.Drawing.Point(7, 20);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(156, 30);
            this.lblStatus.TabIndex = 1;
            this.lblStatus.Text = "Unknown";
            // 
            // cmdRun
            // 
            this.cmdRun.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdRun.Location = new System.Drawing.Point(7, 55);
            this.cmdRun.Name = "cmdRun";
            this.cmdRun.Size = new System.Drawing.Size(156, 25);
            this.cmdRun.TabIndex = 2;
            this.cmdRun.Text = "Run data check";
            this.cmdRun.Click += new System.EventHandler(this.cmdRun_Click);
            // 
            // DataCheckStatusCTRL
            // 
            this.Controls.Add(this.grpBox);
            this.Name = "DataCheckStatusCTRL";
            this.Size = new System.Drawing.Size(170, 87);
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).EndInit();
            this.grpBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox grpBox;
        private Infragistics.Win.Misc.UltraLabel lblStatus;
        private Infragistics.Win.Misc.UltraButton cmdRun;
    }
}
