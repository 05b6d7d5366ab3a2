namespace welvolor.dalnetix.Client.Win.App.Forms.Controls
{
    partial class SearchBuCTRL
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

        private void InitializeComponent()
        {
            this.grpShowTargeted = new Infragistics.Win.Misc.UltraGroupBox();
            this.panItems = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this.cmdSelect = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)(this.grpShowTargeted)).BeginInit();
            this.grpShowTargeted.SuspendLayout();
            this.panItems.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpShowTargeted
            // 
            this.grpShowTargeted.Controls.Add(this.panItems);
            this.grpShowTargeted.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpShowTargeted.Location = new System.Drawing.Point(0, 0);
            this.grpShowTargeted.Name = "grpShowTargeted";
            this.grpShowTargeted.Size = new System.Drawing.Size(150, 180);
            this.grpShowTargeted.TabIndex = 0;
            this.grpShowTargeted.Text = "Show targeted from";
            // 
            // panItems
            // 
            this.panItems.AutoScroll = true;
            this.panItems.Controls.Add(this.cmdSelect);
            this.panItems.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panItems.Location = new System.Drawing.Point(3, 16);
            this.panItems.Name = "panItems";
            this.panItems.Size = new System.Drawing.Size(144, 161);
            this.panItems.TabIndex = 0;
            // 
            // cmdSelect
            // 
            this.cmdSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSelect.Location = new System.Drawing.Point(106, 3);
            this.cmdSelect.Name = "cmdSelect";
            this.cmdSelect.Size = new System.Drawing.Size(28, 28);
            this.cmdSelect.TabIndex = 5;
            this.cmdSelect.Text = "«";
            this.cmdSelect.Click += new System.EventHandler(this.cmdSelect_Click);
            // 
            // SearchBuCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpShowTargeted);
            this.Name = "SearchBuCTRL";
            this.Size = new System.Drawing.Size(150, 180);
            ((System.ComponentModel.ISupportInitialize)(this.grpShowTargeted)).EndInit();
            this.grpShowTargeted.ResumeLayout(false);
            this.panItems.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox grpShowTargeted;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panItems;
        private Infragistics.Win.Misc.UltraButton cmdSelect;
    }
}
