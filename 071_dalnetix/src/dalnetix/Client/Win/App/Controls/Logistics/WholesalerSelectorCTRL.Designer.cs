namespace dalnetix.Client.Win.App.Controls.Logistics
{
    partial class WholesalerSelectorCTRL
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkGroupByWholesaler = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chkGroupByWarehouse = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.grpMainn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.treeMain)).BeginInit();
            this.SuspendLayout();
            // 
            // grpMainn
            // 
            this.grpMainn.Controls.Add(this.chkGroupByWholesaler);
            this.grpMainn.Controls.Add(this.chkGroupByWarehouse);
            this.grpMainn.Controls.SetChildIndex(this.chkGroupByWarehouse, 0);
            this.grpMainn.Controls.SetChildIndex(this.chkGroupByWholesaler, 0);
            this.grpMainn.Controls.SetChildIndex(this.treeMain, 0);
            // 
            // chkGroupByWholesaler
            // 
            this.chkGroupByWholesaler.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.chkGroupByWholesaler.Location = new System.Drawing.Point(3, 250);
            this.chkGroupByWholesaler.Name = "chkGroupByWholesaler";
            this.chkGroupByWholesaler.Size = new System.Drawing.Size(247, 20);
            this.chkGroupByWholesaler.TabIndex = 2;
            this.chkGroupByWholesaler.Text = "Group by wholesaler";
            this.chkGroupByWholesaler.CheckedChanged += new System.EventHandler(this.chkGroupByWholesaler_CheckedChanged);
            // 
            // chkGroupByWarehouse
            // 
            this.chkGroupByWarehouse.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.chkGroupByWarehouse.Location = new System.Drawing.Point(3, 270);
            this.chkGroupByWarehouse.Name = "chkGroupByWarehouse";
            this.chkGroupByWarehouse.Size = new System.Drawing.Size(247, 20);
            this.chkGroupByWarehouse.TabIndex = 3;
            this.chkGroupByWarehouse.Text = "Group by warehouse";
            this.chkGroupByWarehouse.CheckedChanged += new System.EventHandler(this.chkGroupByWarehouse_CheckedChanged);
            // 
            // WholesalerSelectorCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "WholesalerSelectorCTRL";
            this.grpMainn.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.treeMain)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkGroupByWholesaler;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkGroupByWarehouse;
    }
}
