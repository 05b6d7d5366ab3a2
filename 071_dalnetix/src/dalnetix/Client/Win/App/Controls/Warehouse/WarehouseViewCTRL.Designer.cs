using Infragistics.Win.Misc;

namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    partial class WarehouseViewCTRL
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.lblWarehouseName = new Infragistics.Win.Misc.UltraLabel();
            this.lblOwner = new Infragistics.Win.Misc.UltraLabel();
            this.lblStatus = new Infragistics.Win.Misc.UltraLabel();
            this.lblNotSelected = new Infragistics.Win.Misc.UltraLabel();
            this.cmdChange = new Infragistics.Win.Misc.UltraButton();
            this.cmdRemove = new Infragistics.Win.Misc.UltraButton();
            this.SuspendLayout();
            // 
            // lblWarehouseName
            // 
            this.lblWarehouseName.AutoSize = true;
            this.lblWarehouseName.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWarehouseName.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblWarehouseName.Location = new System.Drawing.Point(8, 6);
            this.lblWarehouseName.Name = "lblWarehouseName";
            this.lblWarehouseName.Size = new System.Drawing.Size(140, 18);
            this.lblWarehouseName.TabIndex = 0;
            this.lblWarehouseName.Text = "[Warehouse]";
            // 
            // lblOwner
            // 
            this.lblOwner.AutoSize = true;
            this.lblOwner.Location = new System.Drawing.Point(8, 28);
            this.lblOwner.Name = "lblOwner";
            this.lblOwner.Size = new System.Drawing.Size(60, 14);
            this.lblOwner.TabIndex = 1;
            this.lblOwner.Text = "[Owner]";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.ForeColor = System.Drawing.Color.Green;
            this.lblStatus.Location = new System.Drawing.Point(8, 46);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(60, 14);
            this.lblStatus.TabIndex = 2;
            this.lblStatus.Text = "[Status]";
            // 
            // lblNotSelected
            // 
            this.lblNotSelected.ForeColor = System.Drawing.Color.DimGray;
            this.lblNotSelected.Location = new System.Drawing.Point(8, 6);
            this.lblNotSelected.Name = "lblNotSelected";
            this.lblNotSelected.Size = new System.Drawing.Size(120, 23);
            this.lblNotSelected.TabIndex = 3;
            this.lblNotSelected.Text = "(not selected)";
            // 
            // cmdChange
            // 
            this.cmdChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdChange.Location = new System.Drawing.Point(270, 52);
            this.cmdChange.Name = "cmdChange";
            this.cmdChange.Size = new System.Drawing.Size(75, 25);
            this.cmdChange.TabIndex = 4;
            this.cmdChange.Text = "change";
            this.cmdChange.Visible = false;
            this.cmdChange.Click += new System.EventHandler(this.cmdChange_Click);
            // 
            // cmdRemove
            // 
            this.cmdRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdRemove.Location = new System.Drawing.Point(189, 52);
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Size = new System.Drawing.Size(75, 25);
            this.cmdRemove.TabIndex = 5;
            this.cmdRemove.Text = "remove";
            this.cmdRemove.Visible = false;
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // WarehouseViewCTRL
            // 
            this.Controls.Add(this.cmdRemove);
            this.Controls.Add(this.cmdChange);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblOwner);
            this.Controls.Add(this.lblWarehouseName);
            this.Controls.Add(this.lblNotSelected);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "WarehouseViewCTRL";
            this.Size = new System.Drawing.Size(352, 80);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private UltraLabel lblWarehouseName;
        private UltraLabel lblOwner;
        private UltraLabel lblStatus;
        private UltraLabel lblNotSelected;
        private UltraButton cmdChange;
        private UltraButton cmdRemove;
    }
}
