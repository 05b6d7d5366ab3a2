namespace TelsaVio.Client.Win.App.Forms.Controls
{
    partial class SearchFrequencyExCTRL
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem10 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem12 = new Infragistics.Win.ValueListItem();
            this.grpFrequency = new Infragistics.Win.Misc.UltraGroupBox();
            this.tbxValue1 = new Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit();
            this.cmbOperator1 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.chkShowFreq = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmdClear = new Infragistics.Win.Misc.UltraButton();
            this.chbxNonVisited = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chxFreqCondition1 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.chxFreqCondition2 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cmbOperator2 = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.tbxValue2 = new Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit();
            ((System.ComponentModel.ISupportInitialize)(this.grpFrequency)).BeginInit();
            this.grpFrequency.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbOperator1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowFreq)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbxNonVisited)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chxFreqCondition1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chxFreqCondition2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbOperator2)).BeginInit();
            this.SuspendLayout();
            // 
            // grpFrequency
            // 
            this.grpFrequency.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpFrequency.Controls.Add(this.tbxValue1);
            this.grpFrequency.Controls.Add(this.cmbOperator1);
            this.grpFrequency.Controls.Add(this.chkShowFreq);
            this.grpFrequency.Controls.Add(this.cmdClear);
            this.grpFrequency.Controls.Add(this.chbxNonVisited);
            this.grpFrequency.Controls.Add(this.chxFreqCondition1);
            this.grpFrequency.Controls.Add(this.chxFreqCondition2);
            this.grpFrequency.Controls.Add(this.cmbOperator2);
            this.grpFrequency.Controls.Add(this.tbxValue2);
            this.grpFrequency.Location = new System.Drawing.Point(0, 0);
            this.grpFrequency.Name = "grpFrequency";
            this.grpFrequency.Size = new System.Drawing.Size(158, 106);
            this.grpFrequency.TabIndex = 1;
            this.grpFrequency.Text = "Frequency";
            // 
            // tbxValue1
            // 
            this.tbxValue1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxValue1.EditAs = Infragistics.Win.UltraWinMaskedEdit.EditAsType.Integer;
            this.tbxValue1.Location = new System.Drawing.Point(82, 38);
            this.tbxValue1.Name = "tbxValue1";
            this.tbxValue1.NonAutoSizeHeight = 20;
            this.tbxValue1.Size = new System.Drawing.Size(42, 20);
            this.tbxValue1.TabIndex = 7;
            this.tbxValue1.ValueChanged += new System.EventHandler(this.tbxValue1_ValueChanged);
            // 
            // cmbOperator1
            // 
            this.cmbOperator1.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Standard;
            this.cmbOperator1.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            valueListItem1.DisplayText = " ";
            valueListItem2.DataValue = "=";
            valueListItem2.DisplayText = "=";
            valueListItem3.DataValue = "<";
            valueListItem3.DisplayText = "<";
            valueListItem4.DataValue = ">";
            valueListItem4.DisplayText = ">";
            valueListItem5.DataValue = "<=";
            valueListItem5.DisplayText = "<=";
            valueListItem6.DataValue = ">=";
            valueListItem6.DisplayText = ">=";
            this.cmbOperator1.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3,
            valueListItem4,
            valueListItem5,
            valueListItem6});
            this.cmbOperator1.Location = new System.Drawing.Point(24, 38);
            this.cmbOperator1.Name = "cmbOperator1";
            this.cmbOperator1.Size = new System.Drawing.Size(54, 21);
            this.cmbOperator1.TabIndex = 6;
            this.cmbOperator1.ValueChanged += new System.EventHandler(this.cmbOperator1_ValueChanged);
            // 
            // chkShowFreq
            // 
            this.chkShowFreq.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkShowFreq.Location = new System.Drawing.Point(6, 85);
            this.chkShowFreq.Name = "chkShowFreq";
            this.chkShowFreq.Size = new System.Drawing.Size(146, 16);
            this.chkShowFreq.TabIndex = 5;
            this.chkShowFreq.Text = "Show frequency";
            this.chkShowFreq.CheckedChanged += new System.EventHandler(this.chkShow_CheckedChanged);
            // 
            // cmdClear
            // 
            this.cmdClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            appearance5.ImageHAlign = Infragistics.Win.HAlign.Center;
            appearance5.ImageVAlign = Infragistics.Win.VAlign.Middle;
            this.cmdClear.Appearance = appearance5;
            this.cmdClear.ForeColor = System.Drawing.Color.Firebrick;
            this.cmdClear.Location = new System.Drawing.Point(129, 37);
            this.cmdClear.Name = "cmdClear";
            this.cmdClear.Size = new System.Drawing.Size(22, 22);
            this.cmdClear.TabIndex = 4;
            this.cmdClear.Click += new System.EventHandler(this.cmdClear_Click);
            // 
            // chbxNonVisited
            // 
            this.chbxNonVisited.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chbxNonVisited.Location = new System.Drawing.Point(6, 18);
            this.chbxNonVisited.Name = "chbxNonVisited";
            this.chbxNonVisited.Size = new System.Drawing.Size(146, 16);
            this.chbxNonVisited.TabIndex = 5;
            this.chbxNonVisited.Text = "Not visited";
            this.chbxNonVisited.CheckedChanged += new System.EventHandler(this.chbxNonVisited_CheckedChanged);
            // 
            // chxFreqCondition1
            // 
            this.chxFreqCondition1.Location = new System.Drawing.Point(6, 40);
            this.chxFreqCondition1.Name = "chxFreqCondition1";
            this.chxFreqCondition1.Size = new System.Drawing.Size(16, 16);
            this.chxFreqCondition1.TabIndex = 5;
            this.chxFreqCondition1.CheckedChanged += new System.EventHandler(this.chxFreqCondition1_CheckedChanged);
            // 
            // chxFreqCondition2
            // 
            this.chxFreqCondition2.Location = new System.Drawing.Point(6, 62);
            this.chxFreqCondition2.Name = "chxFreqCondition2";
            this.chxFreqCondition2.Size = new System.Drawing.Size(16, 16);
            this.chxFreqCondition2.TabIndex = 5;
            this.chxFreqCondition2.CheckedChanged += new System.EventHandler(this.chxFreqCondition2_CheckedChanged);
            // 
            // cmbOperator2
            // 
            this.cmbOperator2.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Standard;
            this.cmbOperator2.DropDownStyle = Infragistics.Win.DropDownStyle.DropDown;
            valueListItem7.DisplayText = " ";
            valueListItem8.DataValue = "=";
            valueListItem8.DisplayText = "=";
            valueListItem9.DataValue = "<";
            valueListItem9.DisplayText = "<";
            valueListItem10.DataValue = ">";
            valueListItem10.DisplayText = ">";
            valueListItem11.DataValue = "<=";
            valueListItem11.DisplayText = "<=";
            valueListItem12.DataValue = ">=";
            valueListItem12.DisplayText = ">=";
            this.cmbOperator2.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem7,
            valueListItem8,
            valueListItem9,
            valueListItem10,
            valueListItem11,
            valueListItem12});
            this.cmbOperator2.Location = new System.Drawing.Point(24, 60);
            this.cmbOperator2.MRUList = new object[] {
        "="};
            this.cmbOperator2.Name = "cmbOperator2";
            this.cmbOperator2.Size = new System.Drawing.Size(54, 21);
            this.cmbOperator2.TabIndex = 6;
            this.cmbOperator2.ValueChanged += new System.EventHandler(this.cmbOperator2_ValueChanged);
            // 
            // tbxValue2
            // 
            this.tbxValue2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxValue2.EditAs = Infragistics.Win.UltraWinMaskedEdit.EditAsType.Integer;
            this.tbxValue2.Location = new System.Drawing.Point(82, 62);
            this.tbxValue2.Name = "tbxValue2";
            this.tbxValue2.NonAutoSizeHeight = 20;
            this.tbxValue2.Size = new System.Drawing.Size(42, 20);
            this.tbxValue2.TabIndex = 7;
            this.tbxValue2.ValueChanged += new System.EventHandler(this.tbxValue2_ValueChanged);
            // 
            // SearchFrequencyExCTRL
            // 
            this.Controls.Add(this.grpFrequency);
            this.Name = "SearchFrequencyExCTRL";
            this.Size = new System.Drawing.Size(158, 106);
            ((System.ComponentModel.ISupportInitialize)(this.grpFrequency)).EndInit();
            this.grpFrequency.ResumeLayout(false);
            this.grpFrequency.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbOperator1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkShowFreq)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbxNonVisited)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chxFreqCondition1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chxFreqCondition2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbOperator2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox grpFrequency;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowFreq;
        private Infragistics.Win.Misc.UltraButton cmdClear;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chbxNonVisited;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chxFreqCondition1;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chxFreqCondition2;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbOperator1;
        private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit tbxValue1;
        private Infragistics.Win.UltraWinEditors.UltraComboEditor cmbOperator2;
        private Infragistics.Win.UltraWinMaskedEdit.UltraMaskedEdit tbxValue2;
    }
}
