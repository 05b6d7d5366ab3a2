namespace welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract
{
    partial class ContractCommissionDetailCTRL
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ContractSelectorCTRL thisContractSelectorCTRL;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chIsProfiting;
        private ContractSelectorCTRL CommissionContractSelectorCTRL;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numCommissionBase;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor numAmount;
        private Infragistics.Win.Misc.UltraLabel lblCommissionBase;
        private Infragistics.Win.Misc.UltraLabel lblAmount;
        private Infragistics.Win.Misc.UltraLabel lblCurrency;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkSystemGenerated;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtCurrency;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dtDate;
        private Infragistics.Win.Misc.UltraLabel lblDate;
        private Infragistics.Win.Misc.UltraLabel lblCommissionType;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbCommissionType;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Infragistics.Win.Misc.UltraLabel lblThisContract;
        private Infragistics.Win.Misc.UltraLabel lblCommissionContract;
        private Infragistics.Win.Misc.UltraGroupBox grpCommissionDetail;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor txtNote;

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
            this.chIsProfiting = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.numCommissionBase = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.numAmount = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblCommissionBase = new Infragistics.Win.Misc.UltraLabel();
            this.lblAmount = new Infragistics.Win.Misc.UltraLabel();
            this.lblCurrency = new Infragistics.Win.Misc.UltraLabel();
            this.chkSystemGenerated = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.txtCurrency = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.dtDate = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.lblDate = new Infragistics.Win.Misc.UltraLabel();
            this.lblCommissionType = new Infragistics.Win.Misc.UltraLabel();
            this.cmbCommissionType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblCommissionContract = new Infragistics.Win.Misc.UltraLabel();
            this.lblThisContract = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.txtNote = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.grpCommissionDetail = new Infragistics.Win.Misc.UltraGroupBox();
            this.CommissionContractSelectorCTRL = new welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract.ContractSelectorCTRL();
            this.thisContractSelectorCTRL = new welvolor.dalnetix.Client.Win.App.Controls.Finance.Contract.ContractSelectorCTRL();
            ((System.ComponentModel.ISupportInitialize)(this.chIsProfiting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCommissionBase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAmount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSystemGenerated)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrency)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCommissionType)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtNote)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpCommissionDetail)).BeginInit();
            this.grpCommissionDetail.SuspendLayout();
            this.SuspendLayout();
            // 
            // chIsProfiting
            // 
            this.chIsProfiting.AutoSize = true;
            this.chIsProfiting.Location = new System.Drawing.Point(674, 30);
            this.chIsProfiting.Name = "chIsProfiting";
            this.chIsProfiting.Size = new System.Drawing.Size(75, 17);
            this.chIsProfiting.TabIndex = 1;
            this.chIsProfiting.Text = "Is Profiting";
            this.chIsProfiting.CheckedChanged += new System.EventHandler(this.chIsProfiting_CheckedChanged);
            // 
            // numCommissionBase
            // 
            this.numCommissionBase.Location = new System.Drawing.Point(334, 84);
            this.numCommissionBase.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.numCommissionBase.Name = "numCommissionBase";
            this.numCommissionBase.Size = new System.Drawing.Size(131, 21);
            this.numCommissionBase.TabIndex = 7;
            // 
            // numAmount
            // 
            this.numAmount.Location = new System.Drawing.Point(81, 57);
            this.numAmount.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.numAmount.Name = "numAmount";
            this.numAmount.Size = new System.Drawing.Size(132, 21);
            this.numAmount.TabIndex = 2;
            // 
            // lblCommissionBase
            // 
            this.lblCommissionBase.AutoSize = true;
            this.lblCommissionBase.Location = new System.Drawing.Point(231, 84);
            this.lblCommissionBase.Name = "lblCommissionBase";
            this.lblCommissionBase.Size = new System.Drawing.Size(97, 14);
            this.lblCommissionBase.TabIndex = 5;
            this.lblCommissionBase.Text = "Commission base:";
            // 
            // lblAmount
            // 
            this.lblAmount.AutoSize = true;
            this.lblAmount.Location = new System.Drawing.Point(3, 57);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(46, 14);
            this.lblAmount.TabIndex = 6;
            this.lblAmount.Text = "Amount:";
            // 
            // lblCurrency
            // 
            this.lblCurrency.AutoSize = true;
            this.lblCurrency.Location = new System.Drawing.Point(231, 57);
            this.lblCurrency.Name = "lblCurrency";
            this.lblCurrency.Size = new System.Drawing.Size(53, 14);
            this.lblCurrency.TabIndex = 7;
            this.lblCurrency.Text = "Currency:";
            // 
            // chkSystemGenerated
            // 
            this.chkSystemGenerated.AutoSize = true;
            this.chkSystemGenerated.Location = new System.Drawing.Point(674, 57);
            this.chkSystemGenerated.Name = "chkSystemGenerated";
            this.chkSystemGenerated.Size = new System.Drawing.Size(115, 17);
            this.chkSystemGenerated.TabIndex = 5;
            this.chkSystemGenerated.Text = "System Generated";
            // 
            // txtCurrency
            // 
            this.txtCurrency.Location = new System.Drawing.Point(334, 57);
            this.txtCurrency.Name = "txtCurrency";
            this.txtCurrency.Size = new System.Drawing.Size(72, 21);
            this.txtCurrency.TabIndex = 3;
            // 
            // dtDate
            // 
            this.dtDate.DateTime = new System.DateTime(2018, 4, 16, 0, 0, 0, 0);
            this.dtDate.Location = new System.Drawing.Point(571, 57);
            this.dtDate.Name = "dtDate";
            this.dtDate.Size = new System.Drawing.Size(88, 21);
            this.dtDate.TabIndex = 4;
            this.dtDate.Value = new System.DateTime(2018, 4, 16, 0, 0, 0, 0);
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new System.Drawing.Point(471, 57);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(31, 14);
            this.lblDate.TabIndex = 12;
            this.lblDate.Text = "Date:";
            // 
            // lblCommissionType
            // 
            this.lblCommissionType.AutoSize = true;
            this.lblCommissionType.Location = new System.Drawing.Point(3, 84);
            this.lblCommissionType.Name = "lblCommissionType";
            this.lblCommissionType.Size = new System.Drawing.Size(33, 14);
            this.lblCommissionType.TabIndex = 13;
            this.lblCommissionType.Text = "Type:";
            // 
            // cmbCommissionType
            // 
            this.cmbCommissionType.DropDownListWidth = -1;
            this.cmbCommissionType.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            this.cmbCommissionType.Location = new System.Drawing.Point(81, 84);
            this.cmbCommissionType.Name = "cmbCommissionType";
            this.cmbCommissionType.Size = new System.Drawing.Size(144, 21);
            this.cmbCommissionType.TabIndex = 6;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 7;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.lblCommissionContract, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cmbCommissionType, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblThisContract, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblCommissionType, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.CommissionContractSelectorCTRL, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.chIsProfiting, 6, 1);
            this.tableLayoutPanel1.Controls.Add(this.thisContractSelectorCTRL, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblAmount, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.numAmount, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblCurrency, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtCurrency, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.chkSystemGenerated, 6, 2);
            this.tableLayoutPanel1.Controls.Add(this.lblCommissionBase, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.numCommissionBase, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.lblDate, 4, 2);
            this.tableLayoutPanel1.Controls.Add(this.dtDate, 5, 2);
            this.tableLayoutPanel1.Controls.Add(this.ultraLabel1, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.txtNote, 1, 4);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 16);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 6;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(816, 154);
            this.tableLayoutPanel1.TabIndex = 15;
            // 
            // lblCommissionContract
            // 
            this.lblCommissionContract.AutoSize = true;
            this.lblCommissionContract.Location = new System.Drawing.Point(3, 30);
            this.lblCommissionContract.Name = "lblCommissionContract";
            this.lblCommissionContract.Size = new System.Drawing.Size(50, 14);
            this.lblCommissionContract.TabIndex = 17;
            this.lblCommissionContract.Text = "Contract:";
            // 
            // lblThisContract
            // 
            this.lblThisContract.AutoSize = true;
            this.lblThisContract.Location = new System.Drawing.Point(3, 3);
            this.lblThisContract.Name = "lblThisContract";
            this.lblThisContract.Size = new System.Drawing.Size(72, 14);
            this.lblThisContract.TabIndex = 16;
            this.lblThisContract.Text = "This contract:";
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Location = new System.Drawing.Point(3, 111);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(31, 14);
            this.ultraLabel1.TabIndex = 18;
            this.ultraLabel1.Text = "Note:";
            // 
            // txtNote
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.txtNote, 5);
            this.txtNote.Location = new System.Drawing.Point(81, 111);
            this.txtNote.MinimumSize = new System.Drawing.Size(587, 40);
            this.txtNote.Multiline = true;
            this.txtNote.Name = "txtNote";
            this.tableLayoutPanel1.SetRowSpan(this.txtNote, 2);
            this.txtNote.Scrollbars = System.Windows.Forms.ScrollBars.Both;
            this.txtNote.ShowOverflowIndicator = true;
            this.txtNote.Size = new System.Drawing.Size(587, 21);
            this.txtNote.TabIndex = 19;
            // 
            // grpCommissionDetail
            // 
            this.grpCommissionDetail.Controls.Add(this.tableLayoutPanel1);
            this.grpCommissionDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpCommissionDetail.Location = new System.Drawing.Point(0, 0);
            this.grpCommissionDetail.Name = "grpCommissionDetail";
            this.grpCommissionDetail.Size = new System.Drawing.Size(822, 173);
            this.grpCommissionDetail.TabIndex = 16;
            this.grpCommissionDetail.Text = "Commission detail";
            // 
            // CommissionContractSelectorCTRL
            // 
            this.CommissionContractSelectorCTRL.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.CommissionContractSelectorCTRL, 5);
            this.CommissionContractSelectorCTRL.Contract = null;
            this.CommissionContractSelectorCTRL.ContractSelector = null;
            this.CommissionContractSelectorCTRL.IGStyleSetName = "";
            this.CommissionContractSelectorCTRL.IsDirty = false;
            this.CommissionContractSelectorCTRL.Location = new System.Drawing.Point(81, 30);
            this.CommissionContractSelectorCTRL.Name = "CommissionContractSelectorCTRL";
            this.CommissionContractSelectorCTRL.Size = new System.Drawing.Size(578, 21);
            this.CommissionContractSelectorCTRL.TabIndex = 0;
            this.CommissionContractSelectorCTRL.TimerEnabled = true;
            // 
            // thisContractSelectorCTRL
            // 
            this.thisContractSelectorCTRL.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.thisContractSelectorCTRL, 5);
            this.thisContractSelectorCTRL.Contract = null;
            this.thisContractSelectorCTRL.ContractSelector = null;
            this.thisContractSelectorCTRL.IGStyleSetName = "";
            this.thisContractSelectorCTRL.IsDirty = false;
            this.thisContractSelectorCTRL.Location = new System.Drawing.Point(81, 3);
            this.thisContractSelectorCTRL.Name = "thisContractSelectorCTRL";
            this.thisContractSelectorCTRL.Size = new System.Drawing.Size(578, 21);
            this.thisContractSelectorCTRL.TabIndex = 8;
            this.thisContractSelectorCTRL.TimerEnabled = true;
            // 
            // ContractCommissionDetailCTRL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpCommissionDetail);
            this.Name = "ContractCommissionDetailCTRL";
            this.Size = new System.Drawing.Size(822, 173);
            this.Validating += new System.ComponentModel.CancelEventHandler(this.ContractCommissionDetailCTRL_Validating);
            ((System.ComponentModel.ISupportInitialize)(this.chIsProfiting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCommissionBase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAmount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSystemGenerated)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCurrency)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbCommissionType)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtNote)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpCommissionDetail)).EndInit();
            this.grpCommissionDetail.ResumeLayout(false);
            this.grpCommissionDetail.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
