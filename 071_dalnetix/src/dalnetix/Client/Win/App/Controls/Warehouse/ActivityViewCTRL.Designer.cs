using Infragistics.Win.Misc;

namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    partial class ActivityViewCTRL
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
            this.lblActivityType = new Infragistics.Win.Misc.UltraLabel();
            this.lblTarget = new Infragistics.Win.Misc.UltraLabel();
            this.lblDate = new Infragistics.Win.Misc.UltraLabel();
            this.lblNotSelected = new Infragistics.Win.Misc.UltraLabel();
            this.cmdChange = new Infragistics.Win.Misc.UltraButton();
            this.cmdRemove = new Infragistics.Win.Misc.UltraButton();
            this.SuspendLayout();
            // 
            // lblActivityType
            // 
            this.lblActivityType.AutoSize = true;
            this.lblActivityType.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblActivityType.ForeColor = System.Drawing.Color.RoyalBlue;
            this.lblActivityType.Location = new System.Drawing.Point(8, 6);
            this.lblActivityType.Name = "lblActivityType";
            this.lblActivityType.Size = new System.Drawing.Size(140, 18);
            this.lblActivityType.TabIndex = 0;
            this.lblActivityType.Text = "[Activity type]";
            // 
            // lblTarget
            // 
            this.lblTarget.AutoSize = true;
            this.lblTarget.Location = new System.Drawing.Point(8, 28);
            this.lblTarget.Name = "lblTarget";
            this.lblTarget.Size = new System.Drawing.Size(60, 14);
            this.lblTarget.TabIndex = 1;
            this.lblTarget.Text = "[Target]";
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.ForeColor = System.Drawing.Color.Green;
            this.lblDate.Location = new System.Drawing.Point(8, 46);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(60, 14);
            this.lblDate.TabIndex = 2;
            this.lblDate.Text = "[Date]";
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
            // ActivityViewCTRL
            // 
            this.Controls.Add(this.cmdRemove);
            this.Controls.Add(this.cmdChange);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.lblTarget);
            this.Controls.Add(this.lblActivityType);
            this.Controls.Add(this.lblNotSelected);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ActivityViewCTRL";
            this.Size = new System.Drawing.Size(352, 80);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private UltraLabel lblActivityType;
        private UltraLabel lblTarget;
        private UltraLabel lblDate;
        private UltraLabel lblNotSelected;
        private UltraButton cmdChange;
        private UltraButton cmdRemove;
    }
}
