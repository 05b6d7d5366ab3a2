namespace TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary
{
    partial class RptYearExpenseSummaryCTRL
    {
        private System.ComponentModel.IContainer components = null;

        private Infragistics.Win.Misc.UltraLabel lblGridInfo;
        private System.Windows.Forms.SplitContainer splitMain;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdCostCenter;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdBrand;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdBudget;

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
            this.lblGridInfo = new Infragistics.Win.Misc.UltraLabel();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.grdCostCenter = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.grdBrand = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.grdBudget = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblGridInfo
            // 
            this.lblGridInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblGridInfo.Name = "lblGridInfo";
            this.lblGridInfo.Size = new System.Drawing.Size(918, 20);
            this.lblGridInfo.TabIndex = 0;
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Name = "splitMain";
            this.splitMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitMain.Panel1.Controls.Add(this.grdCostCenter);
            this.splitMain.Panel2.Controls.Add(this.grdBrand);
            this.splitMain.Size = new System.Drawing.Size(918, 468);
            this.splitMain.SplitterDistance = 234;
            this.splitMain.TabIndex = 1;
            // 
            // grdCostCenter
            // 
            this.grdCostCenter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdCostCenter.Name = "grdCostCenter";
            this.grdCostCenter.TabIndex = 0;
            this.grdCostCenter.Text = "Cost centers";
            // 
            // grdBrand
            // 
            this.grdBrand.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdBrand.Name = "grdBrand";
            this.grdBrand.TabIndex = 0;
            this.grdBrand.Text = "Brands";
            // 
            // grdBudget
            // 
            this.grdBudget.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grdBudget.Name = "grdBudget";
            this.grdBudget.Size = new System.Drawing.Size(918, 150);
            this.grdBudget.TabIndex = 2;
            this.grdBudget.Text = "Budgets";
            this.grdBudget.Visible = false;
            // 
            // RptYearExpenseSummaryCTRL
            // 
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.grdBudget);
            this.Controls.Add(this.lblGridInfo);
            this.Name = "RptYearExpenseSummaryCTRL";
            this.Size = new System.Drawing.Size(918, 488);
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            this.splitMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
