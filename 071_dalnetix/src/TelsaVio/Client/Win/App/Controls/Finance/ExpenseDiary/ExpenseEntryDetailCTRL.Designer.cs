namespace TelsaVio.Client.Win.App.Controls.Finance.ExpenseDiary
{
    partial class ExpenseEntryDetailCTRL
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Infragistics.Win.Misc.UltraGroupBox grpMain;
        private Infragistics.Win.Misc.UltraLabel lblItemNo;
        private Infragistics.Win.Misc.UltraLabel valItemNo;
        private Infragistics.Win.Misc.UltraLabel lblNewEntry;
        private Infragistics.Win.Misc.UltraLabel lblDate;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo valDate;
        private Infragistics.Win.Misc.UltraLabel lblPaymentType;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor lstPaymentType;
        private Infragistics.Win.Misc.UltraLabel lblType;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor lstType;
        private System.Windows.Forms.Panel pnlAddInfo;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
                _commonInfo.Dispose();
                _carInfo.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.grpMain = new Infragistics.Win.Misc.UltraGroupBox();
            this.lblItemNo = new Infragistics.Win.Misc.UltraLabel();
            this.valItemNo = new Infragistics.Win.Misc.UltraLabel();
            this.lblNewEntry = new Infragistics.Win.Misc.UltraLabel();
            this.lblDate = new Infragistics.Win.Misc.UltraLabel();
            this.valDate = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.lblPaymentType = new Infragistics.Win.Misc.UltraLabel();
            this.lstPaymentType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lblType = new Infragistics.Win.Misc.UltraLabel();
            this.lstType = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.pnlAddInfo = new System.Windows.Forms.Panel();
            this.grpMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpMain
            // 
            this.grpMain.Controls.Add(this.lblItemNo);
            this.grpMain.Controls.Add(this.valItemNo);
            this.grpMain.Controls.Add(this.lblNewEntry);
            this.grpMain.Controls.Add(this.lblDate);
            this.grpMain.Controls.Add(this.valDate);
            this.grpMain.Controls.Add(this.lblPaymentType);
            this.grpMain.Controls.Add(this.lstPaymentType);
            this.grpMain.Controls.Add(this.lblType);
            this.grpMain.Controls.Add(this.lstType);
            this.grpMain.Location = new System.Drawing.Point(5, 5);
            this.grpMain.Name = "grpMain";
            this.grpMain.Size = new System.Drawing.Size(296, 140);
            this.grpMain.TabIndex = 0;
            this.grpMain.Text = "Entry";
            // 
            // lblItemNo
            // 
            this.lblItemNo.Location = new System.Drawing.Point(8, 24);
            this.lblItemNo.Name = "lblItemNo";
            this.lblItemNo.Size = new System.Drawing.Size(80, 16);
            this.lblItemNo.TabIndex = 0;
            this.lblItemNo.Text = "Item No.:";
            // 
            // valItemNo
            // 
            this.valItemNo.Location = new System.Drawing.Point(96, 24);
            this.valItemNo.Name = "valItemNo";
            this.valItemNo.Size = new System.Drawing.Size(60, 16);
            this.valItemNo.TabIndex = 1;
            this.valItemNo.Text = "1.";
            // 
            // lblNewEntry
            // 
            this.lblNewEntry.Location = new System.Drawing.Point(160, 24);
            this.lblNewEntry.Name = "lblNewEntry";
            this.lblNewEntry.Size = new System.Drawing.Size(128, 16);
            this.lblNewEntry.TabIndex = 2;
            this.lblNewEntry.Text = "(new entry)";
            // 
            // lblDate
            // 
            this.lblDate.Location = new System.Drawing.Point(8, 52);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(80, 16);
            this.lblDate.TabIndex = 3;
            this.lblDate.Text = "Date:";
            // 
            // valDate
            // 
            this.valDate.Location = new System.Drawing.Point(96, 48);
            this.valDate.Name = "valDate";
            this.valDate.Size = new System.Drawing.Size(190, 21);
            this.valDate.TabIndex = 4;
            this.valDate.ValueChanged += new System.EventHandler(this.valDate_ValueChanged);
            // 
            // lblPaymentType
            // 
            this.lblPaymentType.Location = new System.Drawing.Point(8, 80);
            this.lblPaymentType.Name = "lblPaymentType";
            this.lblPaymentType.Size = new System.Drawing.Size(80, 16);
            this.lblPaymentType.TabIndex = 5;
            this.lblPaymentType.Text = "Payment:";
            // 
            // lstPaymentType
            // 
            this.lstPaymentType.Location = new System.Drawing.Point(96, 76);
            this.lstPaymentType.Name = "lstPaymentType";
            this.lstPaymentType.Size = new System.Drawing.Size(190, 21);
            this.lstPaymentType.TabIndex = 6;
            this.lstPaymentType.ValueChanged += new System.EventHandler(this.lstPaymentType_ValueChanged);
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(8, 108);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(80, 16);
            this.lblType.TabIndex = 7;
            this.lblType.Text = "Type:";
            // 
            // lstType
            // 
            this.lstType.Location = new System.Drawing.Point(96, 104);
            this.lstType.Name = "lstType";
            this.lstType.Size = new System.Drawing.Size(190, 21);
            this.lstType.TabIndex = 8;
            this.lstType.ValueChanged += new System.EventHandler(this.lstType_ValueChanged);
            // 
            // pnlAddInfo
            // 
            this.pnlAddInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlAddInfo.Location = new System.Drawing.Point(308, 5);
            this.pnlAddInfo.Name = "pnlAddInfo";
            this.pnlAddInfo.Size = new System.Drawing.Size(660, 420);
            this.pnlAddInfo.TabIndex = 1;
            // 
            // ExpenseEntryDetailCTRL
            // 
            this.Controls.Add(this.grpMain);
            this.Controls.Add(this.pnlAddInfo);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ExpenseEntryDetailCTRL";
            this.Size = new System.Drawing.Size(975, 430);
            this.grpMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
