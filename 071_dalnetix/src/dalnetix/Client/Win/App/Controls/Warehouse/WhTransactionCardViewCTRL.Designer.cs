namespace dalnetix.Client.Win.App.Controls.Warehouse
{
    partial class WhTransactionCardViewCTRL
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblOperation = new System.Windows.Forms.Label();
            this.lblNumber = new Infragistics.Win.Misc.UltraLabel();
            this.lblSourceHeader = new Infragistics.Win.Misc.UltraLabel();
            this.lblSource = new Infragistics.Win.Misc.UltraLabel();
            this.lblTargetHeader = new Infragistics.Win.Misc.UltraLabel();
            this.lblTarget = new Infragistics.Win.Misc.UltraLabel();
            this.lblAmountHeader = new Infragistics.Win.Misc.UltraLabel();
            this.lblAmount = new Infragistics.Win.Misc.UltraLabel();
            this.SuspendLayout();
            // 
            // lblOperation
            // 
            this.lblOperation.AutoSize = true;
            this.lblOperation.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOperation.ForeColor = System.Drawing.Color.DarkOrange;
            this.lblOperation.Location = new System.Drawing.Point(3, 3);
            this.lblOperation.Name = "lblOperation";
            this.lblOperation.Size = new System.Drawing.Size(80, 13);
            this.lblOperation.TabIndex = 0;
            this.lblOperation.Text = "[Operation]";
            // 
            // lblNumber
            // 
            this.lblNumber.AutoSize = true;
            this.lblNumber.Location = new System.Drawing.Point(186, 3);
            this.lblNumber.Name = "lblNumber";
            this.lblNumber.Size = new System.Drawing.Size(60, 14);
            this.lblNumber.TabIndex = 1;
            this.lblNumber.Text = "[Number]";
            // 
            // lblSourceHeader
            // 
            this.lblSourceHeader.AutoSize = true;
            this.lblSourceHeader.Location = new System.Drawing.Point(3, 20);
            this.lblSourceHeader.Name = "lblSourceHeader";
            this.lblSourceHeader.Size = new System.Drawing.Size(45, 14);
            this.lblSourceHeader.TabIndex = 2;
            this.lblSourceHeader.Text = "Source:";
            // 
            // lblSource
            // 
            this.lblSource.AutoSize = true;
            this.lblSource.Location = new System.Drawing.Point(186, 20);
            this.lblSource.Name = "lblSource";
            this.lblSource.Size = new System.Drawing.Size(60, 14);
            this.lblSource.TabIndex = 3;
            this.lblSource.Text = "[Source]";
            // 
            // lblTargetHeader
            // 
            this.lblTargetHeader.AutoSize = true;
            this.lblTargetHeader.Location = new System.Drawing.Point(3, 37);
            this.lblTargetHeader.Name = "lblTargetHeader";
            this.lblTargetHeader.Size = new System.Drawing.Size(45, 14);
            this.lblTargetHeader.TabIndex = 4;
            this.lblTargetHeader.Text = "Target:";
            this.lblTargetHeader.Visible = false;
            // 
            // lblTarget
            // 
            this.lblTarget.AutoSize = true;
            this.lblTarget.Location = new System.Drawing.Point(186, 37);
            this.lblTarget.Name = "lblTarget";
            this.lblTarget.Size = new System.Drawing.Size(60, 14);
            this.lblTarget.TabIndex = 5;
            this.lblTarget.Text = "[Target]";
            this.lblTarget.Visible = false;
            // 
            // lblAmountHeader
            // 
            this.lblAmountHeader.AutoSize = true;
            this.lblAmountHeader.Location = new System.Drawing.Point(3, 54);
            this.lblAmountHeader.Name = "lblAmountHeader";
            this.lblAmountHeader.Size = new System.Drawing.Size(50, 14);
            this.lblAmountHeader.TabIndex = 6;
            this.lblAmountHeader.Text = "Pieces:";
            // 
            // lblAmount
            // 
            this.lblAmount.AutoSize = true;
            this.lblAmount.Location = new System.Drawing.Point(186, 54);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(40, 14);
            this.lblAmount.TabIndex = 7;
            this.lblAmount.Text = "[Pieces]";
            // 
            // WhTransactionCardViewCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblOperation);
            this.Controls.Add(this.lblNumber);
            this.Controls.Add(this.lblSourceHeader);
            this.Controls.Add(this.lblSource);
            this.Controls.Add(this.lblTargetHeader);
            this.Controls.Add(this.lblTarget);
            this.Controls.Add(this.lblAmountHeader);
            this.Controls.Add(this.lblAmount);
            this.Name = "WhTransactionCardViewCTRL";
            this.Size = new System.Drawing.Size(429, 73);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblOperation;
        private Infragistics.Win.Misc.UltraLabel lblNumber;
        private Infragistics.Win.Misc.UltraLabel lblSourceHeader;
        private Infragistics.Win.Misc.UltraLabel lblSource;
        private Infragistics.Win.Misc.UltraLabel lblTargetHeader;
        private Infragistics.Win.Misc.UltraLabel lblTarget;
        private Infragistics.Win.Misc.UltraLabel lblAmountHeader;
        private Infragistics.Win.Misc.UltraLabel lblAmount;
    }
}
