namespace TelsaVio.Client.Win.App.Controls.Finance.Contract
{
    partial class ContractAmountCZCTRL
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.Misc.UltraLabel lblAmount;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numAmount;
        private Infragistics.Win.Misc.UltraLabel lblAmountProposed;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numAmountProposed;
        private Infragistics.Win.Misc.UltraLabel lblAmountFor;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbAmountFor;
        private Infragistics.Win.Misc.UltraLabel lblCostCenter;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbCostCenter;
        private Infragistics.Win.Misc.UltraLabel lblDueDate;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dtDueDate;
        private Infragistics.Win.Misc.UltraLabel lblAmountDesc;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtAmountDesc;
        private Infragistics.Win.Misc.UltraButton btnApply;
        private Infragistics.Win.Misc.UltraButton btnNew;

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
            this.lblAmount = new Infragistics.Win.Misc.UltraLabel();
            this.numAmount = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblAmountProposed = new Infragistics.Win.Misc.UltraLabel();
            this.numAmountProposed = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblAmountFor = new Infragistics.Win.Misc.UltraLabel();
            this.cmbAmountFor = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblCostCenter = new Infragistics.Win.Misc.UltraLabel();
            this.cmbCostCenter = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblDueDate = new Infragistics.Win.Misc.UltraLabel();
            this.dtDueDate = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.lblAmountDesc = new Infragistics.Win.Misc.UltraLabel();
            this.txtAmountDesc = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.btnApply = new Infragistics.Win.Misc.UltraButton();
            this.btnNew = new Infragistics.Win.Misc.UltraButton();
            this.SuspendLayout();
            // 
            // lblAmount
            // 
            this.lblAmount.Location = new System.Drawing.Point(3, 6);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(80, 18);
            this.lblAmount.Text = "Amount";
            // 
            // numAmount
            // 
            this.numAmount.Location = new System.Drawing.Point(86, 3);
            this.numAmount.Name = "numAmount";
            this.numAmount.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.numAmount.Nullable = true;
            this.numAmount.Size = new System.Drawing.Size(100, 21);
            this.numAmount.TabIndex = 0;
            // 
            // lblAmountProposed
            // 
            this.lblAmountProposed.Location = new System.Drawing.Point(195, 6);
            this.lblAmountProposed.Name = "lblAmountProposed";
            this.lblAmountProposed.Size = new System.Drawing.Size(80, 18);
            this.lblAmountProposed.Text = "Proposed";
            // 
            // numAmountProposed
            // 
            this.numAmountProposed.Location = new System.Drawing.Point(278, 3);
            this.numAmountProposed.Name = "numAmountProposed";
            this.numAmountProposed.NumericType = Infragistics.Win.UltraWinEditors.NumericType.Double;
            this.numAmountProposed.Nullable = true;
            this.numAmountProposed.Size = new System.Drawing.Size(100, 21);
            this.numAmountProposed.TabIndex = 1;
            // 
            // lblAmountFor
            // 
            this.lblAmountFor.Location = new System.Drawing.Point(3, 31);
            this.lblAmountFor.Name = "lblAmountFor";
            this.lblAmountFor.Size = new System.Drawing.Size(80, 18);
            this.lblAmountFor.Text = "Amount for";
            // 
            // cmbAmountFor
            // 
            this.cmbAmountFor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cmbAmountFor.Location = new System.Drawing.Point(86, 28);
            this.cmbAmountFor.Name = "cmbAmountFor";
            this.cmbAmountFor.Size = new System.Drawing.Size(100, 21);
            this.cmbAmountFor.TabIndex = 2;
            // 
            // lblCostCenter
            // 
            this.lblCostCenter.Location = new System.Drawing.Point(195, 31);
            this.lblCostCenter.Name = "lblCostCenter";
            this.lblCostCenter.Size = new System.Drawing.Size(80, 18);
            this.lblCostCenter.Text = "Cost center";
            // 
            // cmbCostCenter
            // 
            this.cmbCostCenter.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cmbCostCenter.Location = new System.Drawing.Point(278, 28);
            this.cmbCostCenter.Name = "cmbCostCenter";
            this.cmbCostCenter.Size = new System.Drawing.Size(100, 21);
            this.cmbCostCenter.TabIndex = 3;
            // 
            // lblDueDate
            // 
            this.lblDueDate.Location = new System.Drawing.Point(3, 56);
            this.lblDueDate.Name = "lblDueDate";
            this.lblDueDate.Size = new System.Drawing.Size(80, 18);
            this.lblDueDate.Text = "Due date";
            // 
            // dtDueDate
            // 
            this.dtDueDate.Location = new System.Drawing.Point(86, 53);
            this.dtDueDate.Name = "dtDueDate";
            this.dtDueDate.Size = new System.Drawing.Size(100, 21);
            this.dtDueDate.TabIndex = 4;
            // 
            // lblAmountDesc
            // 
            this.lblAmountDesc.Location = new System.Drawing.Point(195, 56);
            this.lblAmountDesc.Name = "lblAmountDesc";
            this.lblAmountDesc.Size = new System.Drawing.Size(80, 18);
            this.lblAmountDesc.Text = "Description";
            // 
            // txtAmountDesc
            // 
            this.txtAmountDesc.Location = new System.Drawing.Point(278, 53);
            this.txtAmountDesc.Name = "txtAmountDesc";
            this.txtAmountDesc.Size = new System.Drawing.Size(100, 21);
            this.txtAmountDesc.TabIndex = 5;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(198, 80);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(88, 23);
            this.btnApply.TabIndex = 6;
            this.btnApply.Text = "Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(290, 80);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(88, 23);
            this.btnNew.TabIndex = 7;
            this.btnNew.Text = "New";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // ContractAmountCZCTRL
            // 
            this.Controls.Add(this.lblAmount);
            this.Controls.Add(this.numAmount);
            this.Controls.Add(this.lblAmountProposed);
            this.Controls.Add(this.numAmountProposed);
            this.Controls.Add(this.lblAmountFor);
            this.Controls.Add(this.cmbAmountFor);
            this.Controls.Add(this.lblCostCenter);
            this.Controls.Add(this.cmbCostCenter);
            this.Controls.Add(this.lblDueDate);
            this.Controls.Add(this.dtDueDate);
            this.Controls.Add(this.lblAmountDesc);
            this.Controls.Add(this.txtAmountDesc);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnNew);
            this.Name = "ContractAmountCZCTRL";
            this.Size = new System.Drawing.Size(388, 108);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
