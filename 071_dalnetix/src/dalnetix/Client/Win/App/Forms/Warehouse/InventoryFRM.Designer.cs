using Seltevan.Common.Utils;
using Infragistics.Win;

namespace dalnetix.Client.Win.App.Forms.Warehouse
{
    partial class InventoryFRM
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panCommands;
        private Infragistics.Win.Misc.UltraButton cmdClose;
        private Infragistics.Win.Misc.UltraButton cmdOK;
        private dalnetix.Client.Win.App.Controls.Warehouse.WarehouseProductListWithItemsCTRL warehouseProductListCTRL;
        private System.Windows.Forms.Panel pnlNote;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor tbDescription;
        private Infragistics.Win.Misc.UltraLabel lblDescription;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
            panCommands = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            pnlNote = new System.Windows.Forms.Panel();
            tbDescription = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            lblDescription = new Infragistics.Win.Misc.UltraLabel();
            cmdOK = new Infragistics.Win.Misc.UltraButton();
            cmdClose = new Infragistics.Win.Misc.UltraButton();
            warehouseProductListCTRL = new dalnetix.Client.Win.App.Controls.Warehouse.WarehouseProductListWithItemsCTRL();
            panCommands.SuspendLayout();
            pnlNote.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)tbDescription).BeginInit();
            SuspendLayout();
            // 
            // panCommands
            // 
            panCommands.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            panCommands.Controls.Add(pnlNote);
            panCommands.Controls.Add(cmdOK);
            panCommands.Controls.Add(cmdClose);
            panCommands.Dock = System.Windows.Forms.DockStyle.Bottom;
            panCommands.Location = new System.Drawing.Point(0, 535);
            panCommands.Name = "panCommands";
            panCommands.Size = new System.Drawing.Size(900, 65);
            panCommands.TabIndex = 56;
            // 
            // pnlNote
            // 
            pnlNote.BackColor = System.Drawing.Color.Transparent;
            pnlNote.Controls.Add(tbDescription);
            pnlNote.Controls.Add(lblDescription);
            pnlNote.Location = new System.Drawing.Point(0, 10);
            pnlNote.Name = "pnlNote";
            pnlNote.Size = new System.Drawing.Size(900, 24);
            pnlNote.TabIndex = 58;
            // 
            // tbDescription
            // 
            tbDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            tbDescription.Location = new System.Drawing.Point(68, 0);
            tbDescription.Name = "tbDescription";
            tbDescription.Size = new System.Drawing.Size(832, 22);
            tbDescription.TabIndex = 1;
            // 
            // lblDescription
            // 
            appearance46.TextVAlignAsString = "Middle";
            lblDescription.Appearance = appearance46;
            lblDescription.AutoSize = true;
            lblDescription.Dock = System.Windows.Forms.DockStyle.Left;
            lblDescription.Location = new System.Drawing.Point(0, 0);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new System.Drawing.Size(68, 24);
            lblDescription.TabIndex = 0;
            lblDescription.Text = "Description";
            // 
            // cmdOK
            // 
            cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            cmdOK.Location = new System.Drawing.Point(655, 35);
            cmdOK.Name = "cmdOK";
            cmdOK.Size = new System.Drawing.Size(117, 25);
            cmdOK.TabIndex = 48;
            cmdOK.Text = "&OK";
            cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdClose
            // 
            cmdClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cmdClose.Location = new System.Drawing.Point(779, 35);
            cmdClose.Name = "cmdClose";
            cmdClose.Size = new System.Drawing.Size(117, 25);
            cmdClose.TabIndex = 47;
            cmdClose.Text = "&Close";
            // 
            // warehouseProductListCTRL
            // 
            warehouseProductListCTRL.CheckAmount = false;
            warehouseProductListCTRL.Dock = System.Windows.Forms.DockStyle.Fill;
            warehouseProductListCTRL.IGStyleSetName = "";
            warehouseProductListCTRL.Location = new System.Drawing.Point(0, 0);
            warehouseProductListCTRL.Name = "warehouseProductListCTRL";
            warehouseProductListCTRL.Size = new System.Drawing.Size(900, 535);
            warehouseProductListCTRL.TabIndex = 10;
            // 
            // InventoryFRM
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(900, 600);
            Controls.Add(warehouseProductListCTRL);
            Controls.Add(panCommands);
            Name = "InventoryFRM";
            Text = "InventoryFRM";
            panCommands.ResumeLayout(false);
            pnlNote.ResumeLayout(false);
            pnlNote.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)tbDescription).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
