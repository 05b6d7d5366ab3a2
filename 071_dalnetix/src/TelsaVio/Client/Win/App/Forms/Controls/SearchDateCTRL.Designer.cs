namespace TelsaVio.Client.Win.App.Forms.Controls
{
    partial class SearchDateCTRL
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
            this.lblFrom = new Infragistics.Win.Misc.UltraLabel();
            this.dteFrom = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.lblTo = new Infragistics.Win.Misc.UltraLabel();
            this.dteTo = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.chkShow = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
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
            this.grpBox.Controls.Add(this.lblFrom);
            this.grpBox.Controls.Add(this.dteFrom);
            this.grpBox.Controls.Add(this.lblTo);
            this.grpBox.Controls.Add(this.dteTo);
            this.grpBox.Controls.Add(this.chkShow);
            this.grpBox.Controls.Add(this.cmdClear);
            this.grpBox.Location = new System.Drawing.Point(0, 0);
            this.grpBox.Name = "grpBox";
            this.grpBox.Size = new System.Drawing.Size(220, 95);
            this.grpBox.TabIndex = 0;
            this.grpBox.Text = "Date";
            // 
            // lblFrom
            // 
            this.lblFrom.Location = new System.Drawing.Point(7, 20);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(40, 15);
            this.lblFrom.TabIndex = 0;
            this.lblFrom.Text = "From:";
            // 
            // dteFrom
            // 
            this.dteFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dteFrom.Location = new System.Drawing.Point(50, 16);
            this.dteFrom.Name = "dteFrom";
            this.dteFrom.Size = new System.Drawing.Size(135, 24);
            this.dteFrom.TabIndex = 1;
            this.dteFrom.ValueChanged += new System.EventHandler(this.dteFrom_ValueChanged);
            // 
            // lblTo
            // 
            this.lblTo.Location = new System.Drawing.Point(7, 46);
            this.lblTo.Name = "lblTo";
            this.lblTo.Size = new System.Drawing.Size(40, 15);
            this.lblTo.TabIndex = 2;
            this.lblTo.Text = "To:";
            // 
            // dteTo
            // 
            this.dteTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dteTo.Location = new System.Drawing.Point(50, 42);
            this.dteTo.Name = "dteTo";
            this.dteTo.Size = new System.Drawing.Size(135, 24);
            this.dteTo.TabIndex = 3;
            this.dteTo.ValueChanged += new System.EventHandler(this.dteTo_ValueChanged);
            // 
            // chkShow
            // 
            this.chkShow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.chkShow.Location = new System.Drawing.Point(7, 72);
            this.chkShow.Name = "chkShow";
            this.chkShow.Size = new System.Drawing.Size(205, 16);
            this.chkShow.TabIndex = 4;
            this.chkShow.Text = "Show date";
            // 
            // cmdClear
            // 
            appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance1.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdClear.Appearance = appearance1;
            this.cmdClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClear.ForeColor = System.Drawing.Color.Firebrick;
            this.cmdClear.Location = new System.Drawing.Point(191, 16);
            this.cmdClear.Name = "cmdClear";
            this.cmdClear.Size = new System.Drawing.Size(22, 22);
            this.cmdClear.TabIndex = 5;
            this.cmdClear.Click += new System.EventHandler(this.cmdClear_Click);
            // 
            // SearchDateCTRL
            // 
            this.Controls.Add(this.grpBox);
            this.Name = "SearchDateCTRL";
            this.Size = new System.Drawing.Size(220, 95);
            ((System.ComponentModel.ISupportInitialize)(this.grpBox)).EndInit();
            this.grpBox.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox grpBox;
        private Infragistics.Win.Misc.UltraLabel lblFrom;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dteFrom;
        private Infragistics.Win.Misc.UltraLabel lblTo;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dteTo;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShow;
        private Infragistics.Win.Misc.UltraButton cmdClear;
    }
}
