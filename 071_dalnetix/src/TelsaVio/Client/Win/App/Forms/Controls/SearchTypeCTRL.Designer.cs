namespace TelsaVio.Client.Win.App.Forms.Controls
{
    partial class SearchTypeCTRL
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
            Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            this.grpBox = new Infragistics.Win.Misc.UltraGroupBox();
            this.cmdClear = new Infragistics.Win.Misc.UltraButton();
            this.cmdBrowse = new Infragistics.Win.Misc.UltraButton();
            this.txtType = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).BeginInit();
            this.grpBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtType)).BeginInit();
            this.SuspendLayout();
            // 
            // grpBox
            // 
            this.grpBox.Controls.Add(this.cmdClear);
            this.grpBox.Controls.Add(this.cmdBrowse);
            this.grpBox.Controls.Add(this.txtType);
            this.grpBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpBox.Location = new System.Drawing.Point(0, 0);
            this.grpBox.Name = "grpBox";
            this.grpBox.Size = new System.Drawing.Size(216, 67);
            this.grpBox.TabIndex = 0;
            this.grpBox.Text = "Person type";
            // 
            // cmdClear
            // 
            this.cmdClear.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            appearance19.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance19.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdClear.Appearance = appearance19;
            this.cmdClear.ForeColor = System.Drawing.Color.Firebrick;
            this.cmdClear.Location = new System.Drawing.Point(187, 39);
            this.cmdClear.Name = "cmdClear";
            this.cmdClear.Size = new System.Drawing.Size(22, 22);
            this.cmdClear.TabIndex = 4;
            this.cmdClear.Click += new System.EventHandler(this.cmdClear_Click);
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            appearance12.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance12.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdBrowse.Appearance = appearance12;
            this.cmdBrowse.Location = new System.Drawing.Point(187, 15);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(22, 22);
            this.cmdBrowse.TabIndex = 2;
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // txtType
            // 
            this.txtType.Anchor = (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtType.Location = new System.Drawing.Point(5, 15);
            this.txtType.Multiline = true;
            this.txtType.Name = "txtType";
            this.txtType.ReadOnly = true;
            this.txtType.Size = new System.Drawing.Size(176, 48);
            this.txtType.TabIndex = 1;
            // 
            // SearchTypeCTRL
            // 
            this.Controls.Add(this.grpBox);
            this.Name = "SearchTypeCTRL";
            this.Size = new System.Drawing.Size(216, 67);
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).EndInit();
            this.grpBox.ResumeLayout(false);
            this.grpBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtType)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox grpBox;
        private Infragistics.Win.Misc.UltraButton cmdClear;
        private Infragistics.Win.Misc.UltraButton cmdBrowse;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtType;

    }
}
