namespace TelsaVio.Client.Win.App.Controls.SalesData
{
    partial class SalesDataCompactCTRL
    {
        private System.ComponentModel.IContainer components = null;

        private Infragistics.Win.Misc.UltraLabel lblProducts;
        private Infragistics.Win.Misc.UltraLabel valProducts;
        private Infragistics.Win.Misc.UltraLabel lblPeriod;
        private Infragistics.Win.Misc.UltraLabel valPeriod;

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
            this.lblProducts = new Infragistics.Win.Misc.UltraLabel();
            this.valProducts = new Infragistics.Win.Misc.UltraLabel();
            this.lblPeriod = new Infragistics.Win.Misc.UltraLabel();
            this.valPeriod = new Infragistics.Win.Misc.UltraLabel();
            this.SuspendLayout();
            // 
            // lblProducts
            // 
            this.lblProducts.Location = new System.Drawing.Point(3, 6);
            this.lblProducts.Name = "lblProducts";
            this.lblProducts.Size = new System.Drawing.Size(80, 16);
            this.lblProducts.TabIndex = 0;
            this.lblProducts.Text = "Products:";
            // 
            // valProducts
            // 
            this.valProducts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.valProducts.Location = new System.Drawing.Point(88, 6);
            this.valProducts.Name = "valProducts";
            this.valProducts.Size = new System.Drawing.Size(392, 36);
            this.valProducts.TabIndex = 1;
            // 
            // lblPeriod
            // 
            this.lblPeriod.Location = new System.Drawing.Point(3, 48);
            this.lblPeriod.Name = "lblPeriod";
            this.lblPeriod.Size = new System.Drawing.Size(80, 16);
            this.lblPeriod.TabIndex = 2;
            this.lblPeriod.Text = "Period:";
            // 
            // valPeriod
            // 
            this.valPeriod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.valPeriod.Location = new System.Drawing.Point(88, 48);
            this.valPeriod.Name = "valPeriod";
            this.valPeriod.Size = new System.Drawing.Size(392, 30);
            this.valPeriod.TabIndex = 3;
            // 
            // SalesDataCompactCTRL
            // 
            this.Controls.Add(this.lblProducts);
            this.Controls.Add(this.valProducts);
            this.Controls.Add(this.lblPeriod);
            this.Controls.Add(this.valPeriod);
            this.Name = "SalesDataCompactCTRL";
            this.Size = new System.Drawing.Size(488, 84);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
